<%@ Control Language="C#" Inherits="CaldeRia.WebApplication.Modules.Core.Admin.ChooseLayout" %>
Page name <asp:TextBox ID="txtPageName" runat="server" /><br />
Title <asp:TextBox ID="txtTitle" runat="server" /><br />
<asp:Repeater ID="layoutRepeater" runat="server">
  <ItemTemplate>
    <div><cc:GroupRadioButton ID="radio" runat="server" GroupName="layout" Text='<%# Eval("FriendlyLayoutName") %>' />
    <asp:Label ID="lblLayoutID" runat="server" CssClass="hidden" Text='<%# Eval("LayoutID") %>' /></div>
  </ItemTemplate>
</asp:Repeater>
<asp:Button ID="btnNext" runat="server" Text="Next" />
