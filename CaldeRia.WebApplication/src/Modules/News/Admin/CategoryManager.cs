/*
 * Lists all news categories in a grid, reading them once on the first request; later postbacks
 * rely on the grid's own state, and the create link is only declared here.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using Activa.CoolStorage;

namespace CaldeRia.WebApplication.Modules.News.Admin
{
	public class CategoryManager : CaldeRia.Core.UI.Portlet
	{
		protected HyperLink hlnkCreate;
		protected GridView gvCategory;

		protected override void OnInit(EventArgs e)
		{
			this.Load += new EventHandler(CategoryManager_Load);

			base.OnInit(e);
		}

		private void CategoryManager_Load(object sender, EventArgs e)
		{
			if (!IsPostBack)
			{
				BindCategory();
			}
		}

		private void BindCategory()
		{
			CSList<CaldeRia.News.ObjectEntity.NewsCategoryObject> list = CSObject<CaldeRia.News.ObjectEntity.NewsCategoryObject, Guid>.List();

			gvCategory.DataSource = list;

			gvCategory.DataBind();
		}
	}
}
