/*
 * Rewrites requests for a file ending in .portlet.aspx to default.aspx with a pageid query,
 * finding the page through PortletNavigationObject by NavigationName. Each found name's page ID is
 * cached in a process-wide synchronized table. Init hooks BeginRequest, so the rewrite happens
 * before the page is run.
 */
using System;
using System.Collections;
using System.Web;
using Activa.CoolStorage;
using CaldeRia.Core.ObjectEntity;

namespace CaldeRia.Core
{
    /// <summary>
    /// Rewrites ~/NAME.portlet.aspx?query to the default page showing the page that hosts the
    /// navigation portlet NAME, keeping the query.
    /// </summary>
    public class PortletNavigateHttpModule : IHttpModule
    {
        private const string suffix = ".portlet.aspx";

        /// <summary>
        /// Page IDs by navigation name, read from T_PortletNavigation on first use.
        /// </summary>
        public static Hashtable portletInTabDictionary = Hashtable.Synchronized(new Hashtable());

        public void Init(HttpApplication context)
        {
            context.BeginRequest += new EventHandler(BeginRequest);
        }

        public void Dispose()
        {
        }

        private void BeginRequest(object sender, EventArgs e)
        {
            HttpContext context = ((HttpApplication)sender).Context;
            string fileName = VirtualPathUtility.GetFileName(context.Request.FilePath);
            // The suffix match ignores case, so Foo.PORTLET.ASPX is handled too. Any other request
            // passes through untouched.
            if (!fileName.EndsWith(suffix, StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            // For "News.portlet.aspx" the name is "News".
            string name = fileName.Substring(0, fileName.Length - suffix.Length);
            object pageID = portletInTabDictionary[name];
            if (pageID == null)
            {
                PortletNavigationObject navigation = CSObject<PortletNavigationObject>.ReadUsingUniqueField("NavigationName", name);
                // A name with no navigation row is not cached, so each request for it queries
                // again and is then left as it was.
                if (navigation == null)
                {
                    return;
                }
                pageID = navigation.PageID;
                portletInTabDictionary[name] = pageID;
            }

            string query = "pageid=" + pageID;
            // Url.Query includes the leading '?', so a length of 1 or less means no query. "?a=1"
            // with page ID X gives "pageid=X&a=1".
            if (context.Request.Url.Query.Length > 1)
            {
                query += "&" + context.Request.Url.Query.Substring(1);
            }
            context.RewritePath("~/default.aspx", string.Empty, query);
        }
    }
}
