/*
 * Edits one note through a portlet form, keyed by the noteid query string. On first load the title
 * and content are copied into the text boxes; the create button copies them back and saves.
 * Without noteid the button creates a note with a fresh Guid, so each such click inserts another
 * note.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CaldeRia.Core.ObjectEntity;
using Activa.CoolStorage;

namespace CaldeRia.WebApplication.Modules.Core.Admin
{
 [CaldeRia.Core.NavigationPortlet("CaldeRia_Core_Admin_CreateNote")]
 public class CreateNote : CaldeRia.Core.UI.Portlet
 {
     protected TextBox txtTitle;
     protected TextBox txtContent;
     protected Button btnCreate;

     protected override void OnInit(EventArgs e)
     {
         this.Load += new EventHandler(CreateNote_Load);

         btnCreate.Click += new EventHandler(ButtonCreate_Click);

         base.OnInit(e);
     }

     private void ButtonCreate_Click(Object sender, EventArgs e)
     {
         NoteObject note = null;
         String idString = Request.QueryString["noteid"];

         if (string.IsNullOrEmpty(idString))
         {
             note = CSObject<NoteObject>.New();
             // The new note's key is set here from Guid.NewGuid before the save.
             note.NoteID = Guid.NewGuid();
         }
         else
         {
             note = CSObject<NoteObject, Guid>.Read(new Guid(idString));
         }

         note.NoteTitle = txtTitle.Text;
         note.NoteContent = txtContent.Text;
         note.Save();
     }

     private void CreateNote_Load(Object sender, EventArgs e)
     {
         // Skipped on postback so the typed text reaches ButtonCreate_Click instead of being
         // overwritten from the stored note.
         if (!IsPostBack)
         {
             BindNote();
         }
     }

     private void BindNote()
     {
       String idString = Request.QueryString["noteid"];
       if(string.IsNullOrEmpty(idString))return;

       Guid id = new Guid(idString);

       NoteObject note = CSObject<NoteObject, Guid>.Read(id);

       txtTitle.Text = note.NoteTitle;
       txtContent.Text = note.NoteContent;
     }
 }
}
