<%@ Control Language="C#" Inherits="CaldeRia.WebApplication.Modules.Core.Admin.LayoutManager" %>
<asp:HyperLink runat="server" NavigateUrl="~/CaldeRia_Core_Admin_CreateLayout.portlet.aspx" Text="New layout" />
<asp:GridView ID="gvLayout" runat="server" AutoGenerateColumns="false">
  <Columns>
    <asp:BoundField DataField="LayoutName" HeaderText="Name" />
    <asp:BoundField DataField="FriendlyLayoutName" HeaderText="Friendly name" />
    <asp:TemplateField><ItemTemplate><asp:HyperLink runat="server" Text="Edit" NavigateUrl='<%# "~/CaldeRia_Core_Admin_CreateLayout.portlet.aspx?layoutid=" + Eval("LayoutID") %>' /></ItemTemplate></asp:TemplateField>
  </Columns>
</asp:GridView>
