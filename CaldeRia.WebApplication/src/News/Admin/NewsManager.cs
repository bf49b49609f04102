/*
 * Fills the category drop-down and the news grid from their full stored lists, on the first
 * request only. The two are bound independently, so choosing a category does not filter the grid
 * in this code.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using Activa.CoolStorage;
using CaldeRia.News.ObjectEntity;

namespace CaldeRia.WebApplication.News.Admin
{
	public class NewsManager : CaldeRia.Core.UI.Portlet
	{
		protected HyperLink hlnkCreateNews;
		protected DropDownList dpdCategory;
		protected GridView gvNews;

		protected override void OnInit(EventArgs e)
		{
			Load += new EventHandler(NewsManager_Load);

			base.OnInit(e);
		}

		private void NewsManager_Load(object sender, EventArgs e)
		{
			if (!IsPostBack)
			{
				BindCategory();

				BindNews();
			}
		}

		private void BindCategory()
		{
			CSList<NewsCategoryObject> list = NewsCategoryObject.List();

			dpdCategory.DataSource = list;

			dpdCategory.DataTextField = "CategoryName";

			// Each item shows the category name and carries its CategoryID as the value.
			dpdCategory.DataValueField = "CategoryID";

			dpdCategory.DataBind();
		}

		private void BindNews()
		{
			CSList<NewsContentObject> list = NewsContentObject.List();

			gvNews.DataSource = list;

			gvNews.DataBind();
		}
	}
}
