<%@ Control Language="C#" Inherits="CaldeRia.WebApplication.Modules.Core.Admin.AdminSitemap" %>
<asp:SiteMapDataSource ID="SiteMapDataSource1" runat="server" StartingNodeUrl="~/default.aspx?tabname=Admin.SiteSetting" />
<asp:Menu ID="Menu1" runat="server" DataSourceID="SiteMapDataSource1" StaticDisplayLevels="3" MaximumDynamicDisplayLevels="0" />
