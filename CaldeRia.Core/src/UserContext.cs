/*
 * Keeps the signed-in user's name, ID and role IDs per ASP.NET session. Current creates a guest
 * context, with an empty UserID and only the Guest role, the first time a session asks.
 * ValidateUser later overwrites that context, and LoginOff removes it, so the next read starts
 * again as a guest.
 */
using System;
using System.Collections.Generic;
using System.Web;
using CaldeRia.Core.ObjectEntity;
using Activa.CoolStorage;

namespace CaldeRia.Core
{
    public class UserContext
    {
        const string datakey = "CaldeRia.UserContext.DataKey";
        static Guid GuestRoleID;

        /// <summary>
        /// Runs once per process, before the type is first used, and reads the Guest role's ID from
        /// storage.
        /// </summary>
        static UserContext()
        {
            current = null;
            //if there has not the guest role,the code should throw exception.
            RoleObject role = CSObject<RoleObject>.ReadFirst("RoleName=@RoleName", "@RoleName", "Guest");
            GuestRoleID = role.RoleID;
        }

        static UserContext current;

        public static UserContext Current
        {
            get
            {
                // A local, not the shared field, so a concurrent request cannot swap in its own context.
                UserContext current = HttpContext.Current.Session[datakey] as UserContext;
                // Needs a request with session state, because HttpContext.Current is null outside
                // a request.
                if (current == null)
                {
                    current = CreateEmptyUserContext();
                    HttpContext.Current.Session[datakey] = current;
                }

                return current;
            }
        }

        public UserContext()
        {
        }

        private static UserContext CreateEmptyUserContext()
        {
            UserContext context = new UserContext();
            context.userName = "Guest";
            context.UserID = System.Guid.Empty;
            return context;
        }

        private string userName = string.Empty;

        /// <summary>
        /// Gets or sets the name of the user.
        /// </summary>
        /// <value>The name of the user.</value>
        public string UserName
        {
            get { return userName; }
            set { userName = value; }
        }

        private Guid userID = Guid.Empty;

        public Guid UserID
        {
            get { return userID; }
            set { userID = value; }
        }

        private List<Guid> roles;

        public List<Guid> Roles
        {
            get
            {
                // Created on first read with the Guest role, so an anonymous context still carries
                // that role for permission checks.
                if (roles == null)
                {
                    roles = new List<Guid>(8);
                    roles.Add(GuestRoleID);
                }
                return roles;
            }
        }

        public bool IsAuthenticated
        {
            get
            {
                // A user counts as signed in only when UserID is non-empty; the guest context uses
                // Guid.Empty.
                return !UserID.Equals(Guid.Empty);
            }
        }



        public void LoginOff()
        {
            // Only this session entry is dropped; the session itself goes on.
            HttpContext.Current.Session.Remove(datakey);
        }
    }
}
