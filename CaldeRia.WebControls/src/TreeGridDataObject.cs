/*
 * Adapts one data item to IHierarchyData for a TreeGrid. The selector is the only link between
 * nodes: it turns this node's path into its child nodes and turns the parent path back into a
 * node. Children are fetched on the first use of HasChildren or GetChildren and then kept for the
 * life of the object.
 */
using System.Web.UI;

namespace CaldeRia.WebControls
{
    /// <summary>
    /// Wraps a data item as a node whose path is parentPath + "/" + id; children and parent are
    /// looked up through the selector by path.
    /// </summary>
    public class TreeGridDataObject : ITreeGridDataObject
    {
        private readonly object _item;
        private readonly string _path;
        private readonly string _parentPath;
        private readonly IHierarchyDataSelector _selector;
        private ITreeGridDataObject[] _children;

        public TreeGridDataObject(object item, object id, string parentPath, IHierarchyDataSelector selector)
        {
            _item = item;
            _parentPath = parentPath;
            // With a parentPath of "/3" and an id of 7 the path is "/3/7". A null parentPath
            // concatenates as empty, which gives "/7".
            _path = parentPath + "/" + id;
            _selector = selector;
        }

        private ITreeGridDataObject[] Children
        {
            get
            {
                // After the first fetch the selector is not asked again, so later changes to the
                // data are not seen by this node.
                if (_children == null)
                {
                    _children = _selector.SelectData(_path);
                }
                return _children;
            }
        }

        public bool HasChildren
        {
            get { return Children.Length > 0; }
        }

        public object Item
        {
            get { return _item; }
        }

        public string Path
        {
            get { return _path; }
        }

        public string Type
        {
            // Gives the short type name without its namespace, or an empty string for a null item.
            get { return _item == null ? string.Empty : _item.GetType().Name; }
        }

        public IHierarchicalEnumerable GetChildren()
        {
            // Enumerable turns a null array into an empty one.
            return new TreeGridDataSource.Enumerable(Children);
        }

        public IHierarchyData GetParent()
        {
            return _selector.GetData(_parentPath);
        }
    }
}
