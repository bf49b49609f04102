/*
 * A column definition that is not a control, so it keeps its own view-state tracking. ItemTemplate
 * comes only from markup, while ItemStyle is the one piece of state it saves and restores.
 * TreeGridColumnCollection calls TrackViewState, SaveViewState and LoadViewState on each column.
 */
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace CaldeRia.WebControls
{
    /// <summary>
    /// A column of a TreeGrid, declared in markup inside &lt;Columns&gt;; its ItemTemplate is
    /// instantiated in each row's cell for the column.
    /// </summary>
    [ParseChildren(true)]
    public class TreeGridColumn : IStateManager
    {
        private ITemplate _itemTemplate;
        private TableItemStyle _itemStyle;
        /// <summary>
        /// Set once TrackViewState runs. From then on, style changes are recorded for saving.
        /// </summary>
        private bool _isTrackingViewState;

        [Browsable(false)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TemplateContainer(typeof(TreeGridRow))]
        public virtual ITemplate ItemTemplate
        {
            get { return _itemTemplate; }
            set { _itemTemplate = value; }
        }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TableItemStyle ItemStyle
        {
            get
            {
                if (_itemStyle == null)
                {
                    _itemStyle = new TableItemStyle();
                    // A style created after tracking began must start tracking as well, or its
                    // changes would not be saved.
                    if (_isTrackingViewState)
                    {
                        ((IStateManager)_itemStyle).TrackViewState();
                    }
                }
                return _itemStyle;
            }
        }

        /// <summary>
        /// Instantiates the template in the row's cell; the grid data-binds the row afterwards.
        /// </summary>
        public virtual void BuildIn(TableCell cell, bool databound, TreeGridRow row)
        {
            // With no template the cell stays empty.
            if (_itemTemplate != null)
            {
                _itemTemplate.InstantiateIn(cell);
            }
        }

        bool IStateManager.IsTrackingViewState
        {
            get { return _isTrackingViewState; }
        }

        void IStateManager.TrackViewState()
        {
            _isTrackingViewState = true;
            if (_itemStyle != null)
            {
                ((IStateManager)_itemStyle).TrackViewState();
            }
        }

        object IStateManager.SaveViewState()
        {
            // Returns null when no style was ever created, which lets the collection skip saving
            // altogether.
            return _itemStyle == null ? null : ((IStateManager)_itemStyle).SaveViewState();
        }

        void IStateManager.LoadViewState(object state)
        {
            // Reading ItemStyle creates the style on demand before the saved state is loaded into
            // it.
            if (state != null)
            {
                ((IStateManager)ItemStyle).LoadViewState(state);
            }
        }
    }
}
