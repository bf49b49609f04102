<%@ Control Language="C#" Inherits="CaldeRia.WebApplication.Modules.Core.Header" %>
<asp:Image ID="logo" runat="server" AlternateText="CaldeRia" ImageUrl="~/Skins/default/CSS/logo.svg" />
