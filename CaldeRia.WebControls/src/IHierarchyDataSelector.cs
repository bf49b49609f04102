namespace CaldeRia.WebControls
{
    /// <summary>
    /// Supplies a TreeGridDataSource: the children of the node at a path, and the node at a path.
    /// </summary>
    public interface IHierarchyDataSelector
    {
        ITreeGridDataObject[] SelectData(string path);

        ITreeGridDataObject GetData(string path);
    }
}
