<%@ Control Language="C#" Inherits="CaldeRia.WebApplication.Modules.Core.Admin.UserManager" %>
<asp:GridView ID="userGridView" runat="server" AutoGenerateColumns="false">
  <Columns>
    <asp:BoundField DataField="UserName" HeaderText="User" />
    <asp:BoundField DataField="Email" HeaderText="E-mail" />
    <asp:TemplateField><ItemTemplate><asp:HyperLink runat="server" Text="Roles" NavigateUrl='<%# "~/CaldeRia_Core_Admin_SetUserRole.portlet.aspx?userid=" + Eval("UserID") %>' /></ItemTemplate></asp:TemplateField>
  </Columns>
</asp:GridView>
