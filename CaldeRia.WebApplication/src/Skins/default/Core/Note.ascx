<%@ Control Language="C#" Inherits="CaldeRia.WebApplication.Modules.Core.Note" %>
<asp:Label ID="lblNote" runat="server" />
