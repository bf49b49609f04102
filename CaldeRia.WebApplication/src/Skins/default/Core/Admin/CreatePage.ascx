<%@ Control Language="C#" Inherits="CaldeRia.WebApplication.Modules.Core.Admin.CreatePage" %>
Module <asp:DropDownList ID="ddlModules" runat="server" AutoPostBack="true" />
Portlet <asp:DropDownList ID="ddlPortlets" runat="server" />
Pane <asp:DropDownList ID="ddlPanes" runat="server" />
<asp:Button ID="btnAdd" runat="server" Text="Add" />
<cc:AreaHolder ID="pageAreaHolder" runat="server" />
