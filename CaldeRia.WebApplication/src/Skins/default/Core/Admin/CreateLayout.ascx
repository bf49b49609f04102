<%@ Control Language="C#" Inherits="CaldeRia.WebApplication.Modules.Core.Admin.CreateLayout" %>
<table>
<tr><td>Name</td><td><asp:TextBox ID="txtLayoutName" runat="server" /></td></tr>
<tr><td>Friendly name</td><td><asp:TextBox ID="txtFriendlyLayoutName" runat="server" /></td></tr>
<tr><td>Template</td><td><asp:TextBox ID="txtLayoutTemplate" runat="server" TextMode="MultiLine" Rows="10" Columns="70" /></td></tr>
<tr><td>Image file</td><td><asp:TextBox ID="txtImageFile" runat="server" /></td></tr>
</table>
<asp:Button ID="btnCreate" runat="server" Text="Save" />
