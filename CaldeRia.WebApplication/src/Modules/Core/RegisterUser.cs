/*
 * Registers a new account from a portlet form. The click handler checks that the two password
 * boxes match, then passes the fields to UserBusiness.RegisterUser, which reports success as a
 * null or empty string and failure as a message. On success it calls ValidateUser with the same
 * credentials and redirects to default.aspx; on failure the message goes to lblError.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CaldeRia.Core.UI;
using CaldeRia.Core.Authentication;
using CaldeRia.Core.ObjectBusiness;
using System.Web.Profile;
using CaldeRia.Core.ObjectEntity;
using Activa.CoolStorage;
using CaldeRia.Core;

namespace CaldeRia.WebApplication.Modules.Core
{
    [NavigationPortlet("CaldeRia_Core_RegisterUser")]
    public class RegisterUser : CaldeRia.Core.UI.Portlet
    {
        protected TextBox txtUserName;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected TextBox txtPassword;
        protected RequiredFieldValidator RequiredFieldValidator2;
        protected TextBox txtConfirmPassword;
        protected Label lblPassword;
        protected TextBox txtEmail;
        protected RequiredFieldValidator RequiredFieldValidator3;
        protected RegularExpressionValidator RegularExpressionValidator1;
        protected TextBox txtPasswordQuestion;
        protected RequiredFieldValidator RequiredFieldValidator4;
        protected TextBox txtPasswordAnswer;
        protected RequiredFieldValidator RequiredFieldValidator5;
        protected Label lblError;
        protected Button btnRegister;

        protected override void OnInit(EventArgs e)
        {
            this.Load += new EventHandler(RegisterUser_Load);

            btnRegister.Click += new EventHandler(ButtonRegister_Click);

            base.OnInit(e);
        }

        private void ButtonRegister_Click(Object sender, EventArgs e)
        {
            // A mismatch stops before RegisterUser is called and is reported through lblPassword,
            // leaving lblError unchanged.
            if (txtConfirmPassword.Text != txtPassword.Text)
            {
                lblPassword.Text = "Password you entered was different.";
                return;
            }

            string result = string.Empty;
            result = UserBusiness.RegisterUser(txtUserName.Text, txtPassword.Text, txtEmail.Text, txtPasswordQuestion.Text, txtPasswordAnswer.Text);

            //if created then login the user

            if (string.IsNullOrEmpty(result))
            {
                // The return value is ignored, so the redirect happens whatever this call returns.
                CaldeRiaAuthenticationManager.ValidateUser(txtUserName.Text, txtPassword.Text);

                Response.Redirect("~/default.aspx");
            }
            else
            {
                lblError.Text = result;
            }
            
        }

        private void RegisterUser_Load(Object sender, EventArgs e)
        {
        }

    }
}
