/*
 * Maps a role row in T_Roles, keyed by a Guid.
 */
using System;
using Activa.CoolStorage;

namespace CaldeRia.Core.ObjectEntity
{
    [MapTo("T_Roles")]
    public abstract class RoleObject : CSObject<RoleObject, Guid>
    {
        public abstract Guid RoleID
        {
            get;
            set;
        }

        /// <summary>
        /// UserContext finds the role named Guest by this field.
        /// </summary>
        public abstract string RoleName
        {
            get;
            set;
        }

        public abstract string Description
        {
            get;
            set;
        }
    }
}
