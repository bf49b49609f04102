<%@ Control Language="C#" Inherits="CaldeRia.WebApplication.Modules.News.Admin.CreateNews" %>
<table>
<tr><td>Category</td><td><asp:DropDownList ID="dpdCategory" runat="server" /></td></tr>
<tr><td>Title</td><td><asp:TextBox ID="txtTitle" runat="server" Columns="60" /></td></tr>
<tr><td>Summary</td><td><asp:TextBox ID="txtSummary" runat="server" TextMode="MultiLine" Rows="3" Columns="60" /></td></tr>
<tr><td>Content</td><td><asp:TextBox ID="txtContent" runat="server" TextMode="MultiLine" Rows="10" Columns="60" /></td></tr>
</table>
<asp:Button ID="btnCreate" runat="server" Text="Save" />
