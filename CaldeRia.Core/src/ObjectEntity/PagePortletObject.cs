/*
 * CoolStorage entity for T_PagePortlets, one row per portlet placed on a page, with the pane it
 * goes into, its alignment and its order; PageHierarchyBuilder reads these rows to build a page.
 */
using System;
using Activa.CoolStorage;
using CaldeRia.Core;

namespace CaldeRia.Core.ObjectEntity
{
    [MapTo("T_PagePortlets")]
    public abstract class PagePortletObject:CSObject<PagePortletObject,Guid>
    {
        public abstract Guid PagePortletID
        {
            get;set;
        }

        public abstract Guid PageID
        {
            get;set;
        }

        public abstract Guid PortletID
        {
            get; set;
        }

        public abstract string PortletTemplateName
        {
            get;set;
        }

        /// <summary>
        /// Matched by FindControl against the layout template's controls; a name with no match puts
        /// the portlet straight into the builder's container.
        /// </summary>
        public abstract string PaneName
        {
            get;set;
        }

        public abstract string Align
        {
            get;set;
        }

        public abstract string VAlign
        {
            get;set;
        }

        /// <summary>
        /// Sort key when a page's portlets are built, lowest first.
        /// </summary>
        public abstract int InsertOrder
        {
            get;set;
        }

        /// <summary>
        /// Both links are lazy many-to-one reads by the Guid columns above, loaded on first access.
        /// </summary>
        [ManyToOne(ForeignKey="PortletID",LocalKey="PortletID"),Lazy]
        public abstract PortletObject PortletObject
        {
            get;
        }

        [ManyToOne(ForeignKey="PageID",LocalKey="PageID"),Lazy]
        public abstract PageObject PageObject
        {
            get;
        }
    }
}
