/*
 * Checks logins against stored salted PBKDF2 hashes, and checks role permissions against
 * per-resource bit masks. A successful ValidateUser writes the user's name, ID and role IDs into
 * the session's UserContext. Those role IDs are the kind of list ValidatePermission takes.
 * LoginOff drops that session context again.
 */
using System.Collections.Generic;
using CaldeRia.Core.ObjectEntity;
using Activa.CoolStorage;
using System;
using System.Security.Cryptography;

namespace CaldeRia.Core.Authentication
{
    public static class CaldeRiaAuthenticationManager
    {
        public static bool ValidatePermission(string resourceid, string resourceType, int action, List<Guid> roles)
        {
            // An InnerResourceID with no stored resource denies every action.
            ResourceObject resource = CSObject<ResourceObject>.ReadUsingUniqueField("InnerResourceID", resourceid);
            if (resource != null)
            {
                // The bits granted by any of the caller's roles are ORed together: rows with
                // 0b0101 and 0b0010 give 0b0111.
                long permission = 0;
                foreach (RoleResourceObject roleResource in resource.RoleResource)
                {
                    if (roles.Contains(roleResource.RoleID))
                    {
                        permission |= roleResource.Permission;
                    }
                }

                // The action is a bit index. With 0b0111, action 2 tests 4 and passes, and action
                // 3 tests 8 and fails. C# masks a long shift count to six bits, so only actions 0
                // to 63 are distinct.
                long checkop = 1L << action;
                return ((permission & checkop) == checkop);

            }
            else
                return false;
        }

        public static bool ValidateUser(string userName, string password)
        {
            // The stored Password has the form salt:hash, and Base64 has no ':', so Split(':')[0]
            // is the salt. That salt is rehashed with the given password, and the whole result is
            // compared with the stored string.
            UserObject user = UserObject.ReadFirst("UserName=@UserName", "@UserName", userName);
            if (user == null)
                return false;
            else if (!user.Password.Equals(HashPassword(password, user.Password.Split(':')[0])))
                return false;
            else
            {
                UserContext.Current.UserName = userName;
                UserContext.Current.UserID = user.UserID;
                // Reading Roles first yields the lazily added Guest role, so clearing it here
                // leaves only the user's own roles.
                UserContext.Current.Roles.Clear();
                foreach (RoleObject role in user.Roles)
                {
                    UserContext.Current.Roles.Add(role.RoleID);
                }

                return true;
            }
        }

        /// <summary>
        /// The stored form of a password: a new random salt and the salted PBKDF2 hash, as
        /// "salt:hash" in Base64.
        /// </summary>
        public static string HashPassword(string password)
        {
            byte[] salt = new byte[16];
            using (RandomNumberGenerator random = RandomNumberGenerator.Create())
            {
                random.GetBytes(salt);
            }
            return HashPassword(password, Convert.ToBase64String(salt));
        }

        private static string HashPassword(string password, string salt)
        {
            // The 16 salt bytes give 24 Base64 characters and the 32 hash bytes give 44, so the
            // stored value is 69 characters long.
            using (Rfc2898DeriveBytes pbkdf2 = new Rfc2898DeriveBytes(password, Convert.FromBase64String(salt), 10000, HashAlgorithmName.SHA256))
            {
                return salt + ":" + Convert.ToBase64String(pbkdf2.GetBytes(32));
            }
        }

        public static void LoginOff()
        {
            UserContext.Current.LoginOff();
        }
    }
}
