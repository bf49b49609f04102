<%@ Control Language="C#" Inherits="CaldeRia.WebApplication.News.Admin.NewsManager" %>
<asp:HyperLink ID="hlnkCreateNews" runat="server" NavigateUrl="~/CaldeRia_News_Admin_CreateNews.portlet.aspx" Text="New news" />
Categories <asp:DropDownList ID="dpdCategory" runat="server" />
<asp:GridView ID="gvNews" runat="server" AutoGenerateColumns="false">
  <Columns>
    <asp:BoundField DataField="NewsTitle" HeaderText="Title" />
    <asp:BoundField DataField="Author" HeaderText="Author" />
    <asp:BoundField DataField="PostDate" HeaderText="Date" />
    <asp:TemplateField><ItemTemplate>
      <asp:HyperLink runat="server" Text="View" NavigateUrl='<%# "~/CaldeRia_News_ShowNews.portlet.aspx?newsid=" + Eval("NewsID") %>' />
      <asp:HyperLink runat="server" Text="Edit" NavigateUrl='<%# "~/CaldeRia_News_Admin_CreateNews.portlet.aspx?newsid=" + Eval("NewsID") %>' />
    </ItemTemplate></asp:TemplateField>
  </Columns>
</asp:GridView>
