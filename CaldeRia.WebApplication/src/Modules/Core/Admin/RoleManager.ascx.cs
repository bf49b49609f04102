/*
 * Runs an admin portlet that lists roles in a grid and uses one form both to create and to edit a
 * role. The hidden field holds the ID of the role being edited, and whether it is empty decides
 * between create and update mode. The RoleIDValue setter keeps the OK button label in step with
 * that mode. Grid row commands carry a role ID: edit loads that role into the form, and delete
 * removes the role and then its role-resource and user-in-role rows. The grid is bound from the
 * full role list on first load and again after each save or delete.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using CaldeRia.Core;
using CaldeRia.Core.UI;
using System.Web.UI.WebControls;
using Activa.CoolStorage;
using CaldeRia.Core.ObjectEntity;
using System.Web.Security;

namespace CaldeRia.WebApplication.Modules.Core.Admin
{
    public partial class RoleManager : Portlet
    {
        /// <summary>
        /// Handlers are attached here, before Load, so that button clicks and row commands raised
        /// later in the postback reach them.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            this.Load+=new EventHandler(RoleManager_Load);

            this.roleGridView.RowCommand+=new GridViewCommandEventHandler(GridView_RowCommand);
            this.okButton.Click+=new EventHandler(OKButton_Click);
            this.cancelButton.Click+=new EventHandler(CancelButton_Click);
            

            base.OnInit(e);
        }

        /// <summary>
        /// Clears the hidden ID through RoleIDValue, which returns the form to create mode and
        /// resets the button label to "Create Role".
        /// </summary>
        private void CancelButton_Click(object sender, EventArgs e)
        {
            RoleIDValue = string.Empty;
            rolenameTextBox.Text = string.Empty;
            descriptionTextBox.Text = string.Empty;
           
           
        }

        /// <summary>
        /// In edit mode this re-reads the stored role by the hidden ID and overwrites its name and
        /// description. Otherwise it creates a role with a new Guid. The form is not cleared
        /// afterwards, so after an update it stays in edit mode on the same role.
        /// </summary>
        private void OKButton_Click(object sender, EventArgs e)
        {
            RoleObject role;
            if (IsEditing)
            {
                role = RoleObject.Read(new Guid(roleidHiddenField.Value));
            }
            else
            {
                role = RoleObject.New();
                role.RoleID = Guid.NewGuid();
            }
            role.RoleName = rolenameTextBox.Text;
            role.Description = descriptionTextBox.Text;
            role.Save();

            BindRoles();
        }

        private void GridView_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            // The role is read before the command name is checked, so every grid command must pass
            // a role ID in Guid form or the Guid constructor throws.
            string id = e.CommandArgument.ToString();

            RoleObject role = RoleObject.Read(new Guid(id));
            switch (e.CommandName)
            {
                case "EditRole":
                    RoleIDValue = id;
                    rolenameTextBox.Text = role.RoleName;
                    descriptionTextBox.Text = role.Description;
                    break;
                case "DeleteRole":
                    // Deleting the role being edited takes the form out of edit mode.
                    if (id == roleidHiddenField.Value)
                    {
                        CancelButton_Click(sender, e);
                    }
                    role.Delete();
                    BindRoles();

                    // The role's resource links and user memberships are removed by matching
                    // RoleID, using the ID still held by the role object that has already been
                    // deleted.
                    CSList<RoleResourceObject> roleResources = RoleResourceObject.List("RoleID=@RoleID", "@RoleID", role.RoleID);
                    roleResources.DeleteAll();

                    CSList<UserInRoleObject> userInRoles = UserInRoleObject.List("RoleID=@RoleID", "@RoleID", role.RoleID);
                    userInRoles.DeleteAll();
                    

                    break;
            }
        }

        /// <summary>
        /// 是否处于编辑状态
        /// </summary>
        private bool IsEditing
        {
            get
            {
                return !string.IsNullOrEmpty(this.roleidHiddenField.Value);
            }
        }

        /// <summary>
        /// This property is write-only. Setting it also refreshes the OK button label, because
        /// IsEditing reads the hidden field that was just written.
        /// </summary>
        private string RoleIDValue
        {
            set
            {
                this.roleidHiddenField.Value = value;
                okButton.Text = (IsEditing) ? "Update" : "Create Role";
            }
        }
        private void RoleManager_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                BindRoles();
            }
            // The label is recomputed on every request because the posted hidden-field value
            // decides the mode.
            this.okButton.Text = (IsEditing) ? "Update" : "Create Role";
        }

        private void BindRoles()
        {
            CSList<RoleObject> roles = RoleObject.List();
            roleGridView.DataSource = roles;
            roleGridView.DataBind();
        }

    }
}
