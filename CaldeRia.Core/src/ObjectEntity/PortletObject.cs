using System;
using Activa.CoolStorage;

namespace CaldeRia.Core.ObjectEntity
{
    /// <summary>
    /// An installed portlet of a module; PortletPath is relative to a skin folder.
    /// </summary>
    [MapTo("T_Portlets")]
    public abstract class PortletObject : CSObject<PortletObject, Guid>
    {
        public abstract Guid PortletID
        {
            get; set;
        }

        public abstract Guid ModuleID
        {
            get; set;
        }

        public abstract string PortletName
        {
            get; set;
        }

        public abstract string PortletDescription
        {
            get; set;
        }

        public abstract string PortletPath
        {
            get; set;
        }

        public abstract short TimesLimited
        {
            get; set;
        }
    }
}
