/*
 * Creates and edits page records through CoolStorage, and creating a page also writes a resource
 * row that describes it.
 */
using System;
using Activa.CoolStorage;
using CaldeRia.Core.ObjectEntity;

namespace CaldeRia.Business.ObjectBusiness
{
    public sealed class PageBusiness
    {
        private PageBusiness() { }

        public static Guid InsertPage(string name, string title, string description, Guid layoutID)
        {
            PageObject pageObj = CSObject<PageObject>.New();

            pageObj.PageID = Guid.NewGuid();
            pageObj.PageName = name;
            pageObj.Title = title;
            pageObj.Description = description;
            pageObj.LayoutID = layoutID;

            pageObj.Save();

            // Runs after the page is saved; the resource gets the page ID as text, Guid.Empty as
            // its parent, the title as its name and the type "page".
            ResourceBusiness.InsertResource(pageObj.PageID.ToString(), Guid.Empty, pageObj.Title, string.Empty, "page");

            return pageObj.PageID;
        }

        public static Guid UpdatePage(Guid pageID, string name, string title, string description, Guid layoutID)
        {
            // A missing ID throws CoolStorage's not-found exception, and the page's resource row
            // is not updated here.
            PageObject pageObj = CSObject<PageObject, Guid>.Read(pageID);

            pageObj.PageName = name;
            pageObj.Title = title;
            pageObj.Description = description;
            pageObj.LayoutID = layoutID;

            pageObj.Save();

            return pageObj.PageID;
        }
    }
}
