/*
 * On every load, postbacks included, adds a new PropertyGrid to the form, points it at Label1 and
 * binds it, so the grid shows that label's properties; the button's click handler does nothing.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CaldeRia.WebControls;

namespace CaldeRia.WebApplication
{
    public class WebForm : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected Button Button1;
        protected Label Label1;

        protected void Page_Load(object sender, System.EventArgs e)
        {

            PropertyGrid g = new  PropertyGrid();
            this.Page.Form.Controls.Add(g);
            g.SelectedObject = Label1;
            g.DataBind();
            

        }
        protected void Button1_Click(System.Object sender, System.EventArgs e)
        {
        }
    }
}
