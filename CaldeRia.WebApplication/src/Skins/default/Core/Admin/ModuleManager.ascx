<%@ Control Language="C#" Inherits="CaldeRia.WebApplication.Modules.Core.Admin.ModuleManager" %>
<asp:HyperLink ID="hlnkCreateModule" runat="server" NavigateUrl="~/CaldeRia_Core_Admin_CreateModule.portlet.aspx" Text="New module" />
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false">
  <Columns>
    <asp:BoundField DataField="ModuleName" HeaderText="Name" />
    <asp:BoundField DataField="Version" HeaderText="Version" />
    <asp:BoundField DataField="InstallDirectory" HeaderText="Directory" />
    <asp:TemplateField><ItemTemplate>
      <asp:HyperLink runat="server" Text="Edit" NavigateUrl='<%# "~/CaldeRia_Core_Admin_CreateModule.portlet.aspx?moduleid=" + Eval("ModuleID") %>' />
      <asp:HyperLink runat="server" Text="Portlets" NavigateUrl='<%# "~/CaldeRia_Core_Admin_ConfigPortlets.portlet.aspx?moduleid=" + Eval("ModuleID") %>' />
      <asp:LinkButton runat="server" Text="Delete" CommandName="DeleteModule" CommandArgument='<%# Eval("ModuleID") %>' />
    </ItemTemplate></asp:TemplateField>
  </Columns>
</asp:GridView>
