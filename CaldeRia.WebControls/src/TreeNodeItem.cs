/*
 * Holds one tree node: its text, value, data path, a parent link used to compute depth, and a
 * child collection made on demand. View-state tracking flows downward to the children. Saving
 * writes a four-slot array whose last slot holds the children's state. Loading rebuilds the
 * children through the collection, so their parent links are set again, while the data item and
 * the bound flag stay unset.
 */
using System.Web.UI;

namespace CaldeRia.WebControls
{
    /// <summary>
    /// One node of a TreeGrid. Text, value, data path and children survive in view state so the
    /// rows can be rebuilt on postback; the data item does not.
    /// </summary>
    public class TreeNodeItem : IStateManager
    {
        private TreeNodeItem _parent;
        private TreeNodeItemCollection _nodeItems;
        private bool _isTrackingViewState;
        private bool _dataBound;
        private bool _populateOnDemand;
        private string _text = string.Empty;
        private string _value = string.Empty;
        private string _dataPath = string.Empty;
        private object _dataItem;

        /// <summary>
        /// Both arguments are ignored. The parent is set only when the node is added to a
        /// TreeNodeItemCollection.
        /// </summary>
        public TreeNodeItem(TreeGrid owner, bool isRoot)
        {
        }

        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public bool PopulateOnDemand
        {
            get { return _populateOnDemand; }
            set { _populateOnDemand = value; }
        }

        public bool DataBound
        {
            get { return _dataBound; }
        }

        public string DataPath
        {
            get { return _dataPath; }
        }

        public object DataItem
        {
            get { return _dataItem; }
        }

        /// <summary>
        /// The root (no parent) is -1, so top-level nodes are 0.
        /// </summary>
        public int Depth
        {
            // Walks up the parent chain on every call, so the cost grows with the depth.
            get { return _parent == null ? -1 : _parent.Depth + 1; }
        }

        public bool HasNodeItems
        {
            // Returns false until NodeItems has been read, and does not create the collection.
            get { return _nodeItems != null && _nodeItems.Count > 0; }
        }

        public TreeNodeItemCollection NodeItems
        {
            get
            {
                if (_nodeItems == null)
                {
                    _nodeItems = new TreeNodeItemCollection(this);
                    // Keeps the new collection's tracking flag in step with this node's, so nodes
                    // added to it later are tracked too.
                    if (_isTrackingViewState)
                    {
                        ((IStateManager)_nodeItems).TrackViewState();
                    }
                }
                return _nodeItems;
            }
        }

        internal void SetParent(TreeNodeItem parent)
        {
            _parent = parent;
        }

        internal void SetDataPath(string dataPath)
        {
            _dataPath = dataPath;
        }

        internal void SetDataBind(bool dataBound)
        {
            _dataBound = dataBound;
        }

        internal void SetDataItem(object dataItem)
        {
            _dataItem = dataItem;
        }

        bool IStateManager.IsTrackingViewState
        {
            get { return _isTrackingViewState; }
        }

        void IStateManager.TrackViewState()
        {
            _isTrackingViewState = true;
            if (_nodeItems != null)
            {
                ((IStateManager)_nodeItems).TrackViewState();
            }
        }

        object IStateManager.SaveViewState()
        {
            // The slot order is text, value, data path, children, and LoadViewState reads them in
            // the same order. PopulateOnDemand, DataBound and the data item are not saved.
            return new object[] { _text, _value, _dataPath, HasNodeItems ? ((IStateManager)_nodeItems).SaveViewState() : null };
        }

        void IStateManager.LoadViewState(object state)
        {
            object[] s = (object[])state;
            _text = (string)s[0];
            _value = (string)s[1];
            _dataPath = (string)s[2];
            // Null means no children were saved. Reading NodeItems here creates the collection,
            // whose tracking follows this node's flag.
            if (s[3] != null)
            {
                ((IStateManager)NodeItems).LoadViewState(s[3]);
            }
        }
    }
}
