/*
 * Declares the HttpApplication subclass for the site; its start, end, begin-request and error
 * handlers all have empty bodies, so no shared state or per-request work is set up here.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace CaldeRia.WebApplication
{
    public class Global : System.Web.HttpApplication 
    {
        public Global()
        {
        }

            protected void Application_Start(object sender, EventArgs e)
            {

            }

            protected void Application_End(object sender, EventArgs e)
            {

            }

            private void Application_BeginRequest(object sender, EventArgs e)
            {
                
            }

            protected void Application_Error(object sender, EventArgs e)
            {
                
            }
    }
   
}
