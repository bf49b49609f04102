<%@ Control Language="C#" Inherits="CaldeRia.WebApplication.Modules.News.NewsList" %>
<asp:Repeater ID="rptNews" runat="server">
  <HeaderTemplate><ul></HeaderTemplate>
  <ItemTemplate><li><asp:HyperLink runat="server" Text='<%# Eval("NewsTitle") %>' NavigateUrl='<%# "~/CaldeRia_News_ShowNews.portlet.aspx?newsid=" + Eval("NewsID") %>' /> <%# Eval("NewsSummary") %></li></ItemTemplate>
  <FooterTemplate></ul></FooterTemplate>
</asp:Repeater>
<asp:HyperLink ID="hlnkMore" runat="server" NavigateUrl="~/default.aspx?tabname=CaldeRia.News" Text="More news" />
