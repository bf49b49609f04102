namespace CaldeRia.WebApplication.Modules.Core
{
    public partial class Login
    {
        protected global::System.Web.UI.WebControls.MultiView view;
        protected global::System.Web.UI.WebControls.View login;
        protected global::System.Web.UI.WebControls.TextBox txtUserName;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.TextBox txtPassword;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected global::System.Web.UI.WebControls.CheckBox chkRememberMe;
        protected global::System.Web.UI.WebControls.HyperLink lnkRegister;
        protected global::System.Web.UI.WebControls.Button btnLogin;
        protected global::System.Web.UI.WebControls.View status;
        protected global::System.Web.UI.WebControls.Label lblLoginStatus;
        protected global::System.Web.UI.WebControls.LinkButton lnkLoginOff;
    }
}
