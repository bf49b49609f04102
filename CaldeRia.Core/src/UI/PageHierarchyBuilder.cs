/*
 * Builds a portal page's control tree from its PageObject: the layout template is parsed, each
 * placed portlet is loaded in InsertOrder from the user's skin or the default skin, given its
 * saved setting, optionally wrapped in a container skin with a title and an edit menu, then named
 * and added to its pane. Page, PageObject and Container must be set before InitializePage, which
 * loads page settings, builds, then links stylesheets, because container CSS paths are gathered
 * while building. Refresh removes what a build added and rebuilds from a fresh read of the page
 * row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using CaldeRia.Core.Providers;
using CaldeRia.Core.ObjectEntity;
using Activa.CoolStorage;
using System.Collections.Specialized;
using CaldeRia.Core.Services;
using System.Web;

namespace CaldeRia.Core.UI
{
    public class PageHierarchyBuilder:IRefreshable
    {
        private Control container;
        private Page page;
        private PageObject pageObject;
        private List<Control> userControlsInPage;
        /// <summary>
        /// Container CSS paths gathered during a build, each stored as both key and value so one
        /// path is linked once; created on demand by ContainerCSS.
        /// </summary>
        private HybridDictionary containerCssDictionary;
        /// <summary>
        /// Every link this builder adds to the page header, kept so Refresh can remove them before
        /// rebuilding.
        /// </summary>
        private List<Control> styleSheetLinks = new List<Control>();
        /// <summary>
        /// Page settings from LoadSettings, looked up by PagePortletID Guid; null when the stored
        /// setting did not deserialize to a dictionary.
        /// </summary>
        private IDictionary settingDictionary;

        /// <summary>
        /// Request-item key carrying the portlet template directory to CaldeRiaUserControl.
        /// </summary>
        public const string AppRelativeTemplateSourceDirectoryDataKey = "CaldeRia.TempAppRelativeTemplateSourceDirectory";

        /// <summary>
        /// Write-only and per request: it stores into HttpContext.Current.Items, and each
        /// LoadPortletControl call overwrites it just before creating the control.
        /// </summary>
        public string TempAppRelativeTemplateSourceDirectory
        {
            set
            {
                System.Web.HttpContext.Current.Items[AppRelativeTemplateSourceDirectoryDataKey] = value;
            }
        }

        public Control Container
        {
            get { return container; }
            set { container = value; }
        }

        public PageObject PageObject
        {
            get { return pageObject; }
            set { pageObject = value; }
        }

        public Page Page
        {
            get { return page; }
            set { page = value; }
        }

        /// <summary>
        /// Every loaded portlet control in build order, taken before any container wrapping;
        /// Refresh clears it.
        /// </summary>
        public List<Control> UserControlsInPage
        {
            get
            {
                if (userControlsInPage == null)
                {
                    userControlsInPage = new List<Control>();
                }
                return userControlsInPage;
            }
        }

        private UserCookie userCookie = null;
        public UserCookie UserCookie
        {
            get
            {
                if (userCookie == null)
                {
                    userCookie = new UserCookie(System.Web.HttpContext.Current);
                }
                return userCookie;
            }
        }

        public string SkinName
        {
            get
            {
                // A cookie skin that is empty or not a plain folder name is replaced by
                // CaldeRiaConfig.DefaultSkinName; the value is read anew on each call and used in
                // every skin path.
                string skin = this.UserCookie.SkinName;
                if (String.IsNullOrEmpty(skin) || !IsSkinFolderName(skin))
                {
                    skin = CaldeRiaConfig.DefaultSkinName;
                }
                return skin;
            }
        }

        private static bool IsSkinFolderName(string name)
        {
            // Rejects any character invalid in a file name, which includes '/', and names made
            // only of dots, so "blue" passes while ".", ".." and "a/b" fail.
            return name.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) < 0
                && name.Trim('.').Length > 0;
        }

        bool _editMode = false;
        public bool EditMode
        {
            set { _editMode = value; }
            get { return _editMode; }
        }

        /// <summary>
        /// Suffix for the next generated control ID; counts up over one build and is reset by
        /// Refresh.
        /// </summary>
        private int _NameIndex = 0;

        public PageHierarchyBuilder(Page page, PageObject pageObject, Control container)
        {
            Page = page;
            PageObject = pageObject;
            this.container = container;            
        }

        /// <summary>
        /// Leaves Page, PageObject and Container null; they must be set through the properties
        /// before InitializePage or Refresh.
        /// </summary>
        public PageHierarchyBuilder()
        { 
        }

        public void InitializePage()
        {
            //load the page setting
            LoadSettings(pageObject.PageSetting);

            // Runs after the first LoadSettings so each portlet can find its setting by
            // PagePortletID.
            CreatePageControlHierarchy();

            if (!String.IsNullOrEmpty(PageObject.PageSetting))
            {
                //Load the portal page setting
                LoadSettings(PageObject.PageSetting);
            }

            // Last, because the container CSS paths it links are collected by ApplyPortletSkin
            // during the build.
            ApplyStyleSheets();
        }

        #region stylesheet work

        private void ApplyStyleSheets()
        {
            //Add the skin stylesheet first
            string styleSheetString = CaldeRiaSiteSetting.Current.StyleSheetListString;
            // With no site stylesheets the container stylesheets below are still linked.
            string[] stylesheets = string.IsNullOrEmpty(styleSheetString) ? new string[0] : styleSheetString.Split('|');
            // Each name in the '|' list is resolved against the user's skin, then the default
            // skin; a name found in neither is skipped without a link.
            foreach (string stylesheet in stylesheets)
            {
                HtmlLink link = new HtmlLink();
                string sheetpath = BuildStyleSheetPath(stylesheet);
                if (string.IsNullOrEmpty(sheetpath))
                {
                    continue;
                }

                link.Attributes.Add("type", "text/css");
                link.Attributes.Add("rel", "stylesheet");
                link.Href = sheetpath;
                // Page.Header is null unless the page has a server-side head, so the page must
                // have one.
                Page.Header.Controls.Add(link);
                styleSheetLinks.Add(link);
            }

            //Add the container's css file.
            if (containerCssDictionary != null)
            {
                // The field is tested above instead of the property so no empty dictionary is
                // created; each distinct path is linked once and made client-relative.
                foreach (object conCss in this.ContainerCSS.Keys)
                {
                    HtmlLink link = new HtmlLink();
                    link.Href = Page.ResolveClientUrl(conCss.ToString());
                    link.Attributes.Add("type", "text/css");
                    link.Attributes.Add("rel", "stylesheet");
                    Page.Header.Controls.Add(link);
                    styleSheetLinks.Add(link);
                }
            }
        }

        private string BuildStyleSheetPath(string path)
        {
            // Unlike the container and control paths this one starts from "Skins" rather than
            // "~\Skins"; an empty result means the file is in neither skin.
            string resultpath = FileUtilityService.Combine("Skins",this.SkinName,"CSS",path);
            string syspath = Page.Server.MapPath(resultpath);
            if (!FileUtilityService.TestFileExists(syspath))
            {
                //pick the default skin's file:
                resultpath = FileUtilityService.Combine("Skins", "default", "CSS", path);
                syspath = Page.Server.MapPath(resultpath);
                if (!FileUtilityService.TestFileExists(syspath))
                {
                    return string.Empty;
                }
            }
            return resultpath;
        }
        #endregion

        #region Create the page control hierachy:

        /// <summary>
        /// 从数据库中把主页的控制层次结构加载和创建出来
        /// </summary>
        private void CreatePageControlHierarchy()
        {
            // The page's layout row supplies the template markup; the parsed control holds the
            // panes portlets are placed into.
            string layoutTemplate = PageObject.LayoutObject.LayouTemplate;
            Control layoutControl = ParseLayoutTemplate(Page, layoutTemplate);
            // Pane names are taken before the layout joins Container and are handed to each edit
            // menu.
            List<string> paneNames = GeneratePaneNameList(layoutControl);

            Container.Controls.Add(layoutControl);

            //获取关于页面的所有Portlets,把它从数据库中加载出来，然后创建控件之间的层次关系
            CSList<PagePortletObject> pagePortletObjects = PageObject.PagePortlets.OrderedBy("InsertOrder");
            foreach (PagePortletObject pagePortletObject in pagePortletObjects)
            {
                // A PaneName not found in the layout puts the portlet directly into Container,
                // after the layout.
                Control paneControl = layoutControl.FindControl(pagePortletObject.PaneName);
                if (paneControl == null)
                {
                    paneControl = Container;
                }
                
                PortletObject portletObject = pagePortletObject.PortletObject;
                Control portletControl = LoadPortletControl(portletObject);

                //record the user control , and then update it's properties when page is Init.
                UserControlsInPage.Add(portletControl);

                // A null setting, or a control not implementing IPortletSettingManager, leaves the
                // control with its own defaults.
                object setting = GetPagePortletSetting(pagePortletObject.PagePortletID);
                
                    if (setting != null)
                    {
                        IPortletSettingManager portletSetting = portletControl as IPortletSettingManager;
                        if (portletSetting != null)
                        {
                            portletSetting.LoadSetting(setting);
                        }
                    }
                

                //添加Title以及设置Portlet显示情况
                if (portletControl is Portlet)
                {
                    Portlet portlet = (Portlet)portletControl;
                    // Edit mode is passed on before wrapping so the portlet has it whatever
                    // container surrounds it.
                    portlet.EditMode = EditMode;

                    if( portlet.ShowContainer )
                    {
                        // From here portletControl is the container returned by ApplyPortletSkin,
                        // or the portlet itself when the container name is "{none}".
                        portletControl = ApplyPortletSkin(portletControl, portlet.ContainerName);
                    }
                                        
                    if (portletControl is PortletContainer)
                    {
                        PortletContainer portletContainer = (PortletContainer)portletControl;

                        // The title falls back from the portlet's Title to the PortletName of its
                        // row; with both empty, say Title "" and PortletName null, the title bar
                        // is hidden even though ShowTitle is true.
                        portletContainer.TitleBarVisible = portlet.ShowTitle;
                        if (portlet.ShowTitle)
                        {
                            string title = portlet.Title;

                            if (string.IsNullOrEmpty(title))
                            {
                                title = portletObject.PortletName;
                            }
                            if (string.IsNullOrEmpty(title))
                            {
                                portletContainer.TitleBarVisible = false;
                            }
                            else
                            {
                                portletContainer.PortletTitle = title;
                            }
                        }
                    }
                }

                //为当前页加上编辑菜单,and Initialize the PortletEditMenu::
                if (EditMode)
                {
                    // The menu gets the page row, the pane names and this builder; it goes first
                    // inside the container's Portlet pane, above the portlet, or first inside an
                    // unwrapped control.
                    PortletEditMenu editMenu = new PortletEditMenu(pagePortletObject, paneNames, this);
                    if (portletControl is PortletContainer)
                    {
                        Control panel = portletControl.FindControl("Portlet");
                        panel.Controls.AddAt(0, editMenu);
                    }
                    else
                    {
                        portletControl.Controls.AddAt(0, editMenu);
                    }                    
                }

                // Only the outermost control, container or portlet, receives the generated ID.
                AddControlToContainer(paneControl, portletControl);
            }            
        }

        /// <summary>
        /// Generate the hierarchy of the PanelS
        /// </summary>
        /// <param name="c">
        /// generate the paneNames in the control c.
        /// </param>
        /// <returns></returns>
        public static List<String> GeneratePaneNameList(Control c)
        {
            // Only direct children are checked; literal markup and children with an empty ClientID
            // are skipped, and nested controls are not listed.
            List<String> paneNames = new List<String>(8);
            foreach (Control childControl in c.Controls)
            {
                if (childControl is LiteralControl)
                    continue;

                if (String.IsNullOrEmpty(childControl.ClientID))
                    continue;

                paneNames.Add(childControl.ClientID);
            }
            return paneNames;
        }

        /// <summary>
        /// Parses a layout template; one that does not begin with a directive is parsed behind
        /// &lt;%@ Control LinePragmas="false" %&gt;, without which Mono's ParseControl cannot compile it.
        /// </summary>
        public static Control ParseLayoutTemplate(Page page, string template)
        {
            // Leading whitespace is ignored, so "  <%@ Control %>..." is parsed as given while
            // "<div>..." gets the directive put in front; a null template throws.
            if (!template.TrimStart().StartsWith("<%@"))
            {
                template = "<%@ Control LinePragmas=\"false\" %>" + template;
            }
            return page.ParseControl(template);
        }

        #endregion

        #region 加载PortletControl
        /// <summary>
        /// 加载Portlet控件，并显示容器
        /// </summary>
        /// <param name="portlet"></param>
        /// <returns></returns>
        public Control LoadPortletControl(PortletObject portlet)
        {

            string path = portlet.PortletPath;
            // Resolved under the user's skin, then the default skin; a file missing from both
            // throws.
            string controlPath = BuildControlPath(path);

            // Keeps only the directory in front of the portlet path, so "~\Skins\blue\" for
            // "~\Skins\blue\mod.ascx" and "mod.ascx"; CaldeRiaUserControl reads it while the
            // control is built.
            TempAppRelativeTemplateSourceDirectory = controlPath.Substring(0, controlPath.Length - path.Length);

            // Creating the control runs CaldeRiaUserControl's constructor, which reads the
            // directory just stored.
            Control portletControl = Page.LoadControl(controlPath);
            if (portletControl is System.Web.UI.PartialCachingControl)
            {
                // An output-cached portlet comes back wrapped; the inner control is unwrapped when
                // it was created, else the wrapper itself is placed.
                portletControl = ((System.Web.UI.PartialCachingControl)portletControl).CachedControl ?? portletControl;
            }
            
            return portletControl;
        }

        private void AddControlToContainer(Control con, Control control)
        {
            // The ID is set even when con is null, in which case the control is named but not
            // placed.
            SetControlID(control);
            if (con != null)
            {
                con.Controls.Add(control);
            }
        }

        /// <summary>
        /// 保证Control之中的名字不重复
        /// </summary>
        /// <param name="control"></param>
        private void SetControlID(Control control)
        {
            // IDs run CS0, CS1 and so on within one build, so sibling portlets never share one;
            // Refresh restarts at CS0 after clearing Container.
            control.ID = string.Format("CS{0}", _NameIndex);
            ++_NameIndex;
        }

        #endregion

        #region 动态定义容器皮肤
        private HybridDictionary ContainerCSS
        {
            get
            {
                if (containerCssDictionary == null)
                {
                    // Keys are case-sensitive, so two spellings of one path that differ only in
                    // case are linked twice.
                    containerCssDictionary = new HybridDictionary(false);
                }
                return containerCssDictionary;
            }
        }

        private Control ApplyPortletSkin(Control control, string name)
        {
            string containerName = name;
            // An empty container name means "default"; "{none}" in any letter case leaves the
            // portlet unwrapped and adds no CSS.
            if (string.IsNullOrEmpty(containerName))
            {
                containerName = "default";
            }

            if (containerName.Equals("{none}", StringComparison.OrdinalIgnoreCase))
            {
                return control;
            }

            //Load the config:
            string containerPath = PortletTemplateCache.Instance[containerName].TemplateFilePath;
            // The template path comes from PortletTemplateCache by container name and is resolved
            // under the user's skin or the default skin; missing from both throws.
            containerPath = BuildContainerPath(containerPath);
            
            // The CSS file sits beside the template with ".css" appended, so box.ascx gives
            // box.ascx.css; it is recorded for ApplyStyleSheets to link.
            string containerCssFile = GetCSSFilePath(containerPath);

            //Add the container css file:
            ContainerCSS[containerCssFile] = containerCssFile;

            Control container = Page.LoadControl(containerPath);
            if (container == null)
            {
                throw new Exception("");
            }

            // The template must contain a control with ID Portlet; the portlet is moved into it
            // and told its container, and the container goes back to the caller to be placed in
            // the pane.
            Control portletPane = container.FindControl("Portlet");
            portletPane.Controls.Add(control);

            ((Portlet)control).PortletContainer = (PortletContainer)container;

            return container;
        }

        private string GetCSSFilePath(string templateFilePath)
        {
            return templateFilePath + ".css";
        }

        private string BuildContainerPath(string path)
        {
            // Same lookup as BuildControlPath, but under each skin's Container folder.
            string resultpath = FileUtilityService.Combine("~\\Skins", this.SkinName, "Container", path);
            string syspath = Page.Server.MapPath(resultpath);
            if (!FileUtilityService.TestFileExists(syspath))
            {
                //pick the default skin's file:
                resultpath = FileUtilityService.Combine("~\\Skins", "default", "Container", path);
                syspath = Page.Server.MapPath(resultpath);
                if (!FileUtilityService.TestFileExists(syspath))
                {
                    throw new Exception("The module must supported default skin!");
                }
            }

            return resultpath;
        }

        private string BuildControlPath(string path)
        {
            // Tries the user's skin folder first, then the default skin; a file in neither throws
            // instead of returning an empty path as stylesheets do.
            string resultpath = FileUtilityService.Combine("~\\Skins", this.SkinName, path);
            string syspath = Page.Server.MapPath(resultpath);
            if (!FileUtilityService.TestFileExists(syspath))
            {
                //pick the default skin's file:
                resultpath = FileUtilityService.Combine("~\\Skins", "default", path);
                syspath = Page.Server.MapPath(resultpath);
                if (!FileUtilityService.TestFileExists(syspath))
                {
                    throw new Exception("The module must supported default skin!");
                }
            }
            return resultpath;
        }
        #endregion
        
        #region page setting
        /// <summary>
        /// 加载页面的设置
        /// </summary>
        /// <param name="setting"></param>
        public IDictionary LoadSettings(string setting)
        {
            // A fresh dictionary each call, so an empty setting clears what an earlier call
            // loaded.
            settingDictionary = new Hashtable(8);

            if (String.IsNullOrEmpty(setting))
                return settingDictionary;

            // ObjectStateFormatter reads the string in ASP.NET view-state format; a result that is
            // not an IDictionary leaves settingDictionary and the return value null.
            ObjectStateFormatter formatter = new ObjectStateFormatter();
            object obj = formatter.Deserialize(setting);
            settingDictionary = obj as IDictionary;
            return settingDictionary;
        }

        private object GetPagePortletSetting(Guid id)
        {
            if (settingDictionary != null)
            {
                // Keys are boxed Guids matched by value; a missing key and a null dictionary both
                // give null.
                if (settingDictionary.Contains(id))
                {
                    return settingDictionary[id];
                }
            }
            return null;
        }

        #endregion

        #region IRefreshable Members

        public void Refresh()
        {
            // The ID counter and control list are reset so the rebuild starts like a first build.
            this._NameIndex = 0;
            UserControlsInPage.Clear();
            // The stylesheet links of the last build are taken out; the rebuild links them anew.
            foreach (Control link in styleSheetLinks)
            {
                Page.Header.Controls.Remove(link);
            }
            styleSheetLinks.Clear();
            // Dropped so ApplyPortletSkin collects container CSS from the rebuilt portlets only.
            containerCssDictionary = null;
            // The page row is read again by its ID so pane and portlet changes made since the last
            // build appear; Container is emptied before InitializePage refills it.
            PageObject = CSObject<PageObject, Guid>.Read(PageObject.PageID);
            Container.Controls.Clear();
            InitializePage();
        }

        #endregion
    }
}
