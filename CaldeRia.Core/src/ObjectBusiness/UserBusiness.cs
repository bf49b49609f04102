/*
 * Registers a site user in two saves: after checking that the lowered name is free, it stores a
 * user row with a fresh UserID and then a role-membership row that reuses that UserID.
 */
using System;
using Activa.CoolStorage;
using CaldeRia.Core.ObjectEntity;
using CaldeRia.Core.Authentication;

namespace CaldeRia.Core.ObjectBusiness
{
    public sealed class UserBusiness
    {
        private UserBusiness()
        {
        }

        /// <summary>
        /// Creates the user in the site's default register role and returns the empty string, or
        /// returns the message to show when the name is already taken.
        /// </summary>
        public static string RegisterUser(string userName, string password, string email, string question, string answer)
        {
            // Uniqueness is tested on the invariant lower-case form, so "Alice" and "alice" count
            // as the same name.
            string loweredUserName = userName.ToLowerInvariant();
            if (UserObject.ReadFirst("LoweredUserName=@LoweredUserName", "@LoweredUserName", loweredUserName) != null)
            {
                return "The user name has been used.";
            }

            UserObject user = CSObject<UserObject>.New();
            user.UserID = Guid.NewGuid();
            user.UserName = userName;
            user.LoweredUserName = loweredUserName;
            // The stored value is whatever CaldeRiaAuthenticationManager.HashPassword returns, not
            // the password as given.
            user.Password = CaldeRiaAuthenticationManager.HashPassword(password);
            user.Email = email;
            user.PasswordQuestion = question;
            user.PasswordAnswer = answer;
            user.RegisterDate = DateTime.Now;
            user.LastVisitedDate = DateTime.Now;
            user.Save();

            UserInRoleObject userInRole = CSObject<UserInRoleObject>.New();
            userInRole.UserID = user.UserID;
            // If the setting is not a valid Guid string, new Guid throws here, after the user row
            // has already been saved.
            userInRole.RoleID = new Guid(CaldeRiaSiteSetting.Current.DefaultRegisterUserRoleID);
            userInRole.Save();

            return string.Empty;
        }
    }
}
