/*
 * Carries a command raised inside a grid row up to the grid's RowCommand event. The command name
 * and argument come from the wrapped CommandEventArgs. The source control and, when given, the row
 * are stored beside them. Row is visible only inside the library.
 */
using System.Security.Permissions;
using System.Web;
using System.Web.UI.WebControls;

namespace CaldeRia.WebControls
{
    [AspNetHostingPermission(SecurityAction.LinkDemand, Level = AspNetHostingPermissionLevel.Minimal)]
    [AspNetHostingPermission(SecurityAction.InheritanceDemand, Level = AspNetHostingPermissionLevel.Minimal)]
    public class TreeGridCommandEventArgs : CommandEventArgs
    {
        private object _commandSource;
        private TreeGridRow _row;

        /// <summary>
        /// This constructor leaves Row null.
        /// </summary>
        public TreeGridCommandEventArgs(object commandSource, CommandEventArgs originalArgs)
            :base(originalArgs)
        {
            this._commandSource = commandSource;
        }

        public TreeGridCommandEventArgs(TreeGridRow row, object commandSource, CommandEventArgs originalArgs)
            : base(originalArgs)
        {
            this._row = row;
            this._commandSource = commandSource;
        }

        public object CommandSource
        {
            get { return _commandSource; }
        }

        internal TreeGridRow Row
        {
            get { return _row; }
        }

    }
}
