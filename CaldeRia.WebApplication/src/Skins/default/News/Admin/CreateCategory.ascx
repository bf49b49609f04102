<%@ Control Language="C#" Inherits="CaldeRia.WebApplication.Modules.News.Admin.CreateCategory" %>
Category name <asp:TextBox ID="txtCategoryName" runat="server" />
<asp:Button ID="btnCreate" runat="server" Text="Save" />
