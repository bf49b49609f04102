/*
 * CoolStorage entity for T_Users, one row per user with name, lowered name, password fields,
 * email, dates, a lock flag and an extension string, plus the user's roles read through the
 * T_UserInRole link table.
 */
using System;
using Activa.CoolStorage;
using CaldeRia.Core;

namespace CaldeRia.Core.ObjectEntity
{
    [MapTo("T_Users")]
    public abstract class UserObject:CSObject<UserObject,Guid>
    {
        public abstract Guid UserID
        {
            get;set;
        }

        public abstract string UserName
        {
            get;set;
        }

        public abstract string LoweredUserName
        {
            get;set;
        }
        
        public abstract string Password
        {
            get;set;
        }

        public abstract string PasswordQuestion
        {
            get;set;
        }

        public abstract string PasswordAnswer
        {
            get;set;
        }

        public abstract string Email
        {
            get;set;
        }

        /// <summary>
        /// The User's Register date.
        /// </summary>
        public abstract DateTime RegisterDate
        {
            get;set;
        }

        public abstract DateTime LastVisitedDate
        {
            get;set;
        }

        /// <summary>
        /// the user is locked.
        /// </summary>
        public abstract bool IsLocked
        {
            get;set;
        }

        /// <summary>
        /// it is the User's Extenstion Property.
        /// </summary>
        public abstract string Property
        {
            get;set;
        }

        /// <summary>
        /// Many-to-many through T_UserInRole, the table UserInRoleObject maps: UserID ties this
        /// user to the link rows and their RoleID to RoleObject; there is no setter.
        /// </summary>
        [ManyToMany("T_UserInRole", LocalKey = "UserID", LocalLinkKey = "UserID", ForeignLinkKey = "RoleID",ForeignKey="RoleID")]
        public abstract CSList<RoleObject> Roles{get;}
    }
}
