<%@ Control Language="C#" Inherits="CaldeRia.WebApplication.Modules.Core.Admin.CreateModule" %>
<table>
<tr><td>Name</td><td><asp:TextBox ID="txtName" runat="server" />
  <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtName" ErrorMessage="*" ValidationGroup="Module" /></td></tr>
<tr><td>Description</td><td><asp:TextBox ID="txtDescription" runat="server" />
  <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtDescription" ErrorMessage="*" ValidationGroup="Module" /></td></tr>
<tr><td>Author</td><td><asp:TextBox ID="txtAuthor" runat="server" />
  <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="txtAuthor" ErrorMessage="*" ValidationGroup="Module" /></td></tr>
<tr><td>Version</td><td><asp:TextBox ID="txtVersion" runat="server" />
  <asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="txtVersion" ErrorMessage="*" ValidationGroup="Module" /></td></tr>
<tr><td>Install directory</td><td><asp:TextBox ID="txtDirectory" runat="server" />
  <asp:DropDownList ID="dpdDirectory" runat="server" AutoPostBack="true" />
  <asp:RequiredFieldValidator ID="RequiredFieldValidator5" runat="server" ControlToValidate="txtDirectory" ErrorMessage="*" ValidationGroup="Module" /></td></tr>
</table>
<asp:Button ID="btnCreate" runat="server" Text="Save" ValidationGroup="Module" />
