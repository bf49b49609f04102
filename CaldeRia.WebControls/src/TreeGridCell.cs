/*
 * A table cell that adds left padding and, when it is the first cell of a TreeGridRow with child
 * rows inside a TreeGrid, writes a clickable toggle image before its content. The image starts
 * with CollapseImageUrl and carries ExpandImageUrl in data-other. The client-side
 * CaldeRia.TreeGrid.toggle script uses both.
 */
using System.Web.UI;
using System.Web.UI.WebControls;

namespace CaldeRia.WebControls
{
    /// <summary>
    /// A cell of a TreeGridRow. The first cell of a row with child rows starts with the
    /// expand/collapse image that TreeGrid.js toggles.
    /// </summary>
    public class TreeGridCell : TableCell
    {
        private int _itemIndent;

        /// <summary>
        /// Left padding in pixels.
        /// </summary>
        public int ItemIndent
        {
            get { return _itemIndent; }
            set { _itemIndent = value; }
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
            // An indent of zero or less writes no padding style.
            if (_itemIndent > 0)
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.PaddingLeft, _itemIndent + "px");
            }
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            TreeGridRow row = Parent as TreeGridRow;
            // The grid is looked for two levels above the row: first the table holding the row,
            // then the TreeGrid. Any other nesting renders no image.
            TreeGrid grid = row == null ? null : row.Parent.Parent as TreeGrid;
            // Only the first cell gets the image, so a row with several cells shows one toggle.
            if (grid != null && row.HasChildRows && row.Cells[0] == this)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Src, grid.ResolveClientUrl(grid.CollapseImageUrl));
                writer.AddAttribute("data-other", grid.ResolveClientUrl(grid.ExpandImageUrl));
                writer.AddAttribute(HtmlTextWriterAttribute.Alt, "");
                writer.AddAttribute(HtmlTextWriterAttribute.Onclick, "CaldeRia.TreeGrid.toggle(this)");
                writer.AddStyleAttribute(HtmlTextWriterStyle.Cursor, "pointer");
                writer.RenderBeginTag(HtmlTextWriterTag.Img);
                writer.RenderEndTag();
            }
            base.RenderContents(writer);
        }
    }
}
