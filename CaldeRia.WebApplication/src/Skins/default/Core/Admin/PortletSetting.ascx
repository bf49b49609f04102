<%@ Control Language="C#" Inherits="CaldeRia.WebApplication.Modules.Core.Admin.PortletSetting" %>
<cc:PropertyGrid ID="propertyGrid1" runat="server" />
<asp:Button ID="btnSaveSetting" runat="server" Text="Save" />
