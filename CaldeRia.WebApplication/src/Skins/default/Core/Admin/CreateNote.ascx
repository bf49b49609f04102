<%@ Control Language="C#" Inherits="CaldeRia.WebApplication.Modules.Core.Admin.CreateNote" %>
Title<br /><asp:TextBox ID="txtTitle" runat="server" Columns="60" /><br />
Content<br /><asp:TextBox ID="txtContent" runat="server" TextMode="MultiLine" Rows="8" Columns="60" /><br />
<asp:Button ID="btnCreate" runat="server" Text="Save" />
