/*
 * Edits which roles one user belongs to, the user being named by the userid query string. On first
 * load every role is listed as a checkbox, and those in the user's Roles collection are ticked. OK
 * deletes all of the user's UserInRole rows, saves one new row per ticked box and then redirects
 * to the user manager; Cancel redirects without saving.
 */
using System;
using System.Collections.Generic;
using CaldeRia.Core;
using System.Web.UI.WebControls;
using Activa.CoolStorage;
using CaldeRia.Core.ObjectEntity;

namespace CaldeRia.WebApplication.Modules.Core.Admin
{
     [NavigationPortlet("CaldeRia_Core_Admin_SetUserRole")]
    public class SetUserRole : CaldeRia.Core.UI.Portlet
    {
        protected Label userNameLabel;
        protected CheckBoxList rolesCheckBoxList;
        protected Button okButton;
        protected Button cancelButton;

        #region Overridden Protected Methods

        protected override void OnInit(EventArgs e)
        {
            this.Load += new EventHandler(SetUserRole_Load);
            cancelButton.Click += new EventHandler(CancelButton_Click);
            okButton.Click += new EventHandler(OKButton_Click);
            base.OnInit(e);
        }

        #endregion

        private void OKButton_Click(object sender, EventArgs e)
        {
           
            String userId = Request.QueryString["userid"];

            if (string.IsNullOrEmpty(userId)) return;

            UserObject user = CSObject<UserObject, Guid>.Read(new Guid(userId));

            CSList<UserInRoleObject> list = CSObject<UserInRoleObject>.List("UserID=@UserID", "@UserID", user.UserID);
            // Memberships are replaced rather than compared: an unticked role is dropped, and a
            // role that stays ticked is deleted here and inserted again below as a new row.
            list.DeleteAll();

            foreach (ListItem item in rolesCheckBoxList.Items)
            {
                if (item.Selected)
                {
                    UserInRoleObject userInRole = CSObject<UserInRoleObject>.New();
                    userInRole.UserID = user.UserID;
                    // Item values are RoleID strings written by BindRolesList.
                    userInRole.RoleID = new Guid(item.Value);
                    userInRole.Save();
                }
            }

            NavigateToUserManager();
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            NavigateToUserManager();
        }

        #region Internal Methods

        private void SetUserRole_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
               // Roles have to be bound before SetUserRoles runs, since ticking searches the bound
               // items by value.
               BindRolesList();
               SetUserRoles();
            }
        }

        #endregion

        #region Private Methods

        private void SetUserRoles()
        {
            String userId = Request.QueryString["userid"];

            if (string.IsNullOrEmpty(userId)) return;

            UserObject user = CSObject<UserObject, Guid>.Read(new Guid(userId));

            userNameLabel.Text = user.UserName;

            // Clears every selection first, so only the user's current roles end up ticked.
            rolesCheckBoxList.SelectedIndex = -1;

            foreach (RoleObject role in user.Roles)
            {
                SetCheckBox(role.RoleID);
            }
        }

        /// <summary>
        /// Compares against Guid.ToString's hyphenated form, which is also the text data binding
        /// writes for RoleID. It stops at the first match, and an id that is not in the list ticks
        /// nothing.
        /// </summary>
        private void SetCheckBox(Guid guid)
        {
            string guidString = guid.ToString();
            foreach (ListItem item in rolesCheckBoxList.Items)
            {
                if (guidString.Equals(item.Value))
                {
                    item.Selected=true;
                    return;
                }
            }
        }

        private void BindRolesList()
        {
            CSList<RoleObject> roleList = CSObject<RoleObject, Guid>.List();

            rolesCheckBoxList.DataSource = roleList;
            rolesCheckBoxList.DataTextField = "RoleName";
            rolesCheckBoxList.DataValueField = "RoleID";
            rolesCheckBoxList.DataBind();
        }

        private void NavigateToUserManager()
        {
            // Response.Redirect with one argument ends the request, so no code after this call
            // runs.
            Response.Redirect("~/CaldeRia_Core_Admin_UserManager.portlet.aspx");
        }
        #endregion
    }
}
