using System;
using System.Web;
using System.Collections.Specialized;
using CaldeRia.Core.ObjectEntity;
using Activa.CoolStorage;
using CaldeRia.Core.Attributes;

namespace CaldeRia.Core.Providers
{
    [AspNetHostingPermissionAttribute(System.Security.Permissions.SecurityAction.Demand,
        Level = AspNetHostingPermissionLevel.Minimal)]
    public class CaldeRiaSiteMapProvider : System.Web.StaticSiteMapProvider, IRefreshable
    {
        // SiteMapProvider processes SiteMapNodes 
        // This SiteMapProvider works with objects of type SiteMapNode
        private SiteMapNode rootNode = null;
        /// <summary>
        /// Set once by Initialize; later Initialize calls return early, and BuildSiteMap refuses to
        /// build until it is true.
        /// </summary>
        private bool initialized = false;
        // Set once the tree under rootNode is complete; only then is it returned outside the lock.
        private volatile bool built = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="CaldeRiaSiteMapProvider"/> class.
        /// </summary>
        public CaldeRiaSiteMapProvider()
        {
        }

        /// <summary>
        /// Gets a value indicating whether this instance is initialized.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is initialized; otherwise, <c>false</c>.
        /// </value>
        public virtual bool IsInitialized
        {
            get
            {
                return initialized;
            }
        }

        /// <summary>
        /// The Root Node property.
        /// </summary>

        public override SiteMapNode RootNode
        {
            get
            {
                // Do they want a site map - return it
                return BuildSiteMap();
            }
        }

        /// <summary>
        /// Gets the root node core.
        /// </summary>
        /// <returns></returns>
        protected override SiteMapNode GetRootNodeCore()
        {
            // Delegates to RootNode, so the tree is built on first request.
            return RootNode;
        }

        /// <summary>
        /// Initialize
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="attributes">The attributes.</param>
        public override void Initialize(string name, NameValueCollection attributes)
        {
            if (this.IsInitialized)
                return;

            // Build the base SiteMapProvider
            base.Initialize(name, attributes);

            // Show that the provider is now initialized
            initialized = true;
        }

        protected override void Clear()
        {

            // Lock down the data
            lock (this)
            {
                // Reset all containers/flags
                rootNode = null;
                // Resetting built makes the unlocked check in BuildSiteMap fail, so the next
                // caller rebuilds under the lock. The monitor is reentrant, so BuildSiteMap can
                // call this while holding it.
                built = false;
                base.Clear();
            }
        }

        /// <summary>
        /// The function that builds our site map.
        /// </summary>
        /// <returns></returns>
        public override SiteMapNode BuildSiteMap()
        {
            // Check to see if the site map is valid
            if ((rootNode != null) && built && this.IsInitialized)
            {
                // It is valid, return it
                return rootNode;
            }
            else
            {
                // Make sure access is synchronized
                lock (this)
                {
                    // The building request comes back here through AddNode, and a request that
                    // waited finds the tree built: both take it as it is.
                    if (rootNode != null)
                        return rootNode;

                    // Reset the current values
                    Clear();

                    // Check to see if we are ready, if not an exception but nobody sees it
                    if (false == this.IsInitialized)
                    {
                        // Thrown only if BuildSiteMap runs before Initialize.
                        throw new Exception("BuildSiteMap called incorrectly.");
                    }

                    if (null == rootNode)
                    {
                        // Root is assigned before recursing, so the nested call that AddNode makes
                        // returns it instead of clearing and rebuilding.
                        rootNode = new SiteMapNode(this, "", string.Empty,
                                           "ROOT",
                                           string.Empty);
                        this.BuildSiteMapInternal(rootNode, string.Empty);
                        // Set only after every node is added, so the unlocked path never returns a
                        // partial tree.
                        built = true;
                    }
                    return rootNode;
                } // lock
            } // if
        } // BuildSiteMap()


        // Add new SiteMapNodes based on values in currentNode.
        private void BuildSiteMapInternal(SiteMapNode root, string parentKey)
        {
            // Depth-first, with one query per node. ParentNodeKey values must form a tree, since a
            // cycle recurses without end. A repeated NodeKey makes AddNode throw.
            CSList<SiteMapObject> sitemapList = SiteMapObject.List("ParentNodeKey=@ParentNodeKey", "@ParentNodeKey", parentKey);

            foreach (SiteMapObject sitemap in sitemapList)
            {
                SiteMapNode current = new SiteMapNode(this, sitemap.NodeKey, sitemap.Url, sitemap.Title, sitemap.Description);
                this.AddNode(current, root);

                this.BuildSiteMapInternal(current, sitemap.NodeKey);
            }
        }

        #region IRefreshable Members
        /// <summary>
        /// The next RootNode read rebuilds from T_SiteMap.
        /// </summary>
        public void Refresh()
        {
            this.rootNode = null;
            this.Clear();
        }
        #endregion
    }
}
