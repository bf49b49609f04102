/*
 * Relays view-state calls to its columns. Tracking reaches the columns already present and any
 * added later, and the saved state is an array that lines up with the column list.
 */
using System.Collections;
using System.Web.UI;

namespace CaldeRia.WebControls
{
    /// <summary>
    /// The columns of a TreeGrid, filled by the page parser from &lt;Columns&gt;; its view state
    /// holds each column's item style by position.
    /// </summary>
    public class TreeGridColumnCollection : CollectionBase, IStateManager
    {
        private bool _isTrackingViewState;

        public TreeGridColumn this[int index]
        {
            get { return (TreeGridColumn)List[index]; }
        }

        public void Add(TreeGridColumn column)
        {
            List.Add(column);
        }

        /// <summary>
        /// A column added after tracking began starts tracking at once, so its style edits are
        /// saved.
        /// </summary>
        protected override void OnInsertComplete(int index, object value)
        {
            if (_isTrackingViewState)
            {
                ((IStateManager)value).TrackViewState();
            }
        }

        bool IStateManager.IsTrackingViewState
        {
            get { return _isTrackingViewState; }
        }

        void IStateManager.TrackViewState()
        {
            _isTrackingViewState = true;
            foreach (IStateManager column in List)
            {
                column.TrackViewState();
            }
        }

        object IStateManager.SaveViewState()
        {
            object[] state = new object[Count];
            bool any = false;
            for (int i = 0; i < state.Length; i++)
            {
                state[i] = ((IStateManager)List[i]).SaveViewState();
                any |= state[i] != null;
            }
            // Returns null when no column saved anything, such as three columns with untouched
            // styles, so nothing is stored.
            return any ? state : null;
        }

        void IStateManager.LoadViewState(object state)
        {
            object[] states = (object[])state;
            // Loading stops at the shorter of the saved array and the current column list, so
            // surplus entries or surplus columns are skipped.
            for (int i = 0; i < states.Length && i < Count; i++)
            {
                ((IStateManager)List[i]).LoadViewState(states[i]);
            }
        }
    }
}
