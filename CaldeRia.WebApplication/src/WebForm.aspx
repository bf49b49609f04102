<%@ Page Language="C#" Inherits="CaldeRia.WebApplication.WebForm" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>WebForm</title></head>
<body><form id="form1" runat="server">
<asp:Label ID="Label1" runat="server" Text="Label1" />
<asp:Button ID="Button1" runat="server" Text="Button" OnClick="Button1_Click" />
</form></body>
</html>
