namespace CaldeRia.WebApplication.News
{
    public partial class ShowNews
    {
        protected global::System.Web.UI.WebControls.Label lblTitle;
        protected global::System.Web.UI.WebControls.Label lblContent;
    }
}
