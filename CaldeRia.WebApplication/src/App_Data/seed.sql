-- CaldeRia portal seed. Fixed GUIDs, by first digit: 1 role, 2 user, 3 module, 4 portlet, 5 layout,
-- 6 page, 7 page portlet, 8 resource, 9 site setting, a container, b permission descriptor, c note,
-- d news category, e news. A page that hosts portlet NN as its main portlet has the id 6...00NN.
INSERT INTO T_Roles VALUES
 ('10000000-0000-0000-0000-000000000001', 'Guest', 'Visitors who are not logged in'),
 ('10000000-0000-0000-0000-000000000002', 'Administrators', 'Site administrators'),
 ('10000000-0000-0000-0000-000000000003', 'Users', 'Registered users');
-- The administrator admin, password admin, stored as "salt:hash" (CaldeRiaAuthenticationManager.HashPassword).
INSERT INTO T_Users VALUES ('20000000-0000-0000-0000-000000000001', 'admin', 'admin',
 'l1a4kIn2NNhbt/mA0BCQEg==:vgr7eEC4IMoMTInw3D+/8dPDzD5+tVIZipOBes1IIJs=', 'admin', 'admin',
 'admin@localhost', '2024-01-01 00:00:00', '2024-01-01 00:00:00', 0, '');
INSERT INTO T_UserInRole VALUES ('10000000-0000-0000-0000-000000000002', '20000000-0000-0000-0000-000000000001');

INSERT INTO T_Modules VALUES
 ('30000000-0000-0000-0000-000000000001', 'Core', 'Portal core portlets', 'CaldeRia', '1.0', 'Core'),
 ('30000000-0000-0000-0000-000000000002', 'News', 'News portlets', 'CaldeRia', '1.0', 'News');
CREATE TEMP TABLE L (N TEXT, Module TEXT, Name TEXT);
INSERT INTO L VALUES
 ('01', '1', 'Core/Header'), ('02', '1', 'Core/Left'), ('03', '1', 'Core/Login'), ('04', '1', 'Core/Note'),
 ('05', '1', 'Core/RegisterUser'), ('06', '1', 'Core/Admin/AdminSitemap'), ('07', '1', 'Core/Admin/ChooseLayout'),
 ('08', '1', 'Core/Admin/ConfigPortlets'), ('09', '1', 'Core/Admin/CreateLayout'), ('10', '1', 'Core/Admin/CreateModule'),
 ('11', '1', 'Core/Admin/CreateNote'), ('12', '1', 'Core/Admin/CreatePage'), ('13', '1', 'Core/Admin/LayoutManager'),
 ('14', '1', 'Core/Admin/ModuleManager'), ('15', '1', 'Core/Admin/NoteManager'), ('16', '1', 'Core/Admin/PageManager'),
 ('17', '1', 'Core/Admin/PermissionManager'), ('18', '1', 'Core/Admin/PortletSetting'), ('19', '1', 'Core/Admin/RoleManager'),
 ('20', '1', 'Core/Admin/SetUserRole'), ('21', '1', 'Core/Admin/SiteSetting'), ('22', '1', 'Core/Admin/SitemapManager'),
 ('23', '1', 'Core/Admin/UserManager'), ('24', '1', 'Core/Admin/ContainerManager'),
 ('31', '2', 'News/NewsList'), ('32', '2', 'News/ShowNews'), ('33', '2', 'News/Admin/CategoryManager'),
 ('34', '2', 'News/Admin/CreateCategory'), ('35', '2', 'News/Admin/CreateNews'), ('36', '2', 'News/Admin/NewsManager');
INSERT INTO T_Portlets SELECT '40000000-0000-0000-0000-0000000000' || N, '30000000-0000-0000-0000-00000000000' || Module,
 replace(substr(Name, instr(Name, '/') + 1), 'Admin/', ''), Name, Name || '.ascx', 0 FROM L;

INSERT INTO T_Layouts VALUES
 ('50000000-0000-0000-0000-000000000001', 'OneColumn', 'One column', '',
  '<%@ Control LinePragmas="false" %><asp:PlaceHolder ID="TopPane" runat="server" /><asp:PlaceHolder ID="ContentPane" runat="server" />'),
 ('50000000-0000-0000-0000-000000000002', 'TwoColumns', 'Two columns', '',
  '<%@ Control LinePragmas="false" %><asp:PlaceHolder ID="TopPane" runat="server" /><table class="layout"><tr><td class="side"><asp:PlaceHolder ID="LeftPane" runat="server" /></td><td><asp:PlaceHolder ID="ContentPane" runat="server" /></td></tr></table>'),
 ('50000000-0000-0000-0000-000000000003', 'ThreeColumns', 'Three columns', '',
  '<%@ Control LinePragmas="false" %><asp:PlaceHolder ID="TopPane" runat="server" /><table class="layout"><tr><td class="side"><asp:PlaceHolder ID="LeftPane" runat="server" /></td><td><asp:PlaceHolder ID="ContentPane" runat="server" /></td><td class="side"><asp:PlaceHolder ID="RightPane" runat="server" /></td></tr></table>');

