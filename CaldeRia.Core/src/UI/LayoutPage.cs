/*
 * Page that renders a stored page definition. During init it resolves the requested page from the
 * query string, checks View permission on the page ID, sets the title and passes the page to a
 * lazily created PageHierarchyBuilder bound to the form. The same builder supplies the control
 * list that Navigate inspects.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using Activa.CoolStorage;
using CaldeRia.Core.ObjectEntity;
using CaldeRia.Core.ObjectBusiness;

namespace CaldeRia.Core.UI
{
    public class LayoutPage : BasePage,ILayoutPage
    {
        private PageHierarchyBuilder builder;
        #region ILayoutPage 成员

        public List<Control> UserControlsInPage
        {
            get { return this.Builder.UserControlsInPage; }
        }

        public PageHierarchyBuilder Builder
        {
            get {
                if (builder == null)
                {
                    builder = new PageHierarchyBuilder();
                    builder.Page = this;
                    builder.Container = Form;
                }
                return builder;
            }
        }

        #endregion

        protected override void OnInit(EventArgs e)
        {
            this.InitializePageInternal();
            // Page loading runs before base.OnInit raises the Init event, so the builder adds its
            // controls before the page's Init handlers run.
            base.OnInit(e);
        }

        private void InitializePageInternal()
        {
            PageObject page = GetPageObject();

            if (page == null)
            {
                // This is reached only when even the default page name finds no record;
                // endResponse true stops further processing of the request.
                this.Response.Redirect("~/Error.aspx", true);
            }
            else
            {
                CheckPermission(page.PageID.ToString());
                InitializePage(page);
            }
        }

        /// <summary>
        /// 根据QUERYSTRING获取相应页面对象数据
        /// </summary>
        private PageObject GetPageObject()
        {
            string pageid = Request.QueryString["pageid"];
            string pagename = Request.QueryString["tabname"];
            PageObject pageObject = null;
            if (!string.IsNullOrEmpty(pageid))
            {
                // new Guid throws FormatException on a malformed pageid; it does not fall back to
                // the next lookup.
                pageObject = CSObject<PageObject, Guid>.Read(new Guid(pageid));
            }
            // Resolution order is pageid, then tabname, then the configured default tab name; each
            // later step runs only if the earlier ones found nothing.
            if (pageObject == null && !string.IsNullOrEmpty(pagename))
            {
                pageObject = PageObject.ReadFirst("PageName=@PageName", "@PageName", pagename);
            }
            if (pageObject == null)
            {
                pageObject = PageObject.ReadFirst("PageName=@PageName", "@PageName", CaldeRiaConfig.DefaultPageTabName);
            }
            return pageObject; 
        }

        public void InitializePage(PageObject page)
        {
            string title = string.Format("{0}--{1}", CaldeRiaSiteSetting.Current.SiteName, page.Title);
            this.Title = title;
            Builder.PageObject = page;
            Builder.InitializePage();
        }
    }
}
