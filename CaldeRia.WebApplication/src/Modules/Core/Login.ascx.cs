/*
 * Runs a login portlet that shows either a login form or a welcome and logout view. Clicks send
 * the credentials, or a logout, to CaldeRiaAuthenticationManager. The view is chosen in
 * OnPreRender, so the choice is made after any click handler in the same request has run.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CaldeRia.Core;
using Activa.CoolStorage;
using CaldeRia.Core.UI;
using CaldeRia.Core.Authentication;

namespace CaldeRia.WebApplication.Modules.Core
{
    [NavigationPortletAttribute("CaldeRia_Core_Login")]
    public partial class Login : Portlet
    {
        protected override void OnInit(EventArgs e)
        {
            this.btnLogin.Click+=new EventHandler(ButtonLogin_Click);
            this.lnkLoginOff.Click+=new EventHandler(LinkButtonLoginOff_Click);
            base.OnInit(e);
        }
        /// <summary>
        /// 登出
        /// </summary>
        private void LinkButtonLoginOff_Click(object sender, EventArgs e)
        {
            CaldeRiaAuthenticationManager.LoginOff();
        }

        /// <summary>
        /// 如果用户处于登陆状态，显示登出视图
        /// 用户处于未登陆状态，显示登陆视图
        /// </summary>
        private void SetActiveView()
        {
            if (UserContext.Current.IsAuthenticated)
            {
                // Index 1 is the second view, the status view, and index 0 is the login form. The
                // user name is HTML-encoded before it is placed in the label.
                view.ActiveViewIndex = 1;
                lblLoginStatus.Text = string.Format("Welcome to CaldeRia!{0}", HttpUtility.HtmlEncode(UserContext.Current.UserName));
            }
            else
            {
                view.ActiveViewIndex = 0;
            }
        }

        /// <summary>
        /// 验证用户
        /// </summary>
        private void ButtonLogin_Click(object sender, EventArgs e)
        {
            string username = this.txtUserName.Text;
            string password = this.txtPassword.Text;
            // Nothing here acts on the outcome. What is shown next depends only on UserContext at
            // pre-render.
            CaldeRiaAuthenticationManager.ValidateUser(username, password);
        }

        protected override void OnPreRender(EventArgs e)
        {
            SetActiveView();
            base.OnPreRender(e);
        }
    }
}
