<%@ Page Language="C#" Inherits="CaldeRia.WebApplication.Error" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Error</title></head>
<body><form id="form1" runat="server"><h2>Error</h2><pre><asp:Label ID="msgLabel" runat="server" /></pre></form></body>
</html>
