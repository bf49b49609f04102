<%@ Control Language="C#" Inherits="CaldeRia.WebApplication.Modules.Core.Admin.RoleManager" %>
<asp:GridView ID="roleGridView" runat="server" AutoGenerateColumns="false">
  <Columns>
    <asp:BoundField DataField="RoleName" HeaderText="Role" />
    <asp:BoundField DataField="Description" HeaderText="Description" />
    <asp:TemplateField><ItemTemplate>
      <asp:LinkButton runat="server" Text="Edit" CommandName="EditRole" CommandArgument='<%# Eval("RoleID") %>' />
      <asp:LinkButton runat="server" Text="Delete" CommandName="DeleteRole" CommandArgument='<%# Eval("RoleID") %>' />
      <asp:HyperLink runat="server" Text="Permissions" NavigateUrl='<%# "~/CaldeRia_Core_Admin_PermissionManager.portlet.aspx?roleid=" + Eval("RoleID") %>' />
    </ItemTemplate></asp:TemplateField>
  </Columns>
</asp:GridView>
Role name <asp:TextBox ID="rolenameTextBox" runat="server" />
Description <asp:TextBox ID="descriptionTextBox" runat="server" />
<asp:HiddenField ID="roleidHiddenField" runat="server" />
<asp:Button ID="okButton" runat="server" Text="Create Role" />
<asp:Button ID="cancelButton" runat="server" Text="Cancel" />
