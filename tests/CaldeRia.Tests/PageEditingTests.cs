/*
 * Runs the page editor through one scenario on a Portal of its own. The scenario creates a page
 * from a layout, adds portlets to its panes, reorders and moves them with the edit menu, and
 * deletes one. Results are checked both in the returned HTML and in the page and portlet tables.
 */
using Xunit;

namespace CaldeRia.Tests
{
    /// <summary>
    /// Page creation moves navigation names to the new page, so it has a portal of its own.
    /// </summary>
    public class PageEditingTests : IClassFixture<Portal>
    {
        private readonly Portal portal;

        public PageEditingTests(Portal portal)
        {
            this.portal = portal;
        }

        [Fact]
        public void PagesAreCreatedWithALayoutAndGetPortletsThatTheEditMenuMoves()
        {
            Browser browser = JobTests.Admin(portal);
            Assert.Contains(">Home<", browser.Get("CaldeRia_Core_Admin_PageManager.portlet.aspx"));
            browser.Get("CaldeRia_Core_Admin_ChooseLayout.portlet.aspx");
            browser.Tick(new[] { browser.Box("Two columns") }, "txtPageName", "Test.Page", "txtTitle", "Test page", "btnNext", "Next");
            string page = portal.Query("SELECT PageID FROM T_Pages WHERE PageName = 'Test.Page'");
            // After Next, the final Location carries the new page's ID as editpageid.
            Assert.Equal("?editpageid=" + page, browser.Location.Query);
            Assert.Equal("page", portal.Query("SELECT ResourceType FROM T_Resources WHERE InnerResourceID = '" + page + "'"));

            // Two portlets are added to ContentPane. The marker offsets below check their order,
            // and that the last one has no "Move after" link.
            browser.Post("ddlPortlets", "40000000-0000-0000-0000-000000000004", "ddlPanes", "ContentPane", "btnAdd", "Add");
            browser.Post("ddlPortlets", "40000000-0000-0000-0000-000000000001", "ddlPanes", "ContentPane", "btnAdd", "Add");
            string note = "_Title\">Note<", header = "_Title\">Header<";
            string html = browser.Get("CaldeRia_Core_Admin_CreatePage.portlet.aspx?editpageid=" + page);
            Assert.Contains("Please select note", html);
            Assert.True(html.IndexOf(note) < html.LastIndexOf(header));
            Assert.Equal(-1, html.IndexOf(">Move after</a>", html.LastIndexOf(header)));

            // Each Click returns the re-rendered page. "Move after" puts the note below the
            // header, and moving it to LeftPane places it above again.
            html = browser.Click("Move after", note);
            Assert.True(html.IndexOf(note) > html.LastIndexOf(header));
            html = browser.Click("Move to LeftPane", note);
            Assert.True(html.IndexOf(note) < html.LastIndexOf(header));
            browser.Post("ddlPortlets", "40000000-0000-0000-0000-000000000005", "ddlPanes", "LeftPane", "btnAdd", "Add");
            // Adding this portlet must move the CaldeRia_Core_RegisterUser navigation name to the
            // new page.
            Assert.Equal(page, portal.Query("SELECT PageID FROM T_PortletNavigation WHERE NavigationName = 'CaldeRia_Core_RegisterUser'"));
            // Right after Add, without reloading.
            html = browser.Click("Delete", note);
            Assert.DoesNotContain(note, html);
            Assert.Equal("2", portal.Query("SELECT count(*) FROM T_PagePortlets WHERE PageID = '" + page + "'"));
        }
    }
}
