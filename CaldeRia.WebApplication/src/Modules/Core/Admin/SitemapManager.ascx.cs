/*
 * Manages site map records, which are SiteMapObject rows keyed by NodeKey and linked to their
 * parent through ParentNodeKey. It lists them in a tree grid, edits one record through a form,
 * deletes whole subtrees and asks the site map provider to reload. The first non-edit load fills
 * the URL combo from the pages, binds the grid, builds a parent-picker tree from the live SiteMap
 * and, when a "key" query value is present, fills the form from that record. The grid fetches its
 * rows through SelectData and GetData, which take the last segment of a slash-separated path as
 * the record key.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.Configuration;
using Activa.CoolStorage;
using CaldeRia.Core;
using CaldeRia.Core.ObjectEntity;
using CaldeRia.Core.Providers;
using CaldeRia.Core.UI;
using CaldeRia.WebControls;

namespace CaldeRia.WebApplication.Modules.Core.Admin
{
    /// <summary>
    /// The Site Map Tree View Manager
    /// </summary>
    [NavigationPortletAttribute("CaldeRia_Core_Admin_SitemapManager")]
    public class SitemapManager : Portlet, IHierarchyDataSelector
    {
        protected TreeView tvMap;
        protected TextBox txtParentNodeKey;
        protected TextBox txtNodeKey;
        protected TextBox txtTitle;
        protected ComboBox cbbUrl;
        protected TextBox txtDescription;
        protected Button btnOK;
        protected Button btnRefresh;
        protected TreeGrid sitemapTreeGrid;

        protected override void OnInit(EventArgs e)
        {
            this.Load += new EventHandler(SitemapManager_Load);
            btnRefresh.Click += new EventHandler(ButtonRefresh_Click);
            sitemapTreeGrid.RowCommand += new TreeGridCommandEventHandler(SitemapTreeGrid_RowCommand);
            tvMap.SelectedNodeChanged += new EventHandler(TreeViewMap_SelectedNodeChanged);
            btnOK.Click += new EventHandler(ButtonOK_Click);
            
            base.OnInit(e);
        }

        /// <summary>
        /// Without a "key" query value this creates a record; with one it reads that record and
        /// overwrites it, which may also change its key.
        /// </summary>
        void ButtonOK_Click(object sender, EventArgs e)
        {
            string key    = Request.QueryString["key"];
            bool isUpdate = false;
            SiteMapObject obj;
            if (string.IsNullOrEmpty(key))
            {
                obj            = CSObject<SiteMapObject>.New();
            }
            else
            {
                obj            = CSObject<SiteMapObject, string>.Read(key);
                isUpdate       = true;
            }

            if (isUpdate)
            {
                // Direct children are moved to the new key before the record itself is saved. For
                // example, renaming "news" to "press" sets ParentNodeKey to "press" on every
                // record that had "news". Grandchildren are unchanged, because they point at their
                // own parent's key.
                string oldKey = obj.NodeKey;
                CSList<SiteMapObject> children = CSObject<SiteMapObject, string>.List("ParentNodeKey=@ParentNodeKey", "@ParentNodeKey", oldKey);
                foreach (SiteMapObject child in children)
                {
                    child.ParentNodeKey = txtNodeKey.Text;
                }
                children.Save();
            }
            obj.NodeKey        = txtNodeKey.Text;
            obj.Title          = txtTitle.Text;
            obj.Url            = cbbUrl.Text;
            obj.Description    = txtDescription.Text;
            obj.ParentNodeKey  = txtParentNodeKey.Text;
            obj.Save();
        }

        void TreeViewMap_SelectedNodeChanged(object sender, EventArgs e)
        {
            TreeNode tempnode = tvMap.SelectedNode;
            if (tempnode == null)
            {
                return;
            }
            // Picking a node copies its key into the parent box; both "None" and "Root" copy an
            // empty string.
            txtParentNodeKey.Text = tempnode.Value;
        }

        void BindTreeView()
        {
            // Both top entries have an empty value, so choosing either makes the record top-level.
            // SelectData lists exactly those records, the ones with ParentNodeKey "", for the root
            // path.
            TreeNode noneRoot   = new TreeNode();
            noneRoot.Text       = "None";
            noneRoot.Value      = "";
            this.tvMap.Nodes.Add(noneRoot);

            TreeNode tn   = new TreeNode();
            tn.Text       = "Root";
            tn.Value      = string.Empty;
            this.tvMap.Nodes.Add(tn);
            // The real nodes come from the current SiteMap provider rather than straight from
            // storage, so the picker shows whatever the provider last loaded.
            CreateTreeView(tn, SiteMap.RootNode.ChildNodes);

        }

        /// <summary>
        /// Depth-first recursion; each tree node's Value is the site map node's Key.
        /// </summary>
        void CreateTreeView(TreeNode tn, SiteMapNodeCollection siteMapNodeCollection)
        {
            foreach (SiteMapNode node in siteMapNodeCollection)
            {
                TreeNode tempnode = new TreeNode();
                tempnode.Text     = node.Title;
                tempnode.Value    = node.Key;
                tn.ChildNodes.Add(tempnode);
                if (node.HasChildNodes)
                {
                    CreateTreeView(tempnode, node.ChildNodes);
                }
            }
        }

        void SitemapTreeGrid_RowCommand(object sender, TreeGridCommandEventArgs e)
        {
            switch (e.CommandName)
            {
                // Only "DeleteSitemap" is handled. The grid is rebound afterwards so the deleted
                // subtree disappears from it.
                case "DeleteSitemap":
                    DeleteSiteMapNode(e.CommandArgument.ToString());
                    BindSitemap();
                    break;
            }
        }

        /// <summary>
        /// Children are deleted before their parent, depth first. Deleting "a" with child "b",
        /// which has child "c", therefore removes "c", then "b", then "a".
        /// </summary>
        void DeleteSiteMapNode(string nodekey)
        {
            SiteMapObject current = CSObject<SiteMapObject, string>.Read(nodekey);
            CSList<SiteMapObject> children = CSObject<SiteMapObject, string>.List("ParentNodeKey=@ParentNodeKey", "@ParentNodeKey", nodekey);
            foreach (SiteMapObject node in children)
            {
                DeleteSiteMapNode(node.NodeKey);
            }
            
            current.Delete();
        }


        void ButtonRefresh_Click(object sender, EventArgs e)
        {
            // Reloads only when the provider implements IRefreshable; with any other provider the
            // click does nothing.
            if (SiteMap.Provider as IRefreshable != null)
            {
                ((IRefreshable)SiteMap.Provider).Refresh();
            }
        }

        void SitemapManager_Load(object sender, EventArgs e)
        {
            // Everything is bound only on a first non-edit request. Postbacks rely on view state
            // for the grid, the tree and the form fields.
            if (!IsPostBack && !base.EditMode)
            {
                BindUrlComboBox();
                BindSitemap();
                BindTreeView();
                BindEditSiteMapObject();
            }
        }

        void BindUrlComboBox()
        {
            CSList<PageObject> list = CSObject<PageObject, Guid>.List();
            this.cbbUrl.DataSource = list;
            this.cbbUrl.DataTextField = "Title";
            this.cbbUrl.DataValueField = "PageID";
            // PageID is the value and Title the text, with a format string that has one slot;
            // ButtonOK_Click stores cbbUrl.Text as the node's Url.
            this.cbbUrl.ValueFormatString = "~/default.aspx?pageid={0}";
            this.cbbUrl.DataBind();
        }

        void BindEditSiteMapObject()
        {
            // Uses the same "key" as ButtonOK_Click, so a page opened with a key edits that record
            // and saves it back.
            string key = Request.QueryString["key"];
            if (string.IsNullOrEmpty(key))
            {
                return;
            }

            SiteMapObject obj = CSObject<SiteMapObject, string>.Read(key);
            this.txtParentNodeKey.Text = obj.ParentNodeKey;
            this.txtNodeKey.Text = obj.NodeKey;
            this.txtTitle.Text = obj.Title;
            this.cbbUrl.Text = obj.Url;
            this.txtDescription.Text = obj.Description;
        }

        void BindSitemap()
        {
            // The data source is built on this control, so the grid pulls its rows through
            // SelectData and GetData.
            TreeGridDataSource dataSource = new TreeGridDataSource(this);
            sitemapTreeGrid.DataSource    = dataSource;
            sitemapTreeGrid.DataBind();
        }

        #region IHierarchyDataSelector Members
        /// <summary>
        /// An empty path or "/" leaves curkey as "" and lists the top-level records. For
        /// "/home/news", index is 5 and curkey is "news", so the records whose ParentNodeKey is
        /// "news" are returned, each wrapped with its NodeKey and the incoming path.
        /// </summary>
        public ITreeGridDataObject[] SelectData(string path)
        {
            string parentpath    = string.Empty;
            string curkey        = string.Empty;
            if (!(string.IsNullOrEmpty(path) || path.Trim() == "/"))
            {
                int index        = path.LastIndexOf("/");
                curkey           = path.Substring(index + 1);
                parentpath       = path.Substring(0, index);
            }
            CSList<SiteMapObject> list = CSObject<SiteMapObject, string>.List("ParentNodeKey=@ParentNodeKey", "@ParentNodeKey", curkey);
            ITreeGridDataObject[] datas = new ITreeGridDataObject[list.Count];
            int i = 0;
            foreach (SiteMapObject item in list)
            {
                TreeGridDataObject res = new TreeGridDataObject(item, item.NodeKey, path, this);
                datas[i++] = res;
            }
            return datas;
        }

        /// <summary>
        /// Parses the path as SelectData does, then reads the single record for the last segment.
        /// For "/home/news" it reads "news" and wraps it with the parent path "/home".
        /// </summary>
        public ITreeGridDataObject GetData(string path)
        {
            string parentpath = string.Empty;
            string curkey = string.Empty;
            if (!(string.IsNullOrEmpty(path) || path.Trim() == "/"))
            {
                int index = path.LastIndexOf("/");
                curkey = path.Substring(index + 1);
                parentpath = path.Substring(0, index);
            }
            SiteMapObject item = CSObject<SiteMapObject, string>.Read(curkey);
            return new TreeGridDataObject(item, item.NodeKey, parentpath, this);
        }

        #endregion
    }
}
