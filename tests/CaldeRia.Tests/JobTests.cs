/*
 * Drives the portal end to end over HTTP. Each test opens one or more Browser sessions against the
 * running Portal, fetches pages, posts their forms or clicks their postback links, and checks the
 * HTML that comes back. Where the HTML cannot show an effect, Portal.Query reads the portal's
 * SQLite database directly, and a few tests also write rows through it to set up a case. Every
 * test in the "portal" collection uses the same running portal and database, so rows and settings
 * one test changes stay for the tests that run after it. Admin signs in as the seeded
 * administrator and is reused by PageEditingTests.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.RegularExpressions;
using Xunit;

namespace CaldeRia.Tests
{
    /// <summary>
    /// One test a job of the portal, used through HTTP as a browser uses it.
    /// </summary>
    [Collection("portal")]
    public class JobTests
    {
        /// <summary>
        /// Seeded row IDs, passed as query values or form values below; they must match the seed
        /// script that Database.Create runs.
        /// </summary>
        private const string Home = "default.aspx";
        private const string HomeNote = "70000000-0000-0000-0003-000000000000";
        private const string HomeNewsList = "70000000-0000-0000-0004-000000000000";
        private const string Guest = "10000000-0000-0000-0000-000000000001";
        private const string NewsItem = "e0000000-0000-0000-0000-000000000001";

        private readonly Portal portal;

        /// <summary>
        /// xUnit passes in the single Portal that PortalCollection creates for the whole
        /// collection, so the server process starts once for all these tests.
        /// </summary>
        public JobTests(Portal portal)
        {
            this.portal = portal;
        }

        /// <summary>
        /// Opens a new cookie session, fetches the login portlet so that Post has a form to fill,
        /// and signs in with the seeded admin account. The assertion stops a test early if the
        /// sign-in fails.
        /// </summary>
        internal static Browser Admin(Portal portal)
        {
            Browser browser = new Browser(portal);
            browser.Get("CaldeRia_Core_Login.portlet.aspx");
            browser.Post("txtUserName", "admin", "txtPassword", "admin", "btnLogin", "Login");
            Assert.Contains("Welcome to CaldeRia!admin", browser.Html);
            return browser;
        }

        /// <summary>
        /// The lazy group, with the trimmed whitespace around it, gives the bare page title. With
        /// no title tag, the failed match's group is an empty string, not null.
        /// </summary>
        internal static string Title(string html)
        {
            return Regex.Match(html, "<title>\\s*(.*?)\\s*</title>").Groups[1].Value;
        }

        /// <summary>
        /// Builds the settings page URL of one page portlet. The ID is a row of the page-portlet
        /// table, not a page ID.
        /// </summary>
        private static string Setting(string pageportletid)
        {
            return "CaldeRia_Core_Admin_PortletSetting.portlet.aspx?pageportletid=" + pageportletid;
        }

        [Fact]
        public void PortalPageShowsThePortletsOfItsLayoutInTheirContainers()
        {
            Browser browser = new Browser(portal);
            string html = browser.Get(Home);
            Assert.Equal("CaldeRia--Home", Title(html));
            Assert.Contains("Skins/default/CSS/default.css", html);
            Assert.Contains("_default.ascx.css", html);
            Assert.Contains("_Title\">NewsList</span>", html);
            // These checks compare the page offsets of marker text to prove the order in which the
            // layout panes and containers render the portlets.
            Assert.True(html.IndexOf("Please select note") < html.IndexOf("CaldeRia is running"));
            Assert.True(html.IndexOf("CaldeRia is running") < html.IndexOf("txtUserName"));

            Assert.Equal("CaldeRia--News", Title(browser.Get("default.aspx?tabname=CaldeRia.News")));
            // The page is reached by its ID instead of its name. It must show the registration
            // form's confirm-password field.
            Assert.Contains("txtConfirmPassword", browser.Get("default.aspx?pageid=60000000-0000-0000-0000-000000000005"));
        }

        [Fact]
        public void PortletNameLeadsToItsPageKeepingTheQuery()
        {
            // Opening a portlet by its own URL must land on the page that holds it, with newsid
            // still in the query so that the item renders.
            string html = new Browser(portal).Get("CaldeRia_News_ShowNews.portlet.aspx?newsid=" + NewsItem);
            Assert.Equal("CaldeRia--News item", Title(html));
            Assert.Contains("seeded with sample content", html);
        }

        [Fact]
        public void PageWithoutViewPermissionSendsTheVisitorToLogin()
        {
            Browser browser = new Browser(portal);
            browser.Get("CaldeRia_Core_Admin_PageManager.portlet.aspx");
            // Location is the final URI after HttpClient follows the redirect, so its path shows
            // where the visitor ended up.
            Assert.EndsWith("/CaldeRia_Core_Login.portlet.aspx", browser.Location.AbsolutePath);
            Assert.Contains("txtUserName", browser.Html);
        }

        [Fact]
        public void LoginChecksThePasswordAndLogOffLeaves()
        {
            Browser browser = new Browser(portal);
            browser.Get("CaldeRia_Core_Login.portlet.aspx");
            // Only the password changes; Post keeps the other form values from the fetched page.
            browser.Post("txtUserName", "admin", "txtPassword", "wrong", "btnLogin", "Login");
            Assert.DoesNotContain("Welcome", browser.Html);

            // A fresh Browser with its own cookie container, signed in this time.
            browser = Admin(portal);
            Assert.Contains("Pages", browser.Get("CaldeRia_Core_Admin_PageManager.portlet.aspx"));
            browser.Get(Home);
            // Click posts the postback behind the "Log off" link. The next request to the admin
            // page must redirect again, which shows the session cookie no longer grants access.
            browser.Click("Log off");
            Assert.Contains("txtUserName", browser.Html);
            browser.Get("CaldeRia_Core_Admin_PageManager.portlet.aspx");
            Assert.EndsWith("/CaldeRia_Core_Login.portlet.aspx", browser.Location.AbsolutePath);
        }

        [Fact]
        public void RegisterChecksThePasswordsAndTheNameThenSignsIn()
        {
            Browser browser = new Browser(portal);
            browser.Get("CaldeRia_Core_RegisterUser.portlet.aspx");
            // The valid fields shared by the two later posts, in name-value pairs. Each post
            // appends only its user name through Join.
            string[] form = { "txtPassword", "secret", "txtConfirmPassword", "secret", "txtEmail", "reader@example.org",
                "txtPasswordQuestion", "q", "txtPasswordAnswer", "a", "btnRegister", "Register" };
            // Mismatched confirmation: the page must reject it before it checks the name.
            browser.Post("txtUserName", "reader", "txtPassword", "secret", "txtConfirmPassword", "other", "btnRegister", "Register");
            Assert.Contains("Password you entered was different.", browser.Html);

            browser.Post(Join(form, "txtUserName", "admin"));
            Assert.Contains("The user name has been used.", browser.Html);

            browser.Post(Join(form, "txtUserName", "reader"));
            Assert.Contains("Welcome to CaldeRia!reader", browser.Html);
            // The stored password must not equal the plain text that was typed.
            Assert.NotEqual("secret", portal.Query("SELECT Password FROM T_Users WHERE UserName = 'reader'"));
            // Registration also puts the new user in a role; the expected RoleID is checked
            // through the join on UserID.
            Assert.Equal("10000000-0000-0000-0000-000000000003", portal.Query(
                "SELECT RoleID FROM T_UserInRole JOIN T_Users USING (UserID) WHERE UserName = 'reader'"));
        }

        /// <summary>
        /// Concatenates two pair arrays in order. Because Post applies pairs left to right, a name
        /// in `more` overrides the same name in `fields`. For example, 12 form entries plus 2 give
        /// a 14-entry array.
        /// </summary>
        private static string[] Join(string[] fields, params string[] more)
        {
            string[] all = new string[fields.Length + more.Length];
            fields.CopyTo(all, 0);
            more.CopyTo(all, fields.Length);
            return all;
        }

        [Fact]
        public void MenusComeFromTheSiteMap()
        {
            // The pattern allows other attributes between href and the closing bracket. It checks
            // that the anonymous home menu and the admin menu both carry links built from the site
            // map.
            Assert.Matches("href=\"[^\"]*CaldeRia_Core_RegisterUser.portlet.aspx\"[^>]*>Register<", new Browser(portal).Get(Home));
            Assert.Matches("href=\"[^\"]*CaldeRia_Core_Admin_LayoutManager.portlet.aspx\"[^>]*>Layouts<",
                Admin(portal).Get("CaldeRia_Core_Admin_PageManager.portlet.aspx"));
        }

        [Fact]
        public void NoteShowsTheChosenNoteUnderItsTitle()
        {
            Browser browser = Admin(portal);
            Assert.Contains("Please select note", browser.Get(Home));
            // Opens the settings of the home page's note portlet, then saves a seeded note ID into
            // its NoteID field.
            browser.Get(Setting(HomeNote));
            browser.Post("NoteID", "c0000000-0000-0000-0000-000000000001", "btnSaveSetting", "Save");
            string html = browser.Get(Home);
            Assert.Contains("_Title\">Welcome</span>", html);
            Assert.Contains("Welcome to the CaldeRia portal.", html);
        }

        [Fact]
        public void NewsAreCategorisedCreatedEditedListedAndShown()
        {
            Browser browser = Admin(portal);
            browser.Get("CaldeRia_News_Admin_CreateCategory.portlet.aspx");
            // Creates the category, reads its new ID from the database, then reopens the same form
            // with categoryid to rename it. This exercises both the create path and the edit path.
            browser.Post("txtCategoryName", "Sport", "btnCreate", "Save");
            Assert.Contains("Sport", browser.Get("default.aspx?tabname=Admin.NewsCategories"));
            string category = portal.Query("SELECT CategoryID FROM T_NewsCategories WHERE CategoryName = 'Sport'");
            browser.Get("CaldeRia_News_Admin_CreateCategory.portlet.aspx?categoryid=" + category);
            browser.Post("txtCategoryName", "Sports", "btnCreate", "Save");
            Assert.Contains("Sports", browser.Get("default.aspx?tabname=Admin.NewsCategories"));

            // Each item needs a fresh form, so the create page is fetched again before every post.
            foreach (string title in new[] { "Match won", "Match lost" })
            {
                browser.Get("CaldeRia_News_Admin_CreateNews.portlet.aspx");
                browser.Post("dpdCategory", category, "txtTitle", title, "txtSummary", title + " summary", "txtContent", title + " in full", "btnCreate", "Save");
            }
            string news = portal.Query("SELECT NewsID FROM T_NewsContents WHERE NewsTitle = 'Match lost'");
            browser.Get("CaldeRia_News_Admin_CreateNews.portlet.aspx?newsid=" + news);
            // Only the title is posted as changed; the content kept from the loaded form must
            // survive, which the ShowNews check below confirms.
            browser.Post("txtTitle", "Match drawn", "btnCreate", "Save");
            Assert.Contains("Match drawn", browser.Get("default.aspx?tabname=Admin.News"));
            Assert.Contains("Match lost in full", browser.Get("CaldeRia_News_ShowNews.portlet.aspx?newsid=" + news));

            // Points one news list portlet at the new category and caps it at 1. The News page
            // must then hold exactly one ShowNews link and none of the seeded text seen on Home.
            browser.Get(Setting("70000000-0000-0000-0003-000000000031"));
            browser.Post("NewsCategoryID", category, "MaxNewsNumber", "1", "btnSaveSetting", "Save");
            string html = browser.Get("default.aspx?tabname=CaldeRia.News");
            Assert.Equal(1, Regex.Matches(html, "CaldeRia_News_ShowNews.portlet.aspx\\?newsid=").Count);
            Assert.Contains("Match", html);
            Assert.DoesNotContain("CaldeRia is running", html);
        }

        [Fact]
        public void NotesAreCreatedEditedListedAndDeleted()
        {
            Browser browser = Admin(portal);
            browser.Get("CaldeRia_Core_Admin_CreateNote.portlet.aspx");
            browser.Post("txtTitle", "Shopping", "txtContent", "Bread", "btnCreate", "Save");
            // The new note's ID comes from the database because the create form returns it nowhere
            // this test reads.
            string note = portal.Query("SELECT NoteID FROM T_Notes WHERE NoteTitle = 'Shopping'");
            browser.Get("CaldeRia_Core_Admin_CreateNote.portlet.aspx?noteid=" + note);
            Assert.Contains("Bread", browser.Html);
            browser.Post("txtTitle", "Groceries", "btnCreate", "Save");

            Assert.Contains(">Groceries<", browser.Get("default.aspx?tabname=Admin.Notes"));
            // Click takes the first "Delete" link after the Groceries row text, then searches
            // leftward from it for the nearest __doPostBack call, which is the one in that link.
            browser.Click("Delete", ">Groceries<");
            Assert.DoesNotContain(">Groceries<", browser.Get("default.aspx?tabname=Admin.Notes"));
            // Query trims sqlite3's output, so no matching row gives an empty string.
            Assert.Equal(string.Empty, portal.Query("SELECT NoteID FROM T_Notes WHERE NoteTitle = 'Groceries'"));
        }

        [Fact]
        public void LayoutsAreCreatedEditedAndListed()
        {
            Browser browser = Admin(portal);
            browser.Get("CaldeRia_Core_Admin_CreateLayout.portlet.aspx");
            browser.Post("txtLayoutName", "Wide", "txtFriendlyLayoutName", "Wide page", "btnCreate", "Save",
                "txtLayoutTemplate", "<div class=\"wide\"><asp:PlaceHolder ID=\"MainPane\" runat=\"server\" /></div>");
            string layout = portal.Query("SELECT LayoutID FROM T_Layouts WHERE LayoutName = 'Wide'");
            browser.Get("CaldeRia_Core_Admin_CreateLayout.portlet.aspx?layoutid=" + layout);
            Assert.Contains("MainPane", browser.Html);
            browser.Post("txtFriendlyLayoutName", "Full width", "btnCreate", "Save");
            Assert.Contains("Full width", browser.Get("CaldeRia_Core_Admin_LayoutManager.portlet.aspx"));
            browser.Get("CaldeRia_Core_Admin_ChooseLayout.portlet.aspx");
            // Box finds the input that the "Full width" label points to, and Tick posts it as
            // chosen along with the new page's name and title.
            browser.Tick(new[] { browser.Box("Full width") }, "txtPageName", "Wide.Page", "txtTitle", "Wide page", "btnNext", "Next");
            Assert.Contains("<option value=\"MainPane\">", browser.Html);
        }

        [Fact]
        public void ModulesAreCreatedGetTheirPortletsInstalledAndAreDeletedWithThem()
        {
            Browser browser = Admin(portal);
            browser.Get("CaldeRia_Core_Admin_CreateModule.portlet.aspx");
            // The directory list must offer the News folder, which the post then uses as the new
            // module's directory.
            Assert.Matches("<option value=\"News\">News</option>", browser.Html);
            browser.Post("txtName", "Extra", "txtDescription", "Extra portlets", "txtAuthor", "me", "txtVersion", "2.0",
                "txtDirectory", "News", "btnCreate", "Save");
            Assert.Contains(">Extra<", browser.Html);
            string module = portal.Query("SELECT ModuleID FROM T_Modules WHERE ModuleName = 'Extra'");

            browser.Get("CaldeRia_Core_Admin_ConfigPortlets.portlet.aspx?moduleid=" + module);
            // With no label, Box takes the first checkbox in the table row that holds this portlet
            // path.
            browser.Tick(new[] { browser.Box(null, "News/NewsList.ascx") }, "btnInstall", "Install");
            Assert.Equal("News/NewsList.ascx", portal.Query("SELECT PortletPath FROM T_Portlets WHERE ModuleID = '" + module + "'"));

            browser.Get("CaldeRia_Core_Admin_ModuleManager.portlet.aspx");
            browser.Click("Delete", ">Extra<");
            Assert.DoesNotContain(">Extra<", browser.Html);
            // Deleting the module must remove its installed portlets too, leaving a count of zero.
            Assert.Equal("0", portal.Query("SELECT count(*) FROM T_Portlets WHERE ModuleID = '" + module + "'"));
        }

        [Fact]
        public void ContainersAreFoundInstalledChosenAndUsed()
        {
            // Writes a container control into the portal's temporary copy of the web root, so the
            // module's container list can discover it as a new file.
            File.WriteAllText(Path.Combine(portal.WebRoot, "Skins", "default", "Container", "Box.ascx"),
                "<%@ Control Language=\"C#\" Inherits=\"CaldeRia.Core.UI.PortletContainer\" %>"
                + "<div class=\"box\"><div id=\"TitleBar\" runat=\"server\"><asp:Label ID=\"Title\" runat=\"server\" /></div>"
                + "<asp:PlaceHolder ID=\"Portlet\" runat=\"server\" /></div>");
            Browser browser = Admin(portal);
            browser.Get("default.aspx?tabname=Admin.Containers&moduleid=30000000-0000-0000-0000-000000000001");
            Assert.Contains(">Box.ascx<", browser.Html);
            browser.Tick(new[] { browser.Box(null, ">Box.ascx<") }, "txtName", "Box", "txtCodeName", "box", "btnInstall", "Install");
            Assert.Contains(">box<", browser.Html);

            // Selects the new "box" container for one page portlet. A new anonymous browser then
            // checks that the login page renders with the box markup and its stylesheet.
            browser.Get(Setting("70000000-0000-0000-0003-000000000003"));
            browser.Post("ContainerName", "box", "btnSaveSetting", "Save");
            string html = new Browser(portal).Get("CaldeRia_Core_Login.portlet.aspx");
            Assert.Contains("Box.ascx.css", html);
            Assert.Contains("<div class=\"box\">", html);
        }

        [Fact]
        public void PortletSettingsChangeWhatThePortletShows()
        {
            Browser browser = Admin(portal);
            browser.Get(Setting(HomeNewsList));
            Assert.Contains("MaxNewsNumber", browser.Html);
            // Changes only the Title setting; the Home page must then show it in the container
            // title span.
            browser.Post("Title", "Latest news", "btnSaveSetting", "Save");
            Assert.Contains(">Latest news</span>", browser.Get(Home));
        }

        [Fact]
        public void SiteSettingsChangeThePortal()
        {
            Browser browser = Admin(portal);
            browser.Get("default.aspx?tabname=Admin.SiteSetting");
            Assert.Contains(">Administrators</option>", browser.Html);
            // An empty StyleSheetListString removes the site stylesheets; the container stylesheet
            // must still be linked.
            browser.Post("SiteName", "My portal", "StyleSheetListString", string.Empty, "btnSave", "Save");
            string html = browser.Get(Home);
            // The original site name and stylesheet are posted back before any assertion, so a
            // failing check cannot leave the shared portal renamed.
            browser.Get("default.aspx?tabname=Admin.SiteSetting");
            browser.Post("SiteName", "CaldeRia", "StyleSheetListString", "default.css", "btnSave", "Save");
            Assert.Equal("My portal--Home", Title(html));
            Assert.Contains("_default.ascx.css", html);
            Assert.Equal("CaldeRia--Home", Title(browser.Get(Home)));
        }

        [Fact]
        public void RolesAreCreatedEditedAndDeleted()
        {
            Browser browser = Admin(portal);
            browser.Get("default.aspx?tabname=Admin.Roles");
            browser.Post("rolenameTextBox", "Editors", "descriptionTextBox", "Write news", "okButton", "Create Role");
            Assert.Contains(">Editors<", browser.Html);
            // Edit loads the role into the form, which switches the button to Update.
            browser.Click("Edit", ">Editors<");
            Assert.Contains("value=\"Update\"", browser.Html);
            browser.Post("descriptionTextBox", "Write and edit news", "okButton", "Update");
            Assert.Contains(">Write and edit news<", browser.Html);
            string role = portal.Query("SELECT RoleID FROM T_Roles WHERE RoleName = 'Editors'");
            // Inserts a membership directly into the database, so the delete below must also
            // remove rows that link users to the role.
            portal.Query("INSERT INTO T_UserInRole VALUES ('" + role + "', '20000000-0000-0000-0000-000000000001')");

            browser.Click("Delete", ">Editors<");
            Assert.DoesNotContain(">Editors<", browser.Html);
            Assert.Equal("0", portal.Query("SELECT count(*) FROM T_UserInRole WHERE RoleID = '" + role + "'"));
        }

        [Fact]
        public void PermissionsGiveARoleTheViewOfAPage()
        {
            // A browser with no sign-in is kept open so that the same session can be retried after
            // the permission changes.
            Browser guest = new Browser(portal);
            guest.Get("default.aspx?tabname=Admin.Layouts");
            Assert.EndsWith("/CaldeRia_Core_Login.portlet.aspx", guest.Location.AbsolutePath);

            // Inserts an extra page resource row directly, then checks that the permission grid
            // gives each row a distinct "_resourceType_N" index.
            portal.Query("INSERT INTO T_Resources VALUES ('80000000-0000-0000-0000-0000000000c0', '', '80000000-0000-0000-0000-000000000000', 'Child', '', 'page')");
            Browser browser = Admin(portal);
            browser.Get("CaldeRia_Core_Admin_PermissionManager.portlet.aspx?roleid=" + Guest);
            string[] rowIndexes = Regex.Matches(browser.Html, "_resourceType_(\\d+)\"").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
            Assert.Equal(rowIndexes.Length, rowIndexes.Distinct().Count());
            // Box takes the first "View" label after this resource's ID, which is that resource's
            // row. Update all must store Permission 1 for the role.
            browser.Tick(new[] { browser.Box("View", "80000000-0000-0000-0000-000000000013") }, "btnUpdateAll", "Update all");
            Assert.Equal("1", portal.Query("SELECT Permission FROM T_RoleResource WHERE RoleID = '" + Guest + "' AND ResourceID = '80000000-0000-0000-0000-000000000013'"));

            guest.Get("default.aspx?tabname=Admin.Layouts");
            Assert.Equal("CaldeRia--Layouts", Title(guest.Html));
        }

        [Fact]
        public void UsersAreListedAndGetTheirRoles()
        {
            Browser browser = Admin(portal);
            Assert.Contains(">admin<", browser.Get("CaldeRia_Core_Admin_UserManager.portlet.aspx"));
            browser.Get("CaldeRia_Core_Admin_SetUserRole.portlet.aspx?userid=20000000-0000-0000-0000-000000000001");
            // Adds the Users role; after saving, the page redirects back to the user manager, and
            // the user then has two memberships.
            browser.Tick(new[] { browser.Box("Users") }, "okButton", "Save");
            Assert.EndsWith("/CaldeRia_Core_Admin_UserManager.portlet.aspx", browser.Location.AbsolutePath);
            Assert.Equal("2", portal.Query("SELECT count(*) FROM T_UserInRole WHERE UserID = '20000000-0000-0000-0000-000000000001'"));
        }

        [Fact]
        public void SiteMapNodesAreAddedEditedAndDeletedAndTheMenusFollow()
        {
            Browser browser = Admin(portal);
            browser.Get("CaldeRia_Core_Admin_SitemapManager.portlet.aspx");
            Assert.Contains("~/default.aspx?pageid=60000000-0000-0000-0000-000000000031", browser.Html);
            // An empty parent key is posted with the new node.
            browser.Post("txtNodeKey", "Contact", "txtTitle", "Contact us", "cbbUrl", "~/default.aspx?pageid=60000000-0000-0000-0000-000000000031",
                "txtParentNodeKey", string.Empty, "btnOK", "Save");
            browser.Get("CaldeRia_Core_Admin_SitemapManager.portlet.aspx?key=Contact");
            Assert.Contains("value=\"Contact us\"", browser.Html);
            // Menus are only checked after Refresh, both after adding and after deleting the node.
            // An anonymous browser confirms what visitors see.
            browser.Post("btnRefresh", "Refresh menus");
            Assert.Contains(">Contact us<", new Browser(portal).Get(Home));

            browser.Get("CaldeRia_Core_Admin_SitemapManager.portlet.aspx");
            browser.Click("Delete", "Contact us");
            browser.Post("btnRefresh", "Refresh menus");
            Assert.DoesNotContain("Contact us", new Browser(portal).Get(Home));
        }

        [Fact]
        public void ErrorPageShowsTheErrorAndGoesBack()
        {
            // A plain HttpClient is used because it lets the test set the Referer header, which
            // the error page uses as its target for going back.
            HttpClient client = new HttpClient();
            client.DefaultRequestHeaders.Referrer = new Uri(portal.Url + "default.aspx?tabname=CaldeRia.News");
            // A pageid that is not a GUID raises a FormatException, which the error page must show
            // along with a script that returns to the referrer after 5000 ms.
            string html = client.GetStringAsync(portal.Url + "default.aspx?pageid=not-a-guid").Result;
            Assert.Contains("FormatException", html);
            Assert.Contains("window.location=\"" + portal.Url + "default.aspx?tabname=CaldeRia.News\";},5000", html);

            // When Error.aspx gets an outside address in url, the script's target is empty.
            html = client.GetStringAsync(portal.Url + "Error.aspx?url=" + Uri.EscapeDataString("http://example.org/")).Result;
            Assert.Contains("window.location=\"\";},5000", html);
        }

        [Fact]
        public void WebFormShowsTheLabelsProperties()
        {
            Browser browser = new Browser(portal);
            browser.Get("WebForm.aspx");
            // Posting the button must render a property table whose Text row holds the label's
            // value in an input.
            browser.Post("Button1", "Button");
            Assert.Matches("<td>Text</td><td>[^<]*</td><td><input[^>]*value=\"Label1\"", browser.Html);
        }

        [Fact]
        public void UploadModuleLetsAMultipartPostThrough()
        {
            // The boundary is given by hand, and the Content-Type header is then set to carry
            // exactly that bare boundary value.
            MultipartFormDataContent content = new MultipartFormDataContent("upload");
            content.Headers.ContentType = MediaTypeHeaderValue.Parse("multipart/form-data; boundary=upload");
            content.Add(new StringContent("hello"), "file", "hello.txt");
            // A multipart post to the home page must still render Home normally.
            HttpResponseMessage response = new HttpClient().PostAsync(portal.Url + Home, content).Result;
            Assert.True(response.IsSuccessStatusCode);
            Assert.Equal("CaldeRia--Home", Title(response.Content.ReadAsStringAsync().Result));
        }
    }
}
