/*
 * CoolStorage link entity for T_UserInRole keyed by two Guids, pairing a role with a user.
 */
using System;
using Activa.CoolStorage;

namespace CaldeRia.Core.ObjectEntity
{
    [MapTo("T_UserInRole")]
    public abstract class UserInRoleObject : CSObject<UserInRoleObject, Guid,Guid>
    {
        public abstract Guid RoleID
        {
            get;set;
        }

        public abstract Guid UserID
        {
            get;set;
        }
    }
}
