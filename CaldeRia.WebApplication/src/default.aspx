<%@ Page Language="C#" Inherits="CaldeRia.WebApplication.Default" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>CaldeRia</title></head>
<body><form id="form1" runat="server"></form></body>
</html>
