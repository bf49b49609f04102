<%@ Control Language="C#" Inherits="CaldeRia.WebApplication.Modules.Core.Admin.NoteManager" %>
<asp:HyperLink ID="hlnkCreate" runat="server" NavigateUrl="~/CaldeRia_Core_Admin_CreateNote.portlet.aspx" Text="New note" />
<asp:GridView ID="gvNotes" runat="server" AutoGenerateColumns="false">
  <Columns>
    <asp:BoundField DataField="NoteTitle" HeaderText="Title" />
    <asp:TemplateField><ItemTemplate>
      <asp:HyperLink runat="server" Text="Edit" NavigateUrl='<%# "~/CaldeRia_Core_Admin_CreateNote.portlet.aspx?noteid=" + Eval("NoteID") %>' />
      <asp:LinkButton runat="server" Text="Delete" CommandName="Delete" CommandArgument='<%# Eval("NoteID") %>' />
    </ItemTemplate></asp:TemplateField>
  </Columns>
</asp:GridView>
<script runat="server">
// Mono's GridView then takes a "Delete" argument for a row index; the note is deleted by now, so leave first.
void Page_Load(object sender, EventArgs e)
{
    gvNotes.RowCommand += delegate(object s, GridViewCommandEventArgs a) { if (a.CommandName == "Delete") Response.Redirect(Request.RawUrl); };
}
</script>
