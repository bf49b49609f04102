/*
 * Exposes an IHierarchyDataSelector as an ASP.NET hierarchical data source. Each
 * GetHierarchicalView call makes a View that remembers its path. Each Select on that view asks the
 * selector anew and wraps the returned nodes in Enumerable, which TreeGridDataObject also uses for
 * its children. Nothing is cached here, so no change has to be reported.
 */
using System;
using System.Collections;
using System.Web.UI;

namespace CaldeRia.WebControls
{
    /// <summary>
    /// A hierarchical data source whose view for a path lists selector.SelectData(path); hand it
    /// to TreeGrid.DataSource.
    /// </summary>
    public class TreeGridDataSource : IHierarchicalDataSource
    {
        private readonly IHierarchyDataSelector _selector;

        public TreeGridDataSource(IHierarchyDataSelector selector)
        {
            _selector = selector;
        }

        /// <summary>
        /// Never raised: the selector is asked afresh on every select.
        /// </summary>
        public event EventHandler DataSourceChanged
        {
            add { }
            remove { }
        }

        public HierarchicalDataSourceView GetHierarchicalView(string viewPath)
        {
            // Makes a new view on every call and keeps none, so two calls with the same path give
            // separate objects.
            return new View(_selector, viewPath);
        }

        private class View : HierarchicalDataSourceView
        {
            private readonly IHierarchyDataSelector _selector;
            private readonly string _path;

            public View(IHierarchyDataSelector selector, string path)
            {
                _selector = selector;
                _path = path;
            }

            public override IHierarchicalEnumerable Select()
            {
                // The selector is called on every Select, so data changed since the last call is
                // seen.
                return new Enumerable(_selector.SelectData(_path));
            }
        }

        internal class Enumerable : IHierarchicalEnumerable
        {
            private readonly ITreeGridDataObject[] _items;

            public Enumerable(ITreeGridDataObject[] items)
            {
                // A null array from the selector becomes an empty array, so enumerating yields
                // nothing instead of failing.
                _items = items ?? new ITreeGridDataObject[0];
            }

            public IEnumerator GetEnumerator()
            {
                return _items.GetEnumerator();
            }

            public IHierarchyData GetHierarchyData(object enumeratedItem)
            {
                // Items are returned as they are. The cast throws InvalidCastException for an item
                // that is not IHierarchyData.
                return (IHierarchyData)enumeratedItem;
            }
        }
    }
}
