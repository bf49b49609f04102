using System.Web.UI;

namespace CaldeRia.WebControls
{
    /// <summary>
    /// Parses a ComboItem tag: whitespace between tags is dropped and literal text is decoded.
    /// </summary>
    public class ComboItemControlBuilder : ControlBuilder
    {
        public override bool AllowWhitespaceLiterals()
        {
            return false;
        }

        public override bool HtmlDecodeLiterals()
        {
            return true;
        }
    }
}
