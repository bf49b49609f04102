<%@ Control Language="C#" Inherits="CaldeRia.WebApplication.Modules.Core.RegisterUser" %>
<table>
<tr><td>User name</td><td><asp:TextBox ID="txtUserName" runat="server" />
  <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtUserName" ErrorMessage="*" ValidationGroup="Register" /></td></tr>
<tr><td>Password</td><td><asp:TextBox ID="txtPassword" runat="server" TextMode="Password" />
  <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtPassword" ErrorMessage="*" ValidationGroup="Register" /></td></tr>
<tr><td>Confirm password</td><td><asp:TextBox ID="txtConfirmPassword" runat="server" TextMode="Password" />
  <asp:Label ID="lblPassword" runat="server" /></td></tr>
<tr><td>E-mail</td><td><asp:TextBox ID="txtEmail" runat="server" />
  <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="txtEmail" ErrorMessage="*" ValidationGroup="Register" />
  <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="txtEmail" ErrorMessage="Invalid e-mail" ValidationExpression="\S+@\S+\.\S+" ValidationGroup="Register" /></td></tr>
<tr><td>Password question</td><td><asp:TextBox ID="txtPasswordQuestion" runat="server" />
  <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="txtPasswordQuestion" ErrorMessage="*" ValidationGroup="Register" /></td></tr>
<tr><td>Password answer</td><td><asp:TextBox ID="txtPasswordAnswer" runat="server" />
  <asp:RequiredFieldValidator ID="RequiredFieldValidator5" runat="server" ControlToValidate="txtPasswordAnswer" ErrorMessage="*" ValidationGroup="Register" /></td></tr>
</table>
<asp:Label ID="lblError" runat="server" ForeColor="Red" /><br />
<asp:Button ID="btnRegister" runat="server" Text="Register" ValidationGroup="Register" />
