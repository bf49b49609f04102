<%@ Control Language="C#" Inherits="CaldeRia.WebApplication.Modules.Core.Admin.SiteSetting" %>
<cc:PropertyGrid ID="PropertyGrid1" runat="server" />
<asp:Button ID="btnSave" runat="server" Text="Save" />
