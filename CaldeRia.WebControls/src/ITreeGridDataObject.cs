using System.Web.UI;

namespace CaldeRia.WebControls
{
    /// <summary>
    /// A node handed out by an IHierarchyDataSelector.
    /// </summary>
    public interface ITreeGridDataObject : IHierarchyData
    {
    }
}
