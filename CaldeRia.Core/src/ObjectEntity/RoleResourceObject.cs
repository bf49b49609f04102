/*
 * Rows of T_RoleResource, with a two-part Guid key, each granting one role a permission mask on
 * one resource.
 */
using System;
using Activa.CoolStorage;

namespace CaldeRia.Core.ObjectEntity
{
    [MapTo("T_RoleResource")]
    public abstract class RoleResourceObject : CSObject<RoleResourceObject, Guid, Guid>
    {
        public abstract Guid RoleID
        {
            get;
            set;
        }

        public abstract Guid ResourceID
        {
            get;
            set;
        }

        /// <summary>
        /// Bit n set means action n is allowed.
        /// </summary>
        public abstract long Permission
        {
            get;
            set;
        }
    }
}
