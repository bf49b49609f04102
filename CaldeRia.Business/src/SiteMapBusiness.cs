/*
 * Adds a site map node unless one with the same URL exists, then asks the active provider to
 * reload.
 */
using Activa.CoolStorage;
using CaldeRia.Core.ObjectEntity;
using CaldeRia.Core.Providers;
using System.Web;

namespace CaldeRia.Business.ObjectBusiness
{
    public class SiteMapBusiness
    {
        private SiteMapBusiness() { }

        /// <summary>
        /// Static, as the constructor is private.
        /// </summary>
        public static void InsertSiteMap(string nodeKey, string parentNodeKey, string title, string description, string url)
        {
            SiteMapObject siteMapObj = CSObject<SiteMapObject>.ReadFirst("Url=@Url", "@Url", url);

            // A node with this URL already exists, so the call returns without saving or
            // refreshing, even if the key, parent or title differ.
            if (siteMapObj != null)
            {
                return;
            }

            siteMapObj = CSObject<SiteMapObject>.New();

            siteMapObj.Description = description;
            siteMapObj.NodeKey = nodeKey;
            siteMapObj.ParentNodeKey = parentNodeKey;
            siteMapObj.Title = title;
            siteMapObj.Url = url;

            siteMapObj.Save();

            // Reloads only when the configured provider implements IRefreshable; with other
            // providers the new node is not reloaded here.
            IRefreshable prov = SiteMap.Provider as IRefreshable;

            if (prov != null)
            {
                prov.Refresh();
            }
        }
    }
}
