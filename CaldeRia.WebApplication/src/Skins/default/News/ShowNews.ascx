<%@ Control Language="C#" Inherits="CaldeRia.WebApplication.News.ShowNews" %>
<h3><asp:Label ID="lblTitle" runat="server" /></h3>
<asp:Label ID="lblContent" runat="server" />
