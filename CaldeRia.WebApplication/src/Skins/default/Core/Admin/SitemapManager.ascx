<%@ Control Language="C#" Inherits="CaldeRia.WebApplication.Modules.Core.Admin.SitemapManager" %>
<cc:TreeGrid ID="sitemapTreeGrid" runat="server" TreeNodeTextField="Title" TreeNodeValueField="NodeKey">
  <Columns>
    <cc:TreeGridColumn><ItemTemplate><%# Eval("Url") %></ItemTemplate></cc:TreeGridColumn>
    <cc:TreeGridColumn>
      <ItemTemplate>
        <asp:HyperLink runat="server" Text="Edit" NavigateUrl='<%# "~/CaldeRia_Core_Admin_SitemapManager.portlet.aspx?key=" + HttpUtility.UrlEncode((string)Eval("NodeKey")) %>' />
        <asp:LinkButton runat="server" Text="Delete" CommandName="DeleteSitemap" CommandArgument='<%# Eval("NodeKey") %>' />
      </ItemTemplate>
    </cc:TreeGridColumn>
  </Columns>
</cc:TreeGrid>
<asp:Button ID="btnRefresh" runat="server" Text="Refresh menus" />
<h4>Add or edit a node</h4>
<table>
<tr><td>Parent</td><td><asp:TreeView ID="tvMap" runat="server" /><asp:TextBox ID="txtParentNodeKey" runat="server" /></td></tr>
<tr><td>Key</td><td><asp:TextBox ID="txtNodeKey" runat="server" /></td></tr>
<tr><td>Title</td><td><asp:TextBox ID="txtTitle" runat="server" /></td></tr>
<tr><td>Url</td><td><cc:ComboBox ID="cbbUrl" runat="server" /></td></tr>
<tr><td>Description</td><td><asp:TextBox ID="txtDescription" runat="server" /></td></tr>
</table>
<asp:Button ID="btnOK" runat="server" Text="Save" />
<asp:HyperLink runat="server" NavigateUrl="~/CaldeRia_Core_Admin_SitemapManager.portlet.aspx" Text="New node" />
