/*
 * Runs in process, against the seeded database shared by the "database" collection, the rules
 * behind page permissions, property persistence, pane discovery, portlet ordering, portlet path
 * matching and user registration. RoleID and PageOf look seeded rows up by name, so tests need no
 * generated IDs. Several tests reach private members (TreeGrid.Escape, ConfigPortlets.PortletItem
 * and FindItemInList) by reflection, so renaming those members breaks these tests only at run
 * time. The ordering test saves its rows into a pane with a random name, which keeps them apart
 * from seeded rows and earlier runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Web.UI;
using System.Web.UI.WebControls;
using Activa.CoolStorage;
using CaldeRia.Core.Authentication;
using CaldeRia.Core.Collection;
using CaldeRia.Core.ObjectBusiness;
using CaldeRia.Core.ObjectEntity;
using CaldeRia.Core.Services;
using CaldeRia.Core.UI;
using CaldeRia.WebApplication.Modules.Core.Admin;
using CaldeRia.WebControls;
using Xunit;

namespace CaldeRia.Tests
{
    /// <summary>
    /// The rules that the jobs rest on, called in process against a fresh seeded database.
    /// </summary>
    [Collection("database")]
    public class RuleTests
    {
        /// <summary>
        /// Gives the generated ID of the first role with the given name, for tests that compare or
        /// pass role IDs.
        /// </summary>
        private static Guid RoleID(string name)
        {
            return RoleObject.ReadFirst("RoleName=@RoleName", "@RoleName", name).RoleID;
        }

        /// <summary>
        /// Reads the navigation row by name, then the page it points to through its PageID.
        /// </summary>
        private static PageObject PageOf(string navigationName)
        {
            return PageObject.Read(PortletNavigationObject.Read(navigationName).PageID);
        }

        /// <summary>
        /// The converter attribute marks Inner as expandable; the persist test expects its Size to
        /// be saved under the nested key Child\Size.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public class Inner
        {
            public int Size { get; set; }
        }

        public class Outer
        {
            /// <summary>
            /// Child has no setter, so loading can only set Size on this instance; the test reads 3
            /// back through it.
            /// </summary>
            private readonly Inner child = new Inner();

            public string Name { get; set; }

            public Inner Child
            {
                get { return child; }
            }
        }

        [Fact]
        public void PersistServiceSavesAndLoadsNestedPropertiesAndEscapesNames()
        {
            Outer outer = new Outer { Name = "site" };
            outer.Child.Size = 3;
            Dictionary<string, string> saved = ObjectPersistService.SaveObject(outer);
            Assert.Equal("site", saved["Name"]);
            // A nested property's key joins the property names with a backslash.
            Assert.Equal("3", saved["Child\\Size"]);

            Outer loaded = (Outer)ObjectPersistService.LoadObject(saved, new Outer());
            Assert.Equal("site", loaded.Name);
            Assert.Equal(3, loaded.Child.Size);

            // The column name holds both a backslash and a pipe, to show how row keys are escaped:
            // backslash becomes "*|*" and pipe becomes "||", so "a\b|c" is saved as "a*|*b||c".
            DataTable table = new DataTable();
            table.Columns.Add("a\\b|c", typeof(string));
            table.Rows.Add("x");
            saved = ObjectPersistService.SaveObject(table.DefaultView[0]);
            Assert.Equal("x", saved["a*|*b||c"]);
            saved["a*|*b||c"] = "y";
            // Loading by the escaped key writes into the row itself, so the escaping is undone on
            // load.
            ObjectPersistService.LoadObject(saved, table.DefaultView[0]);
            Assert.Equal("y", table.Rows[0][0]);
        }

        [Fact]
        public void ValidatePermissionTestsTheActionBitOfTheRolesTogether()
        {
            List<Guid> guest = new List<Guid> { RoleID("Guest") };
            List<Guid> both = new List<Guid> { RoleID("Guest"), RoleID("Administrators") };
            string home = PageObject.ReadFirst("PageName=@PageName", "@PageName", "CaldeRia.Default").PageID.ToString();
            string admin = PageOf("CaldeRia_Core_Admin_PageManager").PageID.ToString();

            // Guest may view the default page but not delete it; with Administrators added, delete
            // passes, so the roles' bits count together.
            Assert.True(CaldeRiaAuthenticationManager.ValidatePermission(home, "page", (int)PageAction.View, guest));
            Assert.False(CaldeRiaAuthenticationManager.ValidatePermission(home, "page", (int)PageAction.Delete, guest));
            Assert.True(CaldeRiaAuthenticationManager.ValidatePermission(home, "page", (int)PageAction.Delete, both));
            Assert.False(CaldeRiaAuthenticationManager.ValidatePermission(admin, "page", (int)PageAction.View, guest));
            // A resource ID with no stored permissions is refused even for Administrators.
            Assert.False(CaldeRiaAuthenticationManager.ValidatePermission(Guid.NewGuid().ToString(), "page", (int)PageAction.View, both));
        }

        [Fact]
        public void RoleResourceCollectionJoinsThePermissionsOfTheGivenRoles()
        {
            Guid viewer = Guid.NewGuid(), deleter = Guid.NewGuid();
            RoleResourceCollection collection = new RoleResourceCollection();
            collection[viewer] = RoleResourceObject.New();
            collection[viewer].Permission = 1;
            collection[deleter] = RoleResourceObject.New();
            collection[deleter].Permission = 2;

            // Each role carries its own permission value; the check passes when any given role
            // holds the asked value.
            Assert.True(collection.GetPermission(1, new[] { viewer }));
            // A role ID absent from the collection adds nothing to the result.
            Assert.False(collection.GetPermission(2, new[] { viewer, Guid.NewGuid() }));
            Assert.True(collection.GetPermission(2, new[] { viewer, deleter }));
        }

        [Fact]
        public void DescriptorServiceDescribesTheActionsOfAResourceType()
        {
            Descriptor descriptor = DescriptorService.GetDescriptor("page");
            Assert.Equal("page", descriptor.Name);
            // The page type's actions come in position order 0, 1, 2: View, Delete, EditLayout.
            Assert.Equal(new[] { 0, 1, 2 }, descriptor.List.Select(a => a.Position));
            Assert.Equal(new[] { "View", "Delete", "EditLayout" }, descriptor.List.Select(a => a.Description));
        }

        [Fact]
        public void LoadSettingsReadsOnlyADictionary()
        {
            PageHierarchyBuilder builder = new PageHierarchyBuilder();
            // An empty string gives an empty dictionary rather than null.
            Assert.Empty(builder.LoadSettings(string.Empty));

            Guid id = Guid.NewGuid();
            Hashtable settings = new Hashtable();
            settings[id] = "setting";
            ObjectStateFormatter formatter = new ObjectStateFormatter();
            Assert.Equal("setting", builder.LoadSettings(formatter.Serialize(settings))[id]);

            // Serialized data that is not a dictionary gives null.
            Assert.Null(builder.LoadSettings(formatter.Serialize("setting")));
        }

        [Fact]
        public void PaneNamesAreTheLayoutsTopLevelControls()
        {
            Control layout = new Control();
            layout.Controls.Add(new LiteralControl("<table><tr><td>"));
            layout.Controls.Add(new Panel { ID = "LeftPane" });
            layout.Controls.Add(new LiteralControl("</td><td>"));
            Panel content = new Panel { ID = "ContentPane" };
            content.Controls.Add(new Panel { ID = "Nested" });
            layout.Controls.Add(content);

            // Only top-level controls with an ID are listed, in child order; the literals have
            // none, and Nested sits inside ContentPane, so neither appears.
            Assert.Equal(new[] { "LeftPane", "ContentPane" }, PageHierarchyBuilder.GeneratePaneNameList(layout));
        }

        [Fact]
        public void TreeGridEscapesPipesAndBackslashes()
        {
            // Escape is private and static, so it is found by reflection; "a|b\c" turns into
            // "a||b*|*c", the same scheme as the persisted row keys, and null turns into an empty
            // string.
            MethodInfo escape = typeof(TreeGrid).GetMethod("Escape", BindingFlags.Static | BindingFlags.NonPublic);
            Assert.Equal("a||b*|*c", escape.Invoke(null, new object[] { "a|b\\c" }));
            Assert.Equal(string.Empty, escape.Invoke(null, new object[] { null }));
        }

        /// <summary>
        /// Exposes the protected OnMenuItemClick so a test can fire a click, with two pane names
        /// available to the menu.
        /// </summary>
        private class ClickableMenu : PortletEditMenu
        {
            public ClickableMenu(PagePortletObject pagePortlet)
                : base(pagePortlet, new List<string> { "TestPane", "OtherPane" }, null)
            {
            }

            public void Click(string value)
            {
                // Text and value are both the given command string.
                OnMenuItemClick(new MenuEventArgs(new MenuItem(value, value)));
            }
        }

        [Fact]
        public void EditMenuMovesAPortletAfterAndBeforeItsNeighbour()
        {
            Guid pageID = PageObject.ReadFirst("PageName=@PageName", "@PageName", "CaldeRia.Default").PageID;
            Guid portletID = PortletObject.List()[0].PortletID;
            // A fresh pane name means listing by PaneName finds only the three rows saved below.
            string pane = "Pane" + Guid.NewGuid().ToString("N");
            PagePortletObject[] placed = new PagePortletObject[3];
            for (int i = 0; i < placed.Length; i++)
            {
                placed[i] = PagePortletObject.New();
                placed[i].PagePortletID = Guid.NewGuid();
                placed[i].PageID = pageID;
                placed[i].PortletID = portletID;
                placed[i].PaneName = pane;
                // InsertOrder 0, 1, 2 sets the starting order A, B, C.
                placed[i].InsertOrder = i;
                placed[i].Save();
            }
            // Reads from the database on each call, so it shows what the menu saved.
            Func<Guid[]> order = () => PagePortletObject.List("PaneName=@PaneName", "@PaneName", pane)
                .OrderedBy("InsertOrder").Select(p => p.PagePortletID).ToArray();

            ClickableMenu menu = new ClickableMenu(placed[1]);
            // The first item's children hold the ordering commands; the middle portlet gets both.
            MenuItemCollection items = menu.Items[0].ChildItems;
            Assert.Contains(items.Cast<MenuItem>(), item => item.Value == "order:before");
            Assert.Contains(items.Cast<MenuItem>(), item => item.Value == "order:after");
            // Moving B after its neighbour C gives A, C, B.
            menu.Click("order:after");
            Assert.Equal(new[] { placed[0].PagePortletID, placed[2].PagePortletID, placed[1].PagePortletID }, order());

            // C is read again so the menu uses its saved InsertOrder; moving C, now in the middle,
            // before A gives C, A, B.
            new ClickableMenu(PagePortletObject.Read(placed[2].PagePortletID)).Click("order:before");
            Assert.Equal(new[] { placed[2].PagePortletID, placed[0].PagePortletID, placed[1].PagePortletID }, order());

            // A stale "Move before" on what is now the first portlet leaves the order as it is.
            new ClickableMenu(PagePortletObject.Read(placed[2].PagePortletID)).Click("order:before");
            Assert.Equal(new[] { placed[2].PagePortletID, placed[0].PagePortletID, placed[1].PagePortletID }, order());
        }

        [Fact]
        public void ConfigPortletsMapsAFoundFileToItsPortletPath()
        {
            // PortletItem is private, so it is built by reflection from the scanned file path, a
            // root with forward slashes and the name News; the path relative to the root's parent,
            // with forward slashes, is News/Admin/CreateNews.ascx.
            Type itemType = typeof(ConfigPortlets).GetNestedType("PortletItem", BindingFlags.NonPublic);
            object item = Activator.CreateInstance(itemType, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
                new object[] { "C:\\app\\Skins\\default\\News\\Admin\\CreateNews.ascx", "C:/app/Skins/default/News", "News" }, null);
            Assert.Equal("News/Admin/CreateNews.ascx", itemType.GetProperty("PortletPath").GetValue(item, null));

            // A registered portlet's path joined with Windows separators still finds the scanned file.
            IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(itemType));
            list.Add(item);
            MethodInfo find = typeof(ConfigPortlets).GetMethod("FindItemInList", BindingFlags.Instance | BindingFlags.NonPublic);
            // GetUninitializedObject skips the ConfigPortlets constructor, leaving only the
            // instance FindItemInList needs; the match must return this very item.
            Assert.Same(item, find.Invoke(FormatterServices.GetUninitializedObject(typeof(ConfigPortlets)),
                new object[] { list, "C:\\app\\Skins\\default\\News\\Admin\\CreateNews.ascx" }));
        }

        [Fact]
        public void RegisterUserRefusesATakenNameAndPutsANewUserInTheRegisterRole()
        {
            // Admin is a seeded name, and a non-empty string means refusal.
            Assert.NotEqual(string.Empty, UserBusiness.RegisterUser("Admin", "x", "x@example.org", "q", "a"));

            string name = "user" + Guid.NewGuid().ToString("N");
            // An empty string means the registration went through.
            Assert.Equal(string.Empty, UserBusiness.RegisterUser(name, "x", "x@example.org", "q", "a"));
            UserObject user = UserObject.ReadFirst("UserName=@UserName", "@UserName", name);
            // The new user holds exactly one role, Users.
            Assert.Equal(new[] { RoleID("Users") }, user.Roles.Select(r => r.RoleID));
        }
    }
}
