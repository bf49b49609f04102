<%@ Control Language="C#" Inherits="CaldeRia.WebApplication.Modules.Core.Left" %>
<asp:SiteMapDataSource ID="SiteMapDataSource1" runat="server" ShowStartingNode="false" />
<asp:Menu ID="Menu1" runat="server" DataSourceID="SiteMapDataSource1" StaticDisplayLevels="1" />
