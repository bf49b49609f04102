using System.Web.UI.WebControls;

namespace CaldeRia.WebControls
{
    /// <summary>
    /// A drop-down editor for a PropertyGrid; subclasses fill Items in Prepare, whose values are
    /// the property's values as strings.
    /// </summary>
    public class DropDownPropertyEditor : DropDownList
    {
        /// <summary>
        /// Called when the grid is data-bound; the items then live in view state.
        /// </summary>
        public virtual void Prepare()
        {
        }
    }
}
