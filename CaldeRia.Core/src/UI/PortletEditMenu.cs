/*
 * Renders an edit menu for one portlet placed on a page and turns clicks into storage changes. The
 * constructor builds items whose values encode a command, such as delete, move:PaneName or
 * order:before. OnMenuItemClick splits that value and dispatches to a handler. The handler reads
 * the portlet row again by the ID held in view state, changes it and saves it. After any handler
 * returns true, the IRefreshable passed in is told to refresh.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using System.Web.UI;
using CaldeRia.Core.ObjectEntity;
using CaldeRia.Core.Providers;
using Activa.CoolStorage;

namespace CaldeRia.Core.UI
{
    public class PortletEditMenu : Menu
    {
        public PortletEditMenu(PagePortletObject pageportletObject, IList<string> paneList, IRefreshable refresh)
        {
            // Held in view state so the ID is still present when a postback raises the click.
            this.PagePortletID = pageportletObject.PagePortletID;
            this.refresh = refresh;
            CreateMenuItems(pageportletObject, paneList);
        }

        private void CreateMenuItems(PagePortletObject pageportletObject, IList<string> paneList)
        {
            //add Root root
            MenuItem rootMenu = new MenuItem("Root", "", "", "####");
            Items.Add(rootMenu);

            //add delete item
            MenuItem deleteItem = new MenuItem("Delete", "delete");
            rootMenu.ChildItems.Add(deleteItem);

            //add move portlet
            MenuItem moveItem = new MenuItem("Move", "", "", "####");
            rootMenu.ChildItems.Add(moveItem);

            string currentPane = pageportletObject.PaneName;
            // The current pane is skipped, compared without regard to case, so the Move submenu
            // lists only other panes.
            foreach (string paneName in paneList)
            {
                if (string.Equals(paneName, currentPane, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                string moveText = string.Format("Move to {0}", paneName);
                MenuItem moveToItem = new MenuItem(moveText, "move:" + paneName);
                moveItem.ChildItems.Add(moveToItem);
            }

            //add settting item 
            MenuItem settingItem = new MenuItem("Setting", "", "", "~/CaldeRia_Core_Admin_PortletSetting.portlet.aspx?pageportletid=" + pageportletObject.PagePortletID);
            rootMenu.ChildItems.Add(settingItem);

            CSList<PagePortletObject> portlets = CSObject<PagePortletObject>.List("PageID=@PageID and PaneName=@PaneName", "@PageID", pageportletObject.PageID
                , "@PaneName", pageportletObject.PaneName).OrderedBy("InsertOrder");
            // The portlet's position among its siblings in the same pane, sorted by InsertOrder,
            // picks the order items. With three siblings, index 0 offers only Move after, index 2
            // only Move before, and index 1 both. A lone portlet gets neither.
            int index = portlets.FindIndex(p => p.PagePortletID.Equals(pageportletObject.PagePortletID));
            if (index > 0)
            {
                //add order before
                MenuItem orderBeforeItem = new MenuItem("Move before", "order:before");
                rootMenu.ChildItems.Add(orderBeforeItem);
            }

            if (index < (portlets.Count - 1))
            {
                //add order after
                MenuItem orderAfterItem = new MenuItem("Move after", "order:after");
                rootMenu.ChildItems.Add(orderAfterItem);
            }
        }

        public Guid PagePortletID
        {
            get
            {
                object obj = ViewState["PagePortletID"];
                if (obj == null)
                    return Guid.Empty;
                else
                    return (Guid)obj;
            }
            set
            {
                ViewState["PagePortletID"] = value;
            }
        }

        protected override void OnMenuItemClick(MenuEventArgs e)
        {
            base.OnMenuItemClick(e);
            string value = e.Item.Value;
            if (string.IsNullOrEmpty(value))
                return;

            //check if value contains :
            string[] valueArgs = value.Split(':');
            // For "move:Right", command is "move" and arg is "Right". Without a colon, the whole
            // value is the command and arg stays empty.
            string command = "";
            string arg = "";
            if (valueArgs.Length > 1)
            {
                command = valueArgs[0];
                arg = valueArgs[1];
            }
            else
            {
                command = value;
            }

            bool pass = false;
            // Lowercased so the case of the item value does not matter; arg is left as it is.
            command = command.ToLower();
            switch (command)
            {
                //handle delete
                case "delete":
                    pass = DeletePortlet();
                    break;
                //handle move
                case "move":
                    pass = MovePortlet(arg);
                    break;
                //handle order
                case "order":
                    pass = OrderPortlet(arg);
                    break;
                default:
                    break;
            }
            //refresh the page
            if (pass && refresh != null)
            {
                // Refresh runs only for a handled command and only when a refresher was given.
                refresh.Refresh();
            }
        }

        /// <summary>
        /// Takes the portlet out of its pane's sorted list, puts it back one place earlier or
        /// later, then renumbers and saves every sibling. For [A, B, C] with C moved before:
        /// removing gives [A, B], and inserting at 1 gives [A, C, B]. With A moved after: [B, C],
        /// then inserting at 1 gives [B, A, C].
        /// </summary>
        private bool OrderPortlet(string arg)
        {
            //here we shoud reorder the portlet
            PagePortletObject pageportlet = CSObject<PagePortletObject, Guid>.Read(PagePortletID);

            //read all the portlets
            CSList<PagePortletObject> portlets = CSObject<PagePortletObject>.List("PageID=@PageID and PaneName=@PaneName", "@PageID", pageportlet.PageID
                , "@PaneName", pageportlet.PaneName).OrderedBy("InsertOrder");

            int index = -1;
            //match this portlet
            for (int i = 0; i < portlets.Count; i++)
            {
                Guid portletID = portlets[i].PagePortletID;
                if (portletID.Equals(PagePortletID))
                {
                    index = i;
                    break;
                }
            }
            //remove this index
            portlets.RemoveAt(index);

            if (arg.Equals("after"))
            {
                // Min and Max clamp to the list ends, so moving the last portlet after, or the
                // first before, leaves it in place.
                portlets.Insert(Math.Min(index + 1, portlets.Count), pageportlet);
            }
            else
            {
                portlets.Insert(Math.Max(index - 1, 0), pageportlet);
            }

            //reaarrage the insert orders
            for (int i = 0; i < portlets.Count; i++)
            {
                // Numbering from zero also closes any gaps or duplicates in the old InsertOrder
                // values.
                portlets[i].InsertOrder = i;
                portlets[i].Save();
            }
            return true;
        }

        private bool MovePortlet(string paneName)
        {
            //here we should read the pageportlet from database, change the pane property
            PagePortletObject portlet = CSObject<PagePortletObject, Guid>.Read(PagePortletID);
            // The pane name comes straight from the clicked item's value; InsertOrder keeps its
            // old value.
            portlet.PaneName = paneName;
            portlet.Save();

            return true;
        }

        private bool DeletePortlet()
        {
            PagePortletObject portlet = CSObject<PagePortletObject, Guid>.Read(PagePortletID);
            // The row is deleted at once; the remaining siblings keep their InsertOrder values.
            portlet.Delete();

            return true;
        }


        /// <summary>
        /// Not kept in view state; it holds whatever the constructor received.
        /// </summary>
        private IRefreshable refresh;
    }
}
