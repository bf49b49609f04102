/*
 * Adds a site-map node unless one with the same Url already exists, then asks the configured
 * ASP.NET site-map provider to rebuild when it implements IRefreshable.
 */
using Activa.CoolStorage;
using CaldeRia.Core.ObjectEntity;
using CaldeRia.Core.Providers;
using System.Web;

namespace CaldeRia.Core.ObjectBusiness
{
    public class SiteMapBusiness
    {
        private SiteMapBusiness()
        { 
            
        }

        /// <summary>
        /// add a new site map , whose url is unique.
        /// </summary>
        /// <param name="nodeKey"></param>
        /// <param name="parentNodeKey"></param>
        /// <param name="title"></param>
        /// <param name="description"></param>
        /// <param name="url"></param>
        public static void InsertSiteMap(string nodeKey, string parentNodeKey, string title, string description, string url)
        {
            // Url is the uniqueness test: a match returns early without updating the existing
            // node's title, keys or description, and without a refresh.
            CaldeRia.Core.ObjectEntity.SiteMapObject existObj = CSObject<CaldeRia.Core.ObjectEntity.SiteMapObject>.ReadFirst("Url=@Url", "@Url", url);
            if (existObj != null)
                return;

            CaldeRia.Core.ObjectEntity.SiteMapObject smo = CSObject<CaldeRia.Core.ObjectEntity.SiteMapObject>.New();
            smo.Description = description;
            smo.NodeKey = nodeKey;
            smo.ParentNodeKey = parentNodeKey;
            smo.Title = title;
            smo.Url = url;
            smo.Save();
            // Providers that do not implement IRefreshable are not asked to reload.
            IRefreshable refresher = System.Web.SiteMap.Provider as IRefreshable;
            if( refresher != null)
            {
                refresher.Refresh();
            }
        }
    }
}
