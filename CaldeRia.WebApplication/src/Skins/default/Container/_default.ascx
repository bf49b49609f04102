<%@ Control Language="C#" Inherits="CaldeRia.WebApplication.Templates._default" %>
<div class="portlet">
  <div id="TitleBar" runat="server" class="portlet-title"><asp:Label ID="Title" runat="server" /></div>
  <div class="portlet-body"><asp:PlaceHolder ID="Portlet" runat="server" /></div>
</div>
