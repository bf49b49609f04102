/*
 * Shows one stored note that is chosen through a portlet setting. NoteID lives in the portlet's
 * Setting store and is edited with NoteEditor, a drop-down filled from all stored notes. On first
 * load the note is read and its content and title are displayed. If the read fails or returns
 * null, a prompt to select a note is shown instead.
 */
using System;
using System.Collections.Generic;
using CaldeRia.Core.UI;
using CaldeRia.Core.Attributes;
using CaldeRia.WebControls;
using CaldeRia.Core.ObjectEntity;
using Activa.CoolStorage;
using System.Web.UI.WebControls;

namespace CaldeRia.WebApplication.Modules.Core
{
    public partial class Note : Portlet
    {
        [PortletSetting]
        [PropertyEditor(typeof(NoteEditor))]
        public Guid NoteID
        {
            get
            {
                object val = Setting["NoteID"];
                // A missing setting yields Guid.Empty, and a stored value is cast straight to
                // Guid.
                return (val == null) ? Guid.Empty : (System.Guid)val;
            }
            set
            {
                Setting["NoteID"] = value;
            }
        }

        protected override void OnInit(EventArgs e)
        {
            this.Load+=new EventHandler(Note_Load);

            base.OnInit(e);
        }

        private void Note_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                BindNote();
            }
        }

        private void BindNote()
        {
            NoteObject note = null;
            // Any exception from the read is caught and note stays null, so a failed read shows
            // the same prompt as a missing note.
            try
            {
                note = NoteObject.Read(NoteID);
            }
            catch{}
            if (note == null)
            {
                lblNote.Text = "Please select note";
            }
            else
            {
                lblNote.Text = note.NoteContent;
                // The note's title replaces the portlet's own title.
                this.Title = note.NoteTitle;
            }
        }
    }

    public class NoteEditor : DropDownPropertyEditor
    {
        public override void Prepare()
        {
            CSList<NoteObject> notes = NoteObject.List();
            // Clearing first keeps repeated Prepare calls from adding duplicate items. Each item
            // shows the note title and carries the note ID as its Guid string.
            this.Items.Clear();

            foreach (NoteObject note in notes)
            {
                ListItem item = new ListItem(note.NoteTitle, note.NoteID.ToString());
                this.Items.Add(item);
            }
        }
    }
}
