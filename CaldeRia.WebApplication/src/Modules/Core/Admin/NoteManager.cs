/*
 * Shows all notes in a grid and deletes one when a row raises the Delete command. The row command
 * handler reads the note id from the command argument, deletes that record, then rebinds so the
 * grid matches the store.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CaldeRia.Core;
using CaldeRia.Core.ObjectEntity;
using CaldeRia.Core.UI;
using Activa.CoolStorage;

namespace CaldeRia.WebApplication.Modules.Core.Admin
{
  public class NoteManager : CaldeRia.Core.UI.Portlet
  {
      protected HyperLink hlnkCreate;
      protected GridView gvNotes;

      protected override void OnInit(EventArgs e)
      {
          this.Load += new EventHandler(NoteManager_Load);
          gvNotes.RowCommand += new GridViewCommandEventHandler(GridViewNotes_RowCommand);
          // A GridView raises RowDeleting for a Delete command and throws if that event has no
          // handler, so this handler has to be attached.
          gvNotes.RowDeleting += new GridViewDeleteEventHandler(GridViewNotes_RowDeleting);

          base.OnInit(e);
      }

      private void GridViewNotes_RowCommand(Object sender, GridViewCommandEventArgs e)
      {
          String commandName = e.CommandName;

          switch (commandName)
          {
              case "Delete":
                  DeleteNote(e.CommandArgument);
                  break;
          }

          // Runs for every command name, not only Delete, so any row command reloads the full
          // list.
          BindNotes();
      }

      private void GridViewNotes_RowDeleting(Object sender, GridViewDeleteEventArgs e)
      {
          // The note is deleted by the row command; this handles the grid's own delete event.
      }

      private void DeleteNote(Object noteid)
      {
          // CommandArgument has to hold the note's Guid text; new Guid throws if it is malformed,
          // and ToString throws on null.
          Guid id = new Guid(noteid.ToString());
          NoteObject note = CSObject<NoteObject, Guid>.Read(id);
          note.Delete();
      }

      private void NoteManager_Load(Object sender, EventArgs e)
      {
          if (!IsPostBack)
          {
              BindNotes();
          }
      }

      private void BindNotes()
      {
          CSList<NoteObject> noteList = CSObject<NoteObject, Guid>.List();

          gvNotes.DataSource = noteList;
          gvNotes.DataBind();
      }
  }
}
