using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace CaldeRia.WebControls
{
    /// <summary>
    /// A row of a TreeGrid and the data-item container of its column templates. Commands raised
    /// by its controls bubble on as TreeGridCommandEventArgs, which the grid raises as RowCommand.
    /// </summary>
    public class TreeGridRow : TableRow, IDataItemContainer, INamingContainer
    {
        private object _dataItem;
        private int _rowIndex;
        private int _dataItemIndex;
        private int _depth;
        private bool _hasChildRows;

        public TreeGridRow(object dataItem, int rowIndex, int dataItemIndex)
        {
            _dataItem = dataItem;
            _rowIndex = rowIndex;
            _dataItemIndex = dataItemIndex;
        }

        public object DataItem
        {
            get { return _dataItem; }
        }

        public int DataItemIndex
        {
            get { return _dataItemIndex; }
        }

        public int RowIndex
        {
            get { return _rowIndex; }
        }

        int IDataItemContainer.DisplayIndex
        {
            get { return _rowIndex; }
        }

        public int Depth
        {
            get { return _depth; }
            set { _depth = value; }
        }

        public bool HasChildRows
        {
            get { return _hasChildRows; }
            set { _hasChildRows = value; }
        }

        protected override bool OnBubbleEvent(object source, EventArgs args)
        {
            CommandEventArgs e = args as CommandEventArgs;
            if (e == null)
            {
                return false;
            }
            RaiseBubbleEvent(this, new TreeGridCommandEventArgs(this, source, e));
            return true;
        }

        /// <summary>
        /// The depth lets TreeGrid.js find a row's descendants: the following rows that are deeper.
        /// </summary>
        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
            writer.AddAttribute("data-depth", _depth.ToString());
        }
    }
}
