/*
 * Shows one news item chosen by the "newsid" query-string value, and binds it only on first load.
 */
using System;
using System.Web;
using System.Web.UI;
using CaldeRia.News.ObjectEntity;
using Activa.CoolStorage;
using System.Web.UI.WebControls;
using CaldeRia.Core.UI;
using CaldeRia.Core;

namespace CaldeRia.WebApplication.News
{
    [NavigationPortletAttribute("CaldeRia_News_ShowNews")]
    public partial class ShowNews : Portlet
    {
        protected override void OnInit(EventArgs e)
        {
            this.Load += new EventHandler(ShowNews_Load);
            base.OnInit(e);
        }

        private void ShowNews_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                BindNews();
            }
        }

        private void BindNews()
        {
            string newsIDString = Request.QueryString["newsid"];
            // A missing or empty newsid leaves both labels as they are. A non-empty value must
            // parse as a Guid, or the constructor throws.
            if (string.IsNullOrEmpty(newsIDString)) return;
            
            NewsContentObject news = NewsContentObject.Read(new Guid(newsIDString));

            // Only the title is HTML-encoded. The content is written as stored, so any markup in
            // it renders.
            lblTitle.Text = HttpUtility.HtmlEncode(news.NewsTitle);
            lblContent.Text = news.NewsContent;
        }
    }
}
