-- CaldeRia portal schema (SQLite). Columns are named as the entity properties.
-- Guid: TEXT in lowercase "D" form; DateTime: TEXT; bool/int/short/long: INTEGER.
CREATE TABLE T_Roles (RoleID TEXT PRIMARY KEY, RoleName TEXT, Description TEXT);
CREATE TABLE T_Users (UserID TEXT PRIMARY KEY, UserName TEXT, LoweredUserName TEXT, Password TEXT,
  PasswordQuestion TEXT, PasswordAnswer TEXT, Email TEXT, RegisterDate TEXT, LastVisitedDate TEXT,
  IsLocked INTEGER, Property TEXT);
CREATE TABLE T_UserInRole (RoleID TEXT, UserID TEXT, PRIMARY KEY (RoleID, UserID));
CREATE TABLE T_Resources (ResourceID TEXT PRIMARY KEY, InnerResourceID TEXT, ParentResourceID TEXT,
  ResourceName TEXT, Description TEXT, ResourceType TEXT);
CREATE TABLE T_RoleResource (RoleID TEXT, ResourceID TEXT, Permission INTEGER, PRIMARY KEY (RoleID, ResourceID));
CREATE TABLE T_PermissionDescriptor (ID TEXT PRIMARY KEY, DescriptorName TEXT, DescriptorType TEXT,
  ResourceType TEXT, ActionType TEXT);
CREATE TABLE T_Layouts (LayoutID TEXT PRIMARY KEY, LayoutName TEXT, FriendlyLayoutName TEXT, ImageFile TEXT,
  LayouTemplate TEXT);
CREATE TABLE T_Pages (PageID TEXT PRIMARY KEY, PageName TEXT, Title TEXT, LayoutID TEXT, Description TEXT,
  PageSetting TEXT, Template TEXT);
CREATE TABLE T_Modules (ModuleID TEXT PRIMARY KEY, ModuleName TEXT, ModuleDescription TEXT, Author TEXT,
  Version TEXT, InstallDirectory TEXT);
CREATE TABLE T_Portlets (PortletID TEXT PRIMARY KEY,
  ModuleID TEXT REFERENCES T_Modules (ModuleID) ON DELETE CASCADE,
  PortletName TEXT, PortletDescription TEXT, PortletPath TEXT, TimesLimited INTEGER);
CREATE TABLE T_PagePortlets (PagePortletID TEXT PRIMARY KEY, PageID TEXT,
  PortletID TEXT REFERENCES T_Portlets (PortletID) ON DELETE CASCADE,
  PortletTemplateName TEXT, PaneName TEXT, Align TEXT, VAlign TEXT, InsertOrder INTEGER);
CREATE TABLE T_PortletNavigation (NavigationName TEXT PRIMARY KEY, PageID TEXT);
CREATE TABLE T_PortletTemplates (TemplateID TEXT PRIMARY KEY, CodeName TEXT, FriendlyName TEXT, TemplateFilePath TEXT);
CREATE TABLE T_SiteMap (NodeKey TEXT PRIMARY KEY, Url TEXT, Title TEXT, Description TEXT, ParentNodeKey TEXT);
CREATE TABLE T_SiteSetting (ID TEXT PRIMARY KEY, RegisterKey TEXT, RegisterValue TEXT);
CREATE TABLE T_Notes (NoteID TEXT PRIMARY KEY, NoteTitle TEXT, NoteContent TEXT);
CREATE TABLE T_NewsCategories (CategoryID TEXT PRIMARY KEY, CategoryName TEXT);
CREATE TABLE T_NewsContents (NewsID TEXT PRIMARY KEY, NewsTitle TEXT, NewsSummary TEXT, NewsContent TEXT,
  Author TEXT, CategoryID TEXT, PostDate TEXT);
