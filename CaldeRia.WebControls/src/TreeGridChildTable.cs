using System.Web.UI;
using System.Web.UI.WebControls;

namespace CaldeRia.WebControls
{
    /// <summary>
    /// The table a TreeGrid renders; it carries the grid's client id without taking part in
    /// naming.
    /// </summary>
    public class TreeGridChildTable : Table
    {
        private readonly string _id;

        public TreeGridChildTable(string id)
        {
            _id = id;
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
            if (_id != null)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Id, _id);
            }
        }
    }
}
