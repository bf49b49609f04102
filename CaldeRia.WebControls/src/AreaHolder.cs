using System.Web.UI.WebControls;

namespace CaldeRia.WebControls
{
    /// <summary>
    /// The panel that holds a page preview; it shows a thin border unless BorderStyle is changed.
    /// </summary>
    public class AreaHolder : Panel
    {
        public AreaHolder()
        {
            BorderStyle = BorderStyle.Solid;
            BorderWidth = Unit.Pixel(1);
        }
    }
}
