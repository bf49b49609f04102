/*
 * Wraps the given ArrayList without copying it, so later changes to that list show here. The
 * indexer casts each entry to TreeGridRow.
 */
using System.Collections;

namespace CaldeRia.WebControls
{
    /// <summary>
    /// Read-only view of a TreeGrid's rows in display order.
    /// </summary>
    public class TreeGridRowCollection : IEnumerable
    {
        private readonly ArrayList _rows;

        public TreeGridRowCollection(ArrayList rows)
        {
            _rows = rows;
        }

        public int Count
        {
            get { return _rows.Count; }
        }

        public TreeGridRow this[int index]
        {
            // ArrayList throws ArgumentOutOfRangeException for an index outside 0 to Count-1.
            get { return (TreeGridRow)_rows[index]; }
        }

        public IEnumerator GetEnumerator()
        {
            return _rows.GetEnumerator();
        }
    }
}
