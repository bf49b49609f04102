/*
 * Maps a page row in T_Pages, keyed by a Guid, with its layout and its placed portlets loaded only
 * when first read.
 */
using Activa.CoolStorage;
using System;

namespace CaldeRia.Core.ObjectEntity
{
    [MapTo("T_Pages")]
    public abstract class PageObject : CSObject<PageObject, Guid>
    {
        /// <summary>
        /// Holds the PagePortletObject rows whose PageID equals this page's PageID.
        /// </summary>
        [OneToMany(LocalKey = "PageID", ForeignKey = "PageID")]
        [Lazy]
        public abstract CSList<PagePortletObject> PagePortlets
        {
            get;
        }

        /// <summary>
        /// Resolved through LayoutID; PageBusiness sets only the LayoutID value, not this object.
        /// </summary>
        [ManyToOne(LocalKey = "LayoutID", ForeignKey = "LayoutID")]
        [Lazy]
        public abstract LayoutObject LayoutObject
        {
            get;
        }

        public abstract System.Guid PageID
        {
            get;
            set;
        }
        public abstract string PageName
        {
            get;
            set;
        }
        public abstract string Title
        {
            get;
            set;
        }
        public abstract Guid LayoutID
        {
            get;
            set;
        }

        public abstract string Description
        {
            get;
            set;
        }

        public abstract string PageSetting
        {
            get;
            set;
        }

        public abstract string Template
        {
            get;
            set;
        }
    }
}
