namespace CaldeRia.WebApplication.Modules.Core.Admin
{
    public partial class RoleManager
    {
        protected global::System.Web.UI.WebControls.TextBox rolenameTextBox;
        protected global::System.Web.UI.WebControls.TextBox descriptionTextBox;
        protected global::System.Web.UI.WebControls.HiddenField roleidHiddenField;
        protected global::System.Web.UI.WebControls.Button okButton;
        protected global::System.Web.UI.WebControls.Button cancelButton;
        protected global::System.Web.UI.WebControls.GridView roleGridView;
    }
}
