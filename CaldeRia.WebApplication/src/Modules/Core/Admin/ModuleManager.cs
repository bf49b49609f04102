/*
 * Lists every module in a grid and handles the DeleteModule row command by deleting the module
 * whose ID is the command argument. The grid is rebound after any row command, so the list
 * reflects the change.
 */
using System;
using System.Web.UI.WebControls;
using Activa.CoolStorage;
using CaldeRia.Core;
using CaldeRia.Core.ObjectEntity;
using CaldeRia.Core.UI;

namespace CaldeRia.WebApplication.Modules.Core.Admin
{
	[NavigationPortlet("CaldeRia_Core_Admin_ModuleManager")]
	public class ModuleManager : Portlet
	{
		protected HyperLink hlnkCreateModule;
		protected GridView GridView1;

		protected override void OnInit(EventArgs e)
		{
			this.Load += new EventHandler(ModuleManager_Load);
			GridView1.RowCommand += new GridViewCommandEventHandler(GridView_RowCommand);

			base.OnInit(e);
		}

		private void ModuleManager_Load(object sender, EventArgs e)
		{
			if (!IsPostBack && !EditMode)
			{
				BindModules();
			}
		}

		private void BindModules()
		{
			CSList<ModuleObject> list = CSObject<ModuleObject, Guid>.List();

			GridView1.DataSource = list;

			GridView1.DataBind();
		}

		private void GridView_RowCommand(object sender, GridViewCommandEventArgs e)
		{
			if (e.CommandName == "DeleteModule")
			{
				// The command argument must be the module's GUID text; any other text makes the
				// Guid constructor throw.
				Guid id = new Guid(e.CommandArgument.ToString());

				ModuleObject moduleObject = CSObject<ModuleObject, Guid>.Read(id);

				//根据存储对象的特性，如果对象从表中已经被移除，则其相关联的子类型也会被移除掉
				moduleObject.Delete();
			}

			BindModules();
		}
	}
}
