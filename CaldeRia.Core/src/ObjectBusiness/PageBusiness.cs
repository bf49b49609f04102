using System;
using CaldeRia.Core.ObjectEntity;
using Activa.CoolStorage;

namespace CaldeRia.Core.ObjectBusiness
{
    /// <summary>
    /// Do the calc fo page
    /// </summary>
    public sealed class PageBusiness
    {
        /// <summary>
        /// Only static members are used, so no instances are made.
        /// </summary>
        private PageBusiness()
        {
        }

        /// <summary>
        /// Inserts this instance.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="title">The title.</param>
        /// <param name="description">The description.</param>
        /// <param name="layoutID">The layout ID.</param>
        /// <returns></returns>
        public static Guid InsertPage(string name, string title, string description, Guid layoutID)
        {
            // The id is generated here rather than by storage, because the resource row below
            // needs it as text.
            PageObject page = CSObject<PageObject>.New();
            page.PageID = Guid.NewGuid();
            page.PageName = name;
            page.Title = title;
            page.Description = description;
            page.LayoutID = layoutID;

            // The page is saved before its resource row is added. If that insert fails, the page
            // row remains without one.
            page.Save();

            //insert the resource
            ResourceBusiness.InsertResource(page.PageID.ToString(), Guid.Empty, page.Title, string.Empty, "page");

            return page.PageID;
        }

        /// <summary>
        /// Returns the id it was given. Only the four listed fields change; PageSetting and
        /// Template are left as stored.
        /// </summary>
        public static Guid UpdatePage(Guid pageID, string name, string title, string description, Guid layoutID)
        {
            PageObject page = PageObject.Read(pageID);

            page.PageName = name;
            page.Title = title;
            page.Description = description;
            page.LayoutID = layoutID;

            page.Save();

            return page.PageID;
        }
    }
}
