/*
 * Shows all stored pages in a grid, binding only on the first request so postbacks keep the grid's
 * view state; the new-page link is declared here but not configured in code.
 */
using System;
using System.Web.UI.WebControls;
using Activa.CoolStorage;
using CaldeRia.Core;
using CaldeRia.Core.ObjectEntity;
using CaldeRia.Core.ObjectBusiness;
using CaldeRia.Core.UI;

namespace CaldeRia.WebApplication.Modules.Core.Admin
{
	[NavigationPortlet("CaldeRia_Core_Admin_PageManager")]
	public class PageManager : Portlet
	{
		protected HyperLink hlnkNewPage;
		protected GridView tabGridView;

		protected override void OnInit(EventArgs e)
		{
			this.Load += new EventHandler(PageManager_Load);

			base.OnInit(e);
		}

		private void PageManager_Load(object sender, EventArgs e)
		{
			if (!IsPostBack)
			{
				BindTabList();
			}
		}

		private void BindTabList()
		{
			CSList<PageObject> list = CSObject<PageObject, Guid>.List();

			tabGridView.DataSource = list;

			tabGridView.DataBind();
		}
	}
}
