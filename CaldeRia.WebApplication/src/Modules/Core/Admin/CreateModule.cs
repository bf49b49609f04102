/*
 * Creates a module record, or edits the one named by the moduleid query value, then redirects to
 * the module manager portlet page. On the first request, the directory drop-down lists the
 * subfolders of the application's Modules folder. When editing, the text boxes are also filled
 * from the stored module. Picking a folder copies its name into the directory text box.
 */
using System;
using System.IO;
using System.Web.UI.WebControls;
using CaldeRia.Core;
using CaldeRia.Core.ObjectEntity;
using CaldeRia.Core.UI;
using Activa.CoolStorage;

namespace CaldeRia.WebApplication.Modules.Core.Admin
{
	[NavigationPortlet("CaldeRia_Core_Admin_CreateModule")]
	public class CreateModule : Portlet
	{
		protected TextBox txtName;
		protected RequiredFieldValidator RequiredFieldValidator1;
		protected TextBox txtDescription;
		protected RequiredFieldValidator RequiredFieldValidator2;
		protected TextBox txtAuthor;
		protected RequiredFieldValidator RequiredFieldValidator3;
		protected TextBox txtVersion;
		protected RequiredFieldValidator RequiredFieldValidator4;
		protected TextBox txtDirectory;
		protected RequiredFieldValidator RequiredFieldValidator5;
		protected DropDownList dpdDirectory;
		protected Button btnCreate;

		protected override void OnInit(EventArgs e)
		{
			this.Load += new EventHandler(CreateModule_Load);

			btnCreate.Click += new EventHandler(ButtonCreate_Click);

			dpdDirectory.SelectedIndexChanged += new EventHandler(DropDownListDirectory_SelectedIndexChanged);

			base.OnInit(e);
		}

		private void DropDownListDirectory_SelectedIndexChanged(object sender, EventArgs e)
		{
			txtDirectory.Text = dpdDirectory.SelectedValue;
		}

		/// <summary>
		/// Yields Guid.Empty when moduleid is missing or is not a valid GUID, so malformed input
		/// falls back to create mode instead of throwing; each access reads the query string again.
		/// </summary>
		private Guid ModuleID
		{
			get
			{
				string mid = Request.QueryString["moduleid"];

				Guid id = Guid.Empty;

				if (!string.IsNullOrEmpty(mid))
				{
					try
					{
						id = new Guid(mid);
					}
					catch
					{
						//nop
					}
				}
				return id;
			}
		}

		private void ButtonCreate_Click(object sender, EventArgs e)
		{
			ModuleObject module;

			// An empty ID means a new module; otherwise the stored module is loaded, and every
			// field is overwritten from the form before saving.
			if (ModuleID == Guid.Empty)
			{
				module = CSObject<ModuleObject>.New();
			}
			else
			{
				module = CSObject<ModuleObject, Guid>.Read(ModuleID);
			}

			module.ModuleName = txtName.Text;
			module.ModuleDescription = txtDescription.Text;
			module.Author = txtAuthor.Text;
			module.Version = txtVersion.Text;
			module.InstallDirectory = txtDirectory.Text;

			module.Save();

			Response.Redirect(string.Format("~/{0}.portlet.aspx", "CaldeRia_Core_Admin_ModuleManager"));
		}

		private void CreateModule_Load(object sender, EventArgs e)
		{
			if (!Page.IsPostBack)
			{
				BindDirectory();

				if (ModuleID != Guid.Empty)
				{
					ModuleObject module = CSObject<ModuleObject, Guid>.Read(ModuleID);

					txtName.Text = module.ModuleName;

					txtDescription.Text = module.ModuleDescription;

					txtAuthor.Text = module.Author;

					txtVersion.Text = module.Version;

					txtDirectory.Text = module.InstallDirectory;
				}
			}
		}

		private void BindDirectory()
		{
			string modulesDirectory = Path.Combine(Request.PhysicalApplicationPath, "Modules");

			DirectoryInfo di = new DirectoryInfo(modulesDirectory);

			dpdDirectory.DataSource = di.GetDirectories();

			dpdDirectory.DataTextField = "Name";

			dpdDirectory.DataValueField = "Name";

			dpdDirectory.DataBind();

			// Inserted after DataBind so that binding does not remove it; choosing it sets the
			// directory text box to an empty string.
			ListItem item = new ListItem("(--none--)", string.Empty);

			dpdDirectory.Items.Insert(0, item);
		}
	}
}
