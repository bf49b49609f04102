/*
 * Shows the last server exception and, after five seconds, sends the browser to the "url" query
 * value, kept only when it points into this site.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace CaldeRia.WebApplication
{
    public class Error : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected Label msgLabel;

        protected override void OnInit(EventArgs e)
        {
            this.Load += new EventHandler(Error_Load);
            base.OnInit(e);
        }

        void Error_Load(object sender, EventArgs e)
        {
            // The "url" query value is where the page sends the browser after the error is shown,
            // when it is a page of this site.
            string url       = Request.QueryString["url"];
            Uri target;
            if (!Uri.TryCreate(Request.Url, url, out target) || target.GetLeftPart(UriPartial.Authority) != Request.Url.GetLeftPart(UriPartial.Authority))
                url = string.Empty;
            Exception error  = Server.GetLastError();
            this.msgLabel.Text = error != null ? error.ToString() : string.Empty;
            // The URL is JavaScript-string-encoded because it is placed inside a quoted script
            // literal.
            string strScript = @"
window.onload = function(){
	window.setTimeout(function(){window.location=""" + HttpUtility.JavaScriptStringEncode(url) + @""";},5000);
}
";
            this.Page.ClientScript.RegisterClientScriptBlock(this.GetType(), "refresh", strScript, true);
        
        }
    }
}
