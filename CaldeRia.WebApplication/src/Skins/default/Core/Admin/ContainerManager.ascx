<%@ Control Language="C#" Inherits="CaldeRia.WebApplication.Core.Admin.ContainerManager" %>
<h4>Installed containers</h4>
<asp:GridView ID="installedGridView" runat="server" AutoGenerateColumns="false">
  <Columns>
    <asp:BoundField DataField="CodeName" HeaderText="Code name" />
    <asp:BoundField DataField="FriendlyName" HeaderText="Name" />
    <asp:BoundField DataField="TemplateFilePath" HeaderText="Path" />
  </Columns>
</asp:GridView>
<h4>Not installed</h4>
<asp:GridView ID="notinstalledGridView" runat="server" AutoGenerateColumns="false" EmptyDataText="None">
  <Columns>
    <asp:TemplateField HeaderText="Install"><ItemTemplate><asp:CheckBox ID="chkAdd" runat="server" /></ItemTemplate></asp:TemplateField>
    <asp:TemplateField HeaderText="Path"><ItemTemplate><asp:Label ID="lblPath" runat="server" Text='<%# Eval("ContainerPath") %>' /></ItemTemplate></asp:TemplateField>
    <asp:TemplateField HeaderText="Name"><ItemTemplate><asp:TextBox ID="txtName" runat="server" /></ItemTemplate></asp:TemplateField>
    <asp:TemplateField HeaderText="Code name"><ItemTemplate><asp:TextBox ID="txtCodeName" runat="server" /></ItemTemplate></asp:TemplateField>
  </Columns>
</asp:GridView>
<asp:Button ID="btnInstall" runat="server" Text="Install" />
