/*
 * Shows every stored user in a grid, binding only on the first request and relying on view state
 * after that.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Activa.CoolStorage;
using CaldeRia.Core;
using CaldeRia.Core.ObjectEntity;
using CaldeRia.Core.UI;

namespace CaldeRia.WebApplication.Modules.Core.Admin
{
    /// <summary>
    /// UserManager 的摘要说明
    /// </summary>
    [NavigationPortletAttribute("CaldeRia_Core_Admin_UserManager")]
    public class UserManager : Portlet
    {
        protected GridView userGridView;

        protected override void OnInit(EventArgs e)
        {
            this.Load += new EventHandler(UserManager_Load);

            base.OnInit(e);
        }

        void UserManager_Load(object sender, EventArgs e)
        {
            // Postbacks do not query storage again; the rows come from view state.
            if (!IsPostBack)
            {
                BindUsers();
            }
        }

        private void BindUsers()
        {
            // The unfiltered List() returns every user record, so the grid holds all users at
            // once.
            CSList<UserObject> list    = CSObject<UserObject, Guid>.List();
            userGridView.DataSource    = list;
            userGridView.DataBind();
        }
    }
}
