<%@ Control Language="C#" Inherits="CaldeRia.WebApplication.Modules.Core.Admin.SetUserRole" %>
User <asp:Label ID="userNameLabel" runat="server" />
<asp:CheckBoxList ID="rolesCheckBoxList" runat="server" />
<asp:Button ID="okButton" runat="server" Text="Save" />
<asp:Button ID="cancelButton" runat="server" Text="Cancel" />