-- Pages: N is the page's main portlet; Pub 1 = public (header + Left menu), 0 = admin (header + AdminSitemap).
CREATE TEMP TABLE P (N TEXT, PageName TEXT, Title TEXT, Nav TEXT, Pub INTEGER);
INSERT INTO P VALUES
 ('00', 'CaldeRia.Default', 'Home', NULL, 1),
 ('03', 'CaldeRia.Login', 'Login', 'CaldeRia_Core_Login', 1),
 ('05', 'CaldeRia.Register', 'Register', 'CaldeRia_Core_RegisterUser', 1),
 ('31', 'CaldeRia.News', 'News', NULL, 1),
 ('32', 'CaldeRia.ShowNews', 'News item', 'CaldeRia_News_ShowNews', 1),
 ('07', 'Admin.ChooseLayout', 'Page: name and layout', 'CaldeRia_Core_Admin_ChooseLayout', 0),
 ('08', 'Admin.ConfigPortlets', 'Module portlets', 'CaldeRia_Core_Admin_ConfigPortlets', 0),
 ('09', 'Admin.CreateLayout', 'Edit layout', 'CaldeRia_Core_Admin_CreateLayout', 0),
 ('10', 'Admin.CreateModule', 'Edit module', 'CaldeRia_Core_Admin_CreateModule', 0),
 ('11', 'Admin.CreateNote', 'Edit note', 'CaldeRia_Core_Admin_CreateNote', 0),
 ('12', 'Admin.CreatePage', 'Page: portlets', 'CaldeRia_Core_Admin_CreatePage', 0),
 ('13', 'Admin.Layouts', 'Layouts', 'CaldeRia_Core_Admin_LayoutManager', 0),
 ('14', 'Admin.Modules', 'Modules', 'CaldeRia_Core_Admin_ModuleManager', 0),
 ('15', 'Admin.Notes', 'Notes', NULL, 0),
 ('16', 'Admin.Pages', 'Pages', 'CaldeRia_Core_Admin_PageManager', 0),
 ('17', 'Admin.Permissions', 'Permissions', 'CaldeRia_Core_Admin_PermissionManager', 0),
 ('18', 'Admin.PortletSetting', 'Portlet settings', 'CaldeRia_Core_Admin_PortletSetting', 0),
 ('19', 'Admin.Roles', 'Roles', NULL, 0),
 ('20', 'Admin.SetUserRole', 'User roles', 'CaldeRia_Core_Admin_SetUserRole', 0),
 ('21', 'Admin.SiteSetting', 'Site settings', NULL, 0),
 ('22', 'Admin.Sitemap', 'Site map', 'CaldeRia_Core_Admin_SitemapManager', 0),
 ('23', 'Admin.Users', 'Users', 'CaldeRia_Core_Admin_UserManager', 0),
 ('24', 'Admin.Containers', 'Containers', NULL, 0),
 ('33', 'Admin.NewsCategories', 'News categories', NULL, 0),
 ('34', 'Admin.CreateCategory', 'Edit news category', 'CaldeRia_News_Admin_CreateCategory', 0),
 ('35', 'Admin.CreateNews', 'Edit news', 'CaldeRia_News_Admin_CreateNews', 0),
 ('36', 'Admin.News', 'News', NULL, 0);
INSERT INTO T_Pages SELECT '60000000-0000-0000-0000-0000000000' || N, PageName, Title,
 CASE N WHEN '00' THEN '50000000-0000-0000-0000-000000000003' ELSE '50000000-0000-0000-0000-000000000002' END, '', '', '' FROM P;
-- Placements 7...-000S-...00NN: slot 1 header (TopPane), 2 menu (LeftPane), 3 main portlet (ContentPane).
INSERT INTO T_PagePortlets SELECT '70000000-0000-0000-0001-0000000000' || N, '60000000-0000-0000-0000-0000000000' || N,
 '40000000-0000-0000-0000-000000000001', '', 'TopPane', '', '', 0 FROM P;
INSERT INTO T_PagePortlets SELECT '70000000-0000-0000-0002-0000000000' || N, '60000000-0000-0000-0000-0000000000' || N,
 CASE Pub WHEN 1 THEN '40000000-0000-0000-0000-000000000002' ELSE '40000000-0000-0000-0000-000000000006' END,
 '', 'LeftPane', '', '', 0 FROM P;
INSERT INTO T_PagePortlets SELECT '70000000-0000-0000-0003-0000000000' || N, '60000000-0000-0000-0000-0000000000' || N,
 '40000000-0000-0000-0000-0000000000' || N, '', 'ContentPane', '', '', 0 FROM P WHERE N <> '00';
