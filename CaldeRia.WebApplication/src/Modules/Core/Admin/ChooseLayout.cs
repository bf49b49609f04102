/*
 * Lets an administrator name a page and pick a layout, then either creates the page or updates the
 * one named by the editpageid query value. On the first request outside edit mode, the repeater is
 * filled with all layouts. When editing, the existing page's name, title and layout are also
 * preloaded. Clicking Next reads the checked radio's layout ID label, saves through PageBusiness
 * and navigates to CreatePage with the resulting page ID.
 */
using System;
using System.Web.UI.WebControls;
using CaldeRia.Core;
using Activa.CoolStorage;
using CaldeRia.Core.ObjectBusiness;
using CaldeRia.Core.ObjectEntity;
using CaldeRia.Core.UI;
using CaldeRia.WebControls;

namespace CaldeRia.WebApplication.Modules.Core.Admin
{
	[NavigationPortlet("CaldeRia_Core_Admin_ChooseLayout")]
	public class ChooseLayout : Portlet
	{
		protected TextBox txtPageName;
		protected TextBox txtTitle;
		protected Repeater layoutRepeater;
		protected Button btnNext;

		protected override void OnInit(EventArgs e)
		{
			this.Load += new EventHandler(ChooseLayout_Load);
			btnNext.Click += new EventHandler(ButtonNext_Click);

			base.OnInit(e);
		}

		private void ButtonNext_Click(object sender, EventArgs e)
		{
			//现找出选中的layoutID
			string layoutId = string.Empty;
			
			// Only the first checked row that has a lblLayoutID label is used; if no row is
			// checked, layoutId stays empty and the click does nothing.
			foreach (RepeaterItem ri in layoutRepeater.Items)
			{
				GroupRadioButton gr = ri.FindControl("radio") as GroupRadioButton;
				if (gr != null && gr.Checked)
				{
					Label lblLayoutID = ri.FindControl("lblLayoutID") as Label;
					if (lblLayoutID != null)
					{
						layoutId = lblLayoutID.Text;
						break;
					}
				}
			}

			//如果没有选中，则中断
			if (string.IsNullOrEmpty(layoutId)) return;

			//根据当前是否编辑来新建页面或来编辑指定页面
			string editpageid = Request.QueryString["editpageid"];

			Guid pageID;

			if (string.IsNullOrEmpty(editpageid))
			{
				//此时如果不是编辑模式，则新建一个页面
				pageID = PageBusiness.InsertPage(txtPageName.Text, txtTitle.Text, string.Empty, new Guid(layoutId));
			}
			else
			{
				//如果是编辑模式，则更新它
				pageID = PageBusiness.UpdatePage(new Guid(editpageid), txtPageName.Text, txtTitle.Text, string.Empty, new Guid(layoutId));
			}

			//完成后跳转
			Navigate(typeof(CreatePage), "editpageid=" + pageID);
		}

		private void ChooseLayout_Load(object sender, EventArgs e)
		{
			// Binding happens only on the first request, so postbacks keep the user's radio
			// choice. BindLayouts must run before BindEditPageObject, because selecting a layout
			// searches the repeater items that are already bound.
			if (!IsPostBack && !EditMode)
			{
				BindLayouts();

				BindEditPageObject();
			}
		}

		private void BindEditPageObject()
		{
			//判断是否修改模式
			string editpageid = Request.QueryString["editpageid"];

			//如果不是修改模式，直接返回
			if (string.IsNullOrEmpty(editpageid))
				return;

			//现读取需要修改的页面
			PageObject pg = CSObject<PageObject, Guid>.Read(new Guid(editpageid));

			//载入编辑
			txtPageName.Text = pg.PageName;
			txtTitle.Text = pg.Title;

			//选择对应的布局
			string layoutId = pg.LayoutID.ToString();

			SetSelectedLayout(layoutId);
		}

		//选择该布局起来
		private void SetSelectedLayout(string layoutid)
		{
			foreach (RepeaterItem item in layoutRepeater.Items)
			{
				Label lblLayoutID = item.FindControl("lblLayoutID") as Label;

				if (lblLayoutID != null)
				{
					// The match ignores case, so an upper-case GUID in the label still matches the
					// lower-case Guid.ToString output.
					if (string.Equals(lblLayoutID.Text, layoutid, StringComparison.OrdinalIgnoreCase))
					{
						GroupRadioButton r = item.FindControl("radio") as GroupRadioButton;
						if (r != null)
						{
							r.Checked = true;
							break;
						}
					}
				}
			}
		}

		private void BindLayouts()
		{
			layoutRepeater.DataSource = LayoutBusiness.GetAllLayouts();
			layoutRepeater.DataBind();
		}
	}
}
