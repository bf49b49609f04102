<%@ Control Language="C#" Inherits="CaldeRia.WebApplication.Modules.Core.Admin.ConfigPortlets" %>
<h4>Installed portlets</h4>
<asp:GridView ID="installedGridView" runat="server" AutoGenerateColumns="false">
  <Columns>
    <asp:BoundField DataField="PortletName" HeaderText="Name" />
    <asp:BoundField DataField="PortletPath" HeaderText="Path" />
    <asp:BoundField DataField="PortletDescription" HeaderText="Description" />
  </Columns>
</asp:GridView>
<h4>Not installed</h4>
<asp:GridView ID="notinstalledGridView" runat="server" AutoGenerateColumns="false" EmptyDataText="None">
  <Columns>
    <asp:TemplateField HeaderText="Install"><ItemTemplate><asp:CheckBox ID="chkAdd" runat="server" /></ItemTemplate></asp:TemplateField>
    <asp:TemplateField HeaderText="Path"><ItemTemplate><asp:Label ID="lblPortletPath" runat="server" Text='<%# Eval("PortletPath") %>' /></ItemTemplate></asp:TemplateField>
    <asp:TemplateField HeaderText="Name"><ItemTemplate><asp:TextBox ID="txtPortletName" runat="server" Text='<%# Eval("PortletPath") %>' /></ItemTemplate></asp:TemplateField>
    <asp:TemplateField HeaderText="Description"><ItemTemplate><asp:TextBox ID="txtDescription" runat="server" /></ItemTemplate></asp:TemplateField>
    <asp:TemplateField HeaderText="Times limited"><ItemTemplate><asp:TextBox ID="txtTabTimesLimited" runat="server" Text="0" Columns="4" /></ItemTemplate></asp:TemplateField>
  </Columns>
</asp:GridView>
<asp:Button ID="btnInstall" runat="server" Text="Install" />