INSERT INTO T_PagePortlets VALUES
 ('70000000-0000-0000-0003-000000000000', '60000000-0000-0000-0000-000000000000', '40000000-0000-0000-0000-000000000004', '', 'ContentPane', '', '', 0),
 ('70000000-0000-0000-0004-000000000000', '60000000-0000-0000-0000-000000000000', '40000000-0000-0000-0000-000000000031', '', 'ContentPane', '', '', 1),
 ('70000000-0000-0000-0005-000000000000', '60000000-0000-0000-0000-000000000000', '40000000-0000-0000-0000-000000000003', '', 'RightPane', '', '', 0);
INSERT INTO T_PortletNavigation SELECT Nav, '60000000-0000-0000-0000-0000000000' || N FROM P WHERE Nav IS NOT NULL;

-- Page resources 8...00NN; View (1) for Guest and Users on public pages, everything (7) for Administrators.
INSERT INTO T_Resources SELECT '80000000-0000-0000-0000-0000000000' || N, '60000000-0000-0000-0000-0000000000' || N,
 '00000000-0000-0000-0000-000000000000', Title, '', 'page' FROM P;
INSERT INTO T_RoleResource SELECT '10000000-0000-0000-0000-000000000002', '80000000-0000-0000-0000-0000000000' || N, 7 FROM P;
INSERT INTO T_RoleResource SELECT r.RoleID, '80000000-0000-0000-0000-0000000000' || N, 1 FROM P, T_Roles r
 WHERE Pub = 1 AND r.RoleName IN ('Guest', 'Users');
INSERT INTO T_PermissionDescriptor VALUES ('b0000000-0000-0000-0000-000000000001', 'Page', '', 'page',
 'CaldeRia.Core.Authentication.PageAction, CaldeRia.Core');

INSERT INTO T_SiteMap VALUES
 ('Home', '~/default.aspx?tabname=CaldeRia.Default', 'Home', '', ''),
 ('News', '~/default.aspx?tabname=CaldeRia.News', 'News', '', ''),
 ('Register', '~/CaldeRia_Core_RegisterUser.portlet.aspx', 'Register', '', ''),
 ('Admin', '~/default.aspx?tabname=Admin.SiteSetting', 'Admin', 'Site settings', ''),
 ('Admin.Pages', '~/CaldeRia_Core_Admin_PageManager.portlet.aspx', 'Pages', '', 'Admin'),
 ('Admin.Layouts', '~/CaldeRia_Core_Admin_LayoutManager.portlet.aspx', 'Layouts', '', 'Admin'),
 ('Admin.Modules', '~/CaldeRia_Core_Admin_ModuleManager.portlet.aspx', 'Modules', '', 'Admin'),
 ('Admin.Containers', '~/default.aspx?tabname=Admin.Containers&moduleid=30000000-0000-0000-0000-000000000001', 'Containers', '', 'Admin'),
 ('Admin.Notes', '~/default.aspx?tabname=Admin.Notes', 'Notes', '', 'Admin'),
 ('Admin.News', '~/default.aspx?tabname=Admin.News', 'News', '', 'Admin'),
 ('Admin.NewsCategories', '~/default.aspx?tabname=Admin.NewsCategories', 'News categories', '', 'Admin'),
 ('Admin.Roles', '~/default.aspx?tabname=Admin.Roles', 'Roles', '', 'Admin'),
 ('Admin.Users', '~/CaldeRia_Core_Admin_UserManager.portlet.aspx', 'Users', '', 'Admin'),
 ('Admin.Sitemap', '~/CaldeRia_Core_Admin_SitemapManager.portlet.aspx', 'Site map', '', 'Admin');

INSERT INTO T_SiteSetting VALUES
 ('90000000-0000-0000-0000-000000000001', 'SiteName', 'CaldeRia'),
 ('90000000-0000-0000-0000-000000000002', 'LoginPageUrl', '~/CaldeRia_Core_Login.portlet.aspx'),
 ('90000000-0000-0000-0000-000000000003', 'HomeUrl', '~/default.aspx'),
 ('90000000-0000-0000-0000-000000000004', 'DefaultRegisterUserRoleID', '10000000-0000-0000-0000-000000000003'),
 ('90000000-0000-0000-0000-000000000005', 'StyleSheetListString', 'default.css'),
 ('90000000-0000-0000-0000-000000000006', 'DefaultContainerName', 'default');
INSERT INTO T_PortletTemplates VALUES ('a0000000-0000-0000-0000-000000000001', 'default', 'Default', '_default.ascx');

INSERT INTO T_Notes VALUES ('c0000000-0000-0000-0000-000000000001', 'Welcome', 'Welcome to the CaldeRia portal.');
INSERT INTO T_NewsCategories VALUES ('d0000000-0000-0000-0000-000000000001', 'General');
INSERT INTO T_NewsContents VALUES ('e0000000-0000-0000-0000-000000000001', 'CaldeRia is running',
 'The portal has been installed.', 'The portal has been installed and seeded with sample content.', 'admin',
 'd0000000-0000-0000-0000-000000000001', '2024-01-01 00:00:00');
