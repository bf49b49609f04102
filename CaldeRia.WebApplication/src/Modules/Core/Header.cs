/*
 * A portlet that only holds a field for a logo Image control; all its behaviour comes from
 * Portlet.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CaldeRia.Core.UI;

namespace CaldeRia.WebApplication.Modules.Core
{
    public class Header : Portlet
    {
        protected System.Web.UI.WebControls.Image logo;
    }
}
