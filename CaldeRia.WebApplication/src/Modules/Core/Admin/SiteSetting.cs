/*
 * Edits the current site settings through a property grid: the first request binds
 * CaldeRiaSiteSetting.Current, and Save persists the grid's selected object.
 */
using System;
using System.Web.UI.WebControls;
using Activa.CoolStorage;
using CaldeRia.Core;
using CaldeRia.Core.ObjectEntity;
using CaldeRia.Core.UI;

namespace CaldeRia.WebApplication.Modules.Core.Admin
{
	public class SiteSetting : Portlet
	{
		protected CaldeRia.WebControls.PropertyGrid PropertyGrid1;
		protected Button btnSave;

		protected override void OnInit(EventArgs e)
		{
			this.Load += new EventHandler(SiteSetting_Load);

			btnSave.Click += new EventHandler(ButtonSave_Click);

			base.OnInit(e);
		}

		private void ButtonSave_Click(object sender, EventArgs e)
		{
			// If the grid holds an object of another type, the cast yields null and nothing is
			// saved.
			CaldeRiaSiteSetting setting = PropertyGrid1.SelectedObject as CaldeRiaSiteSetting;

			if (setting != null)
			{
				setting.Save();

				CaldeRiaSiteSetting.Current.Reset();//如果该设置是单态，则重置一下单态的实例，以让新设置生效
			}
		}

		private void SiteSetting_Load(object sender, EventArgs e)
		{
			if (!IsPostBack)
			{
				BindObject();
			}
		}

		private void BindObject()
		{
			CaldeRiaSiteSetting siteSetting = CaldeRiaSiteSetting.Current;

			PropertyGrid1.SelectedObject = siteSetting;

			PropertyGrid1.DataBind();
		}
	}
}
