namespace CaldeRia.WebApplication.Modules.Core
{
    public partial class Note
    {
        protected global::System.Web.UI.WebControls.Label lblNote;
    }
}
