<%@ Control Language="C#" Inherits="CaldeRia.WebApplication.Modules.Core.Admin.PermissionManager" %>
<cc:TreeGrid ID="treeGrid" runat="server" TreeNodeTextField="ResourceName">
  <Columns>
    <cc:TreeGridColumn>
      <ItemTemplate>
        <asp:Label ID="resourceType" runat="server" CssClass="hidden" Text='<%# Eval("ResourceType") %>' />
        <asp:Label ID="resourceID" runat="server" CssClass="hidden" Text='<%# Eval("ResourceID") %>' />
        <asp:PlaceHolder ID="permissionPanel" runat="server" />
      </ItemTemplate>
    </cc:TreeGridColumn>
  </Columns>
</cc:TreeGrid>
<asp:Button ID="btnUpdateAll" runat="server" Text="Update all" />
