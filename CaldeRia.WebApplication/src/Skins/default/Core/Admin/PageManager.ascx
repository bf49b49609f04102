<%@ Control Language="C#" Inherits="CaldeRia.WebApplication.Modules.Core.Admin.PageManager" %>
<asp:HyperLink ID="hlnkNewPage" runat="server" NavigateUrl="~/CaldeRia_Core_Admin_ChooseLayout.portlet.aspx" Text="New page" />
<asp:GridView ID="tabGridView" runat="server" AutoGenerateColumns="false">
  <Columns>
    <asp:BoundField DataField="PageName" HeaderText="Name" />
    <asp:BoundField DataField="Title" HeaderText="Title" />
    <asp:TemplateField><ItemTemplate>
      <asp:HyperLink runat="server" Text="View" NavigateUrl='<%# "~/default.aspx?pageid=" + Eval("PageID") %>' />
      <asp:HyperLink runat="server" Text="Edit" NavigateUrl='<%# "~/CaldeRia_Core_Admin_ChooseLayout.portlet.aspx?editpageid=" + Eval("PageID") %>' />
      <asp:HyperLink runat="server" Text="Portlets" NavigateUrl='<%# "~/CaldeRia_Core_Admin_CreatePage.portlet.aspx?editpageid=" + Eval("PageID") %>' />
    </ItemTemplate></asp:TemplateField>
  </Columns>
</asp:GridView>
