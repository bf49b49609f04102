<%@ Control Language="C#" Inherits="CaldeRia.WebApplication.Modules.Core.Login" %>
<asp:MultiView ID="view" runat="server" ActiveViewIndex="0">
  <asp:View ID="login" runat="server">
    User name<br /><asp:TextBox ID="txtUserName" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtUserName" ErrorMessage="*" ValidationGroup="Login" /><br />
    Password<br /><asp:TextBox ID="txtPassword" runat="server" TextMode="Password" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtPassword" ErrorMessage="*" ValidationGroup="Login" /><br />
    <asp:CheckBox ID="chkRememberMe" runat="server" Text="Remember me" /><br />
    <asp:Button ID="btnLogin" runat="server" Text="Login" ValidationGroup="Login" />
    <asp:HyperLink ID="lnkRegister" runat="server" NavigateUrl="~/CaldeRia_Core_RegisterUser.portlet.aspx" Text="Register" />
  </asp:View>
  <asp:View ID="status" runat="server">
    <asp:Label ID="lblLoginStatus" runat="server" /><br />
    <asp:LinkButton ID="lnkLoginOff" runat="server" Text="Log off" CausesValidation="false" />
  </asp:View>
</asp:MultiView>
