/*
 * Edits one layout record from a portlet form. On first load the four text boxes are filled from
 * the record whose id is in the layoutid query string, and the create button writes the boxes back
 * and saves. Both paths read the same query-string key, so a missing key gives an empty form whose
 * save adds a new record. Reads and writes go through the CoolStorage CSObject API.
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
 [CaldeRia.Core.NavigationPortlet("CaldeRia_Core_Admin_CreateLayout")]
 public class CreateLayout : CaldeRia.Core.UI.Portlet
 {
     protected TextBox txtLayoutName;
     protected TextBox txtFriendlyLayoutName;
     protected TextBox txtLayoutTemplate;
     protected TextBox txtImageFile;
     protected Button btnCreate;

     protected override void OnInit(EventArgs e)
     {
         this.Load += new EventHandler(CreateLayout_Load);

         btnCreate.Click += new EventHandler(ButtonCreate_Click);

         base.OnInit(e);
     }

     private void ButtonCreate_Click(Object sender, EventArgs e)
     {
         String layoutIdString = Request.QueryString["layoutid"];
         LayoutObject layout = null;

         // With no layoutid a new unsaved record is created; otherwise the existing one is read,
         // and new Guid throws FormatException if the value is not a valid GUID.
         if (string.IsNullOrEmpty(layoutIdString))
         {
             layout = CSObject<LayoutObject>.New();
         }
         else
         {
             layout = CSObject<LayoutObject, Guid>.Read(new Guid(layoutIdString));
         }

         layout.LayoutName = txtLayoutName.Text;
         layout.FriendlyLayoutName = txtFriendlyLayoutName.Text;
         layout.LayouTemplate = txtLayoutTemplate.Text;
         layout.ImageFile = txtImageFile.Text;

         layout.Save();
     }

     private void CreateLayout_Load(Object sender, EventArgs e)
     {
         // Binding only on the first request keeps the user's edited text on postback, since Load
         // runs before the Click handler that reads the boxes back.
         if (!IsPostBack)
         {
             TryBindLayoutObject();
         }
     }

     private void TryBindLayoutObject()
     {
         String layoutIdString = Request.QueryString["layoutid"];

         if (string.IsNullOrEmpty(layoutIdString))
         {
             return;
         }

         LayoutObject layout = CSObject<LayoutObject, Guid>.Read(new Guid(layoutIdString));

         txtLayoutName.Text = layout.LayoutName;
         txtFriendlyLayoutName.Text = layout.FriendlyLayoutName;
         txtLayoutTemplate.Text = layout.LayouTemplate;
         txtImageFile.Text = layout.ImageFile;
     }
 }
}
