/*
 * Rows of T_PortletNavigation, keyed by a string, linking a navigation name to a page ID.
 */
using Activa.CoolStorage;

namespace CaldeRia.Core.ObjectEntity
{
    [MapTo("T_PortletNavigation")]
    public abstract class PortletNavigationObject : CSObject<PortletNavigationObject, string>
    {
        public abstract string NavigationName
        {
            get;
            set;
        }
        public abstract System.Guid PageID
        {
            get;
            set;
        }
    }
}
