using System.Collections.Generic;
using CaldeRia.Core.ObjectEntity;
using Activa.CoolStorage;
using System;

namespace CaldeRia.Core.Authentication
{
    public static class CaldeRiaAuthenticationManager
    {
        public static bool ValidatePermission(string resourceid, string resourceType, int action, List<Guid> roles)
        {
            ResourceObject resource = CSObject<ResourceObject>.ReadUsingUniqueField("InnerResourceID", resourceid);
            if (resource != null)
            {
                long permission = 0;
                foreach (RoleResourceObject roleResource in resource.RoleResource)
                {
                    if (roles.Contains(roleResource.RoleID))
                    {
                        permission |= roleResource.Permission;
                    }
                }

                long checkop = 1L << action;
                return ((permission & checkop) == checkop);

            }
            else
                return false;
        }

        public static bool ValidateUser(string userName, string password)
        {
            UserObject user = UserObject.ReadFirst("UserName=@UserName", "@UserName", userName);
            if (user == null)
                return false;
            else if (!user.Password.Equals(password))
                return false;
            else
            {
                UserContext.Current.UserName = userName;
                UserContext.Current.UserID = user.UserID;
                UserContext.Current.Roles.Clear();
                foreach (RoleObject role in user.Roles)
                {
                    UserContext.Current.Roles.Add(role.RoleID);
                }

                return true;
            }
        }

        public static void LoginOff()
        {
            UserContext.Current.LoginOff();
        }
    }
}
