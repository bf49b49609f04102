<%@ Control Language="C#" Inherits="CaldeRia.WebApplication.Modules.News.Admin.CategoryManager" %>
<asp:HyperLink ID="hlnkCreate" runat="server" NavigateUrl="~/CaldeRia_News_Admin_CreateCategory.portlet.aspx" Text="New category" />
<asp:GridView ID="gvCategory" runat="server" AutoGenerateColumns="false">
  <Columns>
    <asp:BoundField DataField="CategoryName" HeaderText="Category" />
    <asp:TemplateField><ItemTemplate><asp:HyperLink runat="server" Text="Edit" NavigateUrl='<%# "~/CaldeRia_News_Admin_CreateCategory.portlet.aspx?categoryid=" + Eval("CategoryID") %>' /></ItemTemplate></asp:TemplateField>
  </Columns>
</asp:GridView>
