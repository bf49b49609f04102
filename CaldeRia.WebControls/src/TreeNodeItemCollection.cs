/*
 * Keeps the children of one TreeNodeItem in insertion order. Each added node's parent is set to
 * that owner, and this link is what gives nodes their depth. The view state is an array of the
 * children's own states. Loading clears the list and builds fresh nodes from that array, so the
 * subtree is replaced rather than merged.
 */
using System.Collections;
using System.Web.UI;

namespace CaldeRia.WebControls
{
    /// <summary>
    /// The child nodes of a TreeNodeItem. Its view state holds every node, so a postback rebuilds
    /// the whole tree without data.
    /// </summary>
    public class TreeNodeItemCollection : IStateManager, IEnumerable
    {
        private readonly TreeNodeItem _owner;
        private readonly ArrayList _items = new ArrayList();
        private bool _isTrackingViewState;

        public TreeNodeItemCollection(TreeNodeItem owner)
        {
            _owner = owner;
        }

        public int Count
        {
            get { return _items.Count; }
        }

        public TreeNodeItem this[int index]
        {
            get { return (TreeNodeItem)_items[index]; }
        }

        public void Add(TreeNodeItem item)
        {
            // The parent is set first, so Depth is correct as soon as the node is in the list.
            item.SetParent(_owner);
            _items.Add(item);
            if (_isTrackingViewState)
            {
                ((IStateManager)item).TrackViewState();
            }
        }

        public void Clear()
        {
            // Removed nodes keep their parent link.
            _items.Clear();
        }

        public IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        bool IStateManager.IsTrackingViewState
        {
            get { return _isTrackingViewState; }
        }

        void IStateManager.TrackViewState()
        {
            _isTrackingViewState = true;
            foreach (IStateManager item in _items)
            {
                item.TrackViewState();
            }
        }

        object IStateManager.SaveViewState()
        {
            if (_items.Count == 0)
            {
                // An empty collection saves null, which TreeNodeItem.LoadViewState reads as no
                // children.
                return null;
            }
            object[] state = new object[_items.Count];
            for (int i = 0; i < state.Length; i++)
            {
                state[i] = ((IStateManager)_items[i]).SaveViewState();
            }
            return state;
        }

        void IStateManager.LoadViewState(object state)
        {
            Clear();
            foreach (object itemState in (object[])state)
            {
                TreeNodeItem item = new TreeNodeItem(null, false);
                // The node is added before it loads, so its parent is set and it tracks if this
                // collection does. Its own children then load beneath it.
                Add(item);
                ((IStateManager)item).LoadViewState(itemState);
            }
        }
    }
}
