/*
 * Renders a tree of nodes as one flat HTML table, one row per node, with each level indented.
 * PerformDataBinding walks a hierarchical data source into a tree of TreeNodeItem objects below a
 * hidden root. CreateControlHierarchy then turns that tree into TreeGridRow rows, adding one cell
 * per configured column. After binding, it records a row count in view state. On postback,
 * CreateChildControls uses that count to rebuild the rows from the node items in view state,
 * without querying the data source again. Columns, RowStyle and the node items each keep their own
 * view state, bundled in four slots by SaveViewState and LoadViewState.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing.Design;
using System.Security.Permissions;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using System.Text;
using System.Web;

namespace CaldeRia.WebControls
{
    [
       ToolboxData("<{0}:TreeGrid runat=server></{0}:TreeGrid>"),
       ParseChildren(true),
       PersistChildren(false),
       AspNetHostingPermission(SecurityAction.InheritanceDemand, Level = AspNetHostingPermissionLevel.Minimal),
       AspNetHostingPermission(SecurityAction.LinkDemand, Level = AspNetHostingPermissionLevel.Minimal),
    ]
    public class TreeGrid : HierarchicalDataBoundControl, INamingContainer
    {
        /// <summary>
        /// Root node
        /// </summary>
        private TreeNodeItem rootNodeItem;

        /// <summary>
        /// 是否已绑定数据
        /// </summary>
        private bool _dataBound;

        #region 字段

        /// <summary>
        /// 列
        /// </summary>
        private TreeGridColumnCollection columns;

        /// <summary>
        /// 行的呈现样式
        /// </summary>
        private TableItemStyle _rowStyle;

        /// <summary>
        /// 行集合
        /// </summary>
        private TreeGridRowCollection _rowsCollection;

        /// <summary>
        /// 行集合。此属性的值可能是通过 _rows 字段来返回的，
        /// 也可能是通过调用 CreateChildControls( ) 方法填充它们来返回的。
        /// </summary>
        private ArrayList _rowsArray;

        #endregion

        /// <summary>
        /// The root is created lazily and never rendered; its children are the top-level rows. If
        /// the grid is already tracking view state when the root is created, tracking is started
        /// here, so later changes are saved.
        /// </summary>
        internal TreeNodeItem RootNodeItem
        {
            get
            {
                if (rootNodeItem == null)
                {
                    rootNodeItem = new TreeNodeItem(this, true);
                    if (this.IsTrackingViewState)
                    {
                        //告诉TreeNodeItem对象保存在对ViewState的改变。
                        ((IStateManager)rootNodeItem).TrackViewState();
                    }
                }

                return rootNodeItem;
            }
        }

        [DefaultValue("")]
        public string TreeNodeTextField
        {
            // Falls back to the value field when no text field is set. For example, if only
            // TreeNodeValueField = "Id" is set, both properties return "Id". If neither is set,
            // both return an empty string, and DataBindNode then throws.
            get 
            {
                object o = ViewState["TreeNodeTextField"];
                if (o == null)
                {
                    o = ViewState["TreeNodeValueField"];
                }
                return (o == null ? string.Empty : (string)o); 
            }
            set 
            {
                ViewState["TreeNodeTextField"] = value;
            }
        }

        [DefaultValue("")]
        public string TreeNodeValueField
        {
            // The mirror of TreeNodeTextField: when unset, it uses the text field's name instead.
            get 
            { 
                object o = ViewState["TreeNodeValueField"];
                if (o == null)
                {
                    o = ViewState["TreeNodeTextField"];
                }
                return (o == null ? string.Empty : (string)o); 
            }
            set 
            {
                ViewState["TreeNodeValueField"] = value;
            }
        }

        [DefaultValue(-1)]
        public int ExpandDepth
        {
            get 
            { 
                // Unset gives -1.
                object o = ViewState["ExpandDepth"];
                return(o == null ? -1 : (int)o); 
            }
            set 
            {
                ViewState["ExpandDepth"] = value;
            }
        }

        [PersistenceModeAttribute(PersistenceMode.InnerProperty), Browsable(true)]
        public TreeGridColumnCollection Columns
        {
            // Created on first access, like RowStyle and RootNodeItem. If tracking has already
            // begun, it is started here, because TrackViewState only reaches objects that existed
            // when it ran.
            get
            {
                if (columns == null)
                {
                    columns = new TreeGridColumnCollection();
                    if (this.IsTrackingViewState)
                    {
                        ((IStateManager)columns).TrackViewState();
                    }
                }
                return columns;
            }
        }

        /// <summary>
        /// 获取或设置行呈现在 <see cref="T:CaldeRia.WebControls.TreeGrid"/> 中的外观。
        /// </summary>
        /// <value></value>
        /// <returns>
        /// 一个 <see cref="T:System.Web.UI.WebControls.TableItemStyle"/>，它表示每行的呈现样式。
        /// </returns>
        [NotifyParentProperty(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [PersistenceModeAttribute(PersistenceMode.InnerProperty)]
        [Category("Styles")]
        public TableItemStyle RowStyle
        {
            get
            {
                if (_rowStyle == null)
                {
                    _rowStyle = new TableItemStyle();
                    if (base.IsTrackingViewState)
                    {
                        ((IStateManager)_rowStyle).TrackViewState();
                    }
                }
                return _rowStyle;
            }
        }

        /// <summary>
        /// 每一层显示的缩进大小
        /// </summary>
        [Category("Apperance")]
        [DefaultValue(10)]
        [Bindable(true)]
        public int ItemIndent
        {
            get
            {
                // Pixels per tree level. CreateCellsForTableRow multiplies it by the row depth.
                object o = this.ViewState["ItemIndent"];
                return (o == null) ? 10 : ((int)o);
            }
            set 
            {
                this.ViewState["ItemIndent"] = value;
            }
        }

        [Category("Appearance")]
        [DefaultValue(GridLines.Both)]
        public virtual GridLines GridLines
        {
            get
            {
                // Returns the default without forcing the control style to be created, so reading
                // this property does not make ControlStyleCreated true.
                if (!this.ControlStyleCreated)
                {
                    return GridLines.Both;
                }
                // The cast holds because CreateControlStyle always creates a TableStyle. The
                // setter goes through ControlStyle, which creates the style on first use.
                return ((TableStyle)base.ControlStyle).GridLines;
            }
            set
            {
                ((TableStyle)base.ControlStyle).GridLines = value;
            }
        }

        [Bindable(true), Browsable(true), Category("Apperance")]
        public string CollapseImageUrl {
            get {
                object obj = this.ViewState["CollapseImageUrl"];
                if (obj == null)
                {
                    // With no URL set, the image embedded in the assembly is served through a web
                    // resource URL. This dereferences Page, so the getter needs the control to be
                    // on a page.
                    return this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "CaldeRia.WebControls.Resource.TreeGrid_Collapse.JPG");
                }
                else
                {
                    return (string)obj;
                }
            }
            set {
                this.ViewState["CollapseImageUrl"] = value;
            }
        }

        [Bindable(true), Browsable(true), Category("Apperance")]
        public string ExpandImageUrl {
            get {
                object obj = this.ViewState["ExpandImageUrl"];
                if (obj == null) {
                    // Same fallback as CollapseImageUrl, using the embedded expand image.
                    return this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "CaldeRia.WebControls.Resource.TreeGrid_Expand.JPG");
                } else {
                    return (string)obj;
                }
            }
            set {
                this.ViewState["ExpandImageUrl"] = value;
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual TreeGridRowCollection Rows
        {
            get
            {
                // EnsureChildControls can fill _rowsArray by rebuilding the hierarchy from view
                // state or by binding data. If neither happens, an empty list is used.
                // CreateControlHierarchy clears and refills an existing list rather than replacing
                // it, so this wrapper stays in step with later rebuilds.
                if (_rowsCollection == null)
                {
                    if (_rowsArray == null)
                    {
                        this.EnsureChildControls();
                    }
                    if (_rowsArray == null)
                    {
                        _rowsArray = new ArrayList();
                    }
                    _rowsCollection = new TreeGridRowCollection(_rowsArray);
                }
                return _rowsCollection;
            }
        }

        public TreeNodeItemCollection NodeItems
        {
            get
            {
                // Top-level nodes are the root's children. Reading this creates the root if
                // needed.
                return RootNodeItem.NodeItems;
            }
        }

        /// <summary>
        /// Replaces each backslash with "*|*" and doubles each '|'. For example, a|b\c becomes
        /// a||b*|*c. Runs of ordinary characters are copied in one Append call. The builder is made
        /// only when a special character appears, so a string without one is returned as the same
        /// instance. Null or empty input gives an empty string.
        /// </summary>
        internal static string Escape(string value)
        {
            StringBuilder builder = null;
            if (String.IsNullOrEmpty(value))
            {
                return(String.Empty);
            }
            int startIndex = 0;
            int count = 0;
            for (int i = 0; i < value.Length; i++)
            {
                switch (value[i])
                {
                    case '\\':
                    {
                        if (builder == null)
                        {
                            builder = new StringBuilder(value.Length + 5);
                        }
                        // Flushes the ordinary run that came before this character, then starts a
                        // new run after it.
                        if (count > 0)
                        {
                            builder.Append(value, startIndex, count);
                        }
                        builder.Append("*|*");
                        startIndex = i + 1;
                        count = 0;
                        continue;
                    }
                    case '|':
                    {
                        if (builder == null)
                        {
                            builder = new StringBuilder(value.Length + 5);
                        }
                        if (count > 0)
                        {
                            builder.Append(value, startIndex, count);
                        }
                        builder.Append("||");
                        startIndex = i + 1;
                        count = 0;
                        continue;
                    }
                }
                count++;
            }

            // No special character was seen, so nothing needs copying.
            if (builder == null)
            {
                return(value);
            }

            // Appends the trailing run after the last special character.
            if (count > 0)
            {
                builder.Append(value, startIndex, count);
            }

            return(builder.ToString());
        }

        #region Functions

        private void ExpandToDepth(TreeNodeItemCollection nodeItems, int depth)
        {
            
        }

        protected override void PerformDataBinding()
        {
            base.PerformDataBinding();

            // If the grid was bound earlier and its data source has since been removed, the nodes
            // are cleared instead of rebinding to nothing.
            if ((!this.DesignMode && _dataBound) && (String.IsNullOrEmpty(base.DataSourceID) && (base.DataSource == null)))
            {
                NodeItems.Clear();
            }
            else
            {
                DataBindNode(RootNodeItem);

                //如果指定了数据源
                if(! (String.IsNullOrEmpty(base.DataSourceID) && (base.DataSource == null)))
                {
                    // The bound flag is set only when a real data source exists, so the clearing
                    // branch above only follows a genuine earlier binding.
                    _dataBound = true;
                }
                ExpandToDepth(NodeItems, ExpandDepth);
            }

            // Child view state from the old rows is dropped before the rows are rebuilt from the
            // new data, so stale state is not applied to them.
            ClearChildViewState();
            CreateControlHierarchy(true);
        }

        private void DataBindNode(TreeNodeItem node)
        {
            if (TreeNodeTextField == string.Empty)
            {
                throw new ArgumentException("");
            }

            // On-demand population is allowed only with a data source control (DataSourceID),
            // except at design time.
            if ((node.PopulateOnDemand && !IsBoundUsingDataSourceID) && !base.DesignMode)
            {
                throw new InvalidOperationException("TreeView_PopulateOnlyForDataSourceControls");
            }

            HierarchicalDataSourceView view = GetData(node.DataPath);

            if (this.IsBoundUsingDataSourceID || (this.DataSource != null))
            {
                if (view == null)
                {
                    throw new InvalidOperationException("TreeView_DataSourceReturnedNullView");
                }

                // Existing children are cleared only after a view is obtained, then refilled, so
                // rebinding replaces the nodes rather than adding to them.
                IHierarchicalEnumerable enumerable = view.Select();

                node.NodeItems.Clear();

                if (enumerable != null)
                {
                    DataBindRecursive(node, enumerable);
                }
            }

        }

        private void DataBindRecursive(TreeNodeItem nodeItem, IHierarchicalEnumerable enumerable)
        {
            int depth = nodeItem.Depth + 1;

            // Items for which GetHierarchyData returns null are skipped. Every other item becomes
            // a child node, and its own children are bound depth-first below it.
            foreach (object o in enumerable)
            {
                //Retrieves a System.Web.UI.IHierarchyData object that contains data about a container that is referenced by a data-bound control.
                System.Web.UI.IHierarchyData hierarchyData = enumerable.GetHierarchyData(o);

                if (hierarchyData != null)
                {
                    //CreateNode
                    TreeNodeItem node = new TreeNodeItem(this, false);
                    // The node is attached to its parent before its properties are set, so it
                    // already sits in the tree when its data path and values are assigned.
                    nodeItem.NodeItems.Add(node);

                    node.SetDataPath(hierarchyData.Path);
                    node.SetDataBind(true);

                    SetTreeNodeProperty(node, hierarchyData);

                    node.SetDataItem(hierarchyData.Item);

                    if (hierarchyData.HasChildren)
                    {
                        IHierarchicalEnumerable iEnum = hierarchyData.GetChildren();
                        if (iEnum != null)
                        {
                            DataBindRecursive(node, iEnum);
                        }
                    }
                }
            }
        }

        private void SetTreeNodeProperty(TreeNodeItem node, IHierarchyData data)
        {
            object dataItem = data.Item;
            // Reads the named property from the data item through DataBinder. The property must
            // hold a string or null, or the cast throws.
            node.Text = (string)DataBinder.GetPropertyValue(dataItem, TreeNodeTextField);
            node.Value = (string)DataBinder.GetPropertyValue(dataItem, TreeNodeValueField);
        }

        protected override void CreateChildControls()
        {
            this.Controls.Clear();

            // The "_!ItemCount" key is written only after a data-bound build. If it is present,
            // this is a postback whose rows can be rebuilt from the restored node items. If it is
            // absent, binding is needed, and EnsureDataBound leads to PerformDataBinding and a
            // data-bound build.
            if (ViewState["_!ItemCount"] == null)
            {
                if (RequiresDataBinding)
                {
                    EnsureDataBound();
                }
            }
            else
            {
                CreateControlHierarchy(false);
                // The children are rebuilt with their view state still pending, and it is applied
                // as each child is added. The control's record of child state is then cleared.
                ClearChildViewState();
            }
        }

        protected override void OnPreRender(EventArgs e)
        {
            // Registration order is output order, so CaldeRia.js is emitted before TreeGrid.js.
            Page.ClientScript.RegisterClientScriptResource(this.GetType(), "CaldeRia.WebControls.Resource.CaldeRia.js");
            Page.ClientScript.RegisterClientScriptResource(this.GetType(), "CaldeRia.WebControls.Resource.TreeGrid.js");

            base.OnPreRender(e);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            if (Page != null)
            {
                // Throws unless the grid sits inside a form with runat=server.
                Page.VerifyRenderingInServerForm(this);
            }

            // RenderContents is called directly, so the grid writes no outer tag of its own. The
            // child table becomes the outermost element, which is why the grid's attributes and
            // style are copied onto it first.
            PrepareControlHierarchy();

            RenderContents(writer);
        }

        private void PrepareControlHierarchy()
        {
            if (Controls.Count == 0)
            {
                return;
            }
            // Controls[0] is always the table that CreateControlHierarchy adds.
            TreeGridChildTable child = (TreeGridChildTable)Controls[0];
            child.CopyBaseAttributes(this);
            if (ControlStyleCreated && !ControlStyle.IsEmpty)
            {
                child.ApplyStyle(ControlStyle);
            }
            else
            {
                // With no style set, the table gets the same defaults that CreateControlStyle
                // gives.
                child.GridLines = GridLines.Both;
                child.CellSpacing = 0;
            }
        }

        private void CreateControlHierarchy(bool databound)
        {
            // Marking children as created stops a later EnsureChildControls from calling
            // CreateChildControls and clearing the rows built here.
            this.ChildControlsCreated = true;

            if (_rowsArray != null)
            {
                _rowsArray.Clear();
            }
            else
            {
                _rowsArray = new ArrayList();
            }

            Controls.Clear();
            // The table gets the grid's ClientID only when the grid has an explicit ID, so a
            // client script can find it.
            TreeGridChildTable child = new TreeGridChildTable(String.IsNullOrEmpty(ID) ? null : this.ClientID);
            Controls.Add(child);

            int index = 0;
            CreateTableRows(child.Rows, RootNodeItem, databound, ref index);

            if (databound)
            {
                // The stored count is the marker that CreateChildControls checks on the next
                // postback to rebuild rows without the data source.
                ViewState["_!ItemCount"] = _rowsArray == null ? -1 : _rowsArray.Count;
            }
        }

        /// <summary>
        /// Pre-order walk: the parent's row is added before its children's rows, in the same table;
        /// the index runs on through the children, so each row has its own.
        /// </summary>
        private void CreateTableRows(TableRowCollection rows, TreeNodeItem nodeItem, bool databound, ref int index)
        {
            foreach (TreeNodeItem itemNode in nodeItem.NodeItems)
            {
                // The same running index is passed as both row arguments. It counts rows in
                // pre-order, not positions among siblings.
                TreeGridRow row = new TreeGridRow(itemNode.DataItem, index, index);
                rows.Add(row);
                _rowsArray.Add(row);
                row.Depth = itemNode.Depth;
                index++;
                row.ApplyStyle(RowStyle);
                CreateCellsForTableRow(row, itemNode, databound);
                TreeGridEventArgs e = new TreeGridEventArgs(row);
                // RowCreated fires after the row's cells exist but before its child rows are
                // added.
                this.OnRowCreated(e);

                if (itemNode.HasNodeItems)
                {
                    row.HasChildRows = true;
                    CreateTableRows(rows, itemNode, databound, ref index);
                }
            }
        }

        private void CreateCellsForTableRow(TreeGridRow row, TreeNodeItem nodeItem, bool databound)
        {
            // The first cell holds the node text, indented by depth times ItemIndent. For example,
            // depth 2 with the default ItemIndent of 10 gives 20.
            TreeGridCell cell = new TreeGridCell();
            row.Cells.Add(cell);
            cell.Text = nodeItem.Text;
            cell.ItemIndent = row.Depth * ItemIndent;

            // Each column builds the contents of its own cell through BuildIn, after the column's
            // ItemStyle is applied.
            foreach (TreeGridColumn column in Columns)
            {
                TreeGridCell cell2 = new TreeGridCell();
                row.Controls.Add(cell2);
                cell2.ApplyStyle(column.ItemStyle);
                column.BuildIn(cell2, databound, row);
            }

            if (databound)
            {
                // Only during a data-bound build are the binding expressions in the new cells
                // evaluated and RowDataBound raised. A rebuild from view state skips both.
                row.DataBind();
                OnRowDataBound(row);
            }
        }

        protected override Style CreateControlStyle()
        {
            // Grid lines on every side with zero cell spacing are the defaults, matching the
            // GridLines property and PrepareControlHierarchy.
            TableStyle style = new TableStyle();
            style.GridLines = GridLines.Both;
            style.CellSpacing = 0; 
            return style;
        }

        protected override bool OnBubbleEvent(object source, EventArgs args)
        {
            //Obtains a reference to the method that handles the event.
            TreeGridCommandEventArgs e = args as TreeGridCommandEventArgs;

            // Only command arguments from rows raise RowCommand. Every bubbled event is still
            // passed to the base class.
            if (e != null)
            {
                //Handles the bubbled event.
                OnRowCommand(e);
            }

            return base.OnBubbleEvent(source, args);
        }
        #endregion

        #region IStateManager 接口 —— 用于保持Web控件中的属性

        protected override void TrackViewState()
        {
            base.TrackViewState();    // 跟踪页面状态

            // Only sub-objects that already exist are reached here. Ones created later start
            // tracking in their own getters. The node items are always tracked, which creates the
            // root if needed.
            if (columns != null)
                ((IStateManager)columns).TrackViewState();

            if (_rowStyle != null)
                ((IStateManager)_rowStyle).TrackViewState();
            ((IStateManager)NodeItems).TrackViewState();
        }

        /// <summary>
        /// 保存页面状态
        /// </summary>
        /// <returns></returns>
        protected override object SaveViewState()
        {
            // Four slots: base state, columns, row style and node items. LoadViewState reads them
            // by the same positions.
            object[] objState = new object[4];

            objState[0] = base.SaveViewState();
            bool flag = objState[0] != null;

            if (columns != null)
            {
                objState[1] = ((IStateManager)columns).SaveViewState();
                flag |= objState[1] != null;
            }

            if (_rowStyle != null)
            {
                objState[2] = ((IStateManager)RowStyle).SaveViewState();
                flag |= objState[2] != null;
            }

            objState[3] = ((IStateManager)NodeItems).SaveViewState();
            // Returns null when every slot is empty, so no state is stored for an unchanged grid.
            if (flag || (objState[3] != null))
            {
                return objState;
            }

            return null;
        }

        /// <summary>
        /// 读取页面保存的信息
        /// </summary>
        /// <param name="savedState"></param>
        protected override void LoadViewState(object savedState)
        {
            if (savedState != null)
            {
                object[] objState = (object[])savedState;

                if (objState[0] != null)
                {
                    base.LoadViewState(objState[0]);
                }

                // Uses the Columns and RowStyle getters rather than the fields, so those objects
                // are created before their state is loaded.
                if (objState[1] != null)
                {
                    ((IStateManager)Columns).LoadViewState(objState[1]);
                }

                if (objState[2] != null)
                {
                    ((IStateManager)RowStyle).LoadViewState(objState[2]);
                }

                if (objState[3] != null)
                {
                    ((IStateManager)NodeItems).LoadViewState(objState[3]);
                }
            }
        }
        #endregion

        #region 事件
        /// <summary>
        /// Each event stores its handlers in the control's Events list, under a private static
        /// object used as its key.
        /// </summary>
        private static readonly object RowDataBoundEventObject = new object();
        public event TreeGridEventHandler RowDataBound
        {
            add { Events.AddHandler(RowDataBoundEventObject, value); }
            remove { Events.RemoveHandler(RowDataBoundEventObject, value); }
        }

        /// <summary>
        /// A new args object is made for each call, and only when a handler is attached.
        /// </summary>
        protected virtual void OnRowDataBound(TreeGridRow row)
        {
            TreeGridEventHandler handler = (TreeGridEventHandler)Events[RowDataBoundEventObject];
            if (handler != null)
            {
                TreeGridEventArgs e = new TreeGridEventArgs(row);
                handler(this, e);
            }
        }

        private static readonly object RowCommandEventObject = new object();
        public event TreeGridCommandEventHandler RowCommand
        {
            add { Events.AddHandler(RowCommandEventObject, value); }
            remove { Events.RemoveHandler(RowCommandEventObject, value); }
        }

        protected virtual void OnRowCommand(TreeGridCommandEventArgs e)
        {
            TreeGridCommandEventHandler handler = (TreeGridCommandEventHandler)Events[RowCommandEventObject];
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private static readonly object RowCreatedEventObject = new object();
        public event TreeGridEventHandler RowCreated
        {
            add { Events.AddHandler(RowCreatedEventObject, value); }
            remove { Events.RemoveHandler(RowCreatedEventObject, value); }
        }

        protected virtual void OnRowCreated(TreeGridEventArgs e)
        {
            TreeGridEventHandler handler = (TreeGridEventHandler)Events[RowCreatedEventObject];
            if (handler != null)
            {
                handler(this, e);
            }
        }
        #endregion

        /// <summary>
        /// Returns a node owned by this grid but not yet in the tree. The caller adds it to a
        /// NodeItems collection.
        /// </summary>
        public TreeNodeItem CreateNode()
        {
            return new TreeNodeItem(this, false);
        }
    }
}
