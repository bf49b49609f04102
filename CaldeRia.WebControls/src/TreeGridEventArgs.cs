/*
 * Declares the TreeGrid event handler delegates and the event arguments that carry the TreeGridRow
 * an event concerns.
 */
using System;

namespace CaldeRia.WebControls
{
    public delegate void TreeGridEventHandler(object sender, TreeGridEventArgs e);

    public delegate void TreeGridCommandEventHandler(object sender, TreeGridCommandEventArgs e);

    public class TreeGridEventArgs : EventArgs
    {
        private readonly TreeGridRow _row;

        public TreeGridEventArgs(TreeGridRow row)
        {
            _row = row;
        }

        public TreeGridRow Row
        {
            get { return _row; }
        }
    }
}
