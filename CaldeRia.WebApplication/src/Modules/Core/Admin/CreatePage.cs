/*
 * Edits the portlet content of one page, identified by the editpageid query value; without that
 * value, the user is sent back to ChooseLayout. Each load rebuilds the page's layout in edit mode
 * inside pageAreaHolder through a PageHierarchyBuilder, and first loads fill the module, portlet
 * and pane drop-downs. Adding a portlet saves a PagePortletObject at the end of the chosen pane
 * and refreshes the builder. It then loads the new control to register its navigation entry and,
 * if the control needs authentication, a resource record.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Reflection;
using System.Collections.Generic;
using Activa.CoolStorage;
using CaldeRia.Core;
using CaldeRia.Core.ObjectBusiness;
using CaldeRia.Core.ObjectEntity;
using CaldeRia.Core.UI;

namespace CaldeRia.WebApplication.Modules.Core.Admin
{
	[NavigationPortlet("CaldeRia_Core_Admin_CreatePage")]
	public class CreatePage : Portlet
	{
		protected DropDownList ddlModules;
		protected DropDownList ddlPortlets;
		protected DropDownList ddlPanes;
		protected Button btnAdd;
		protected CaldeRia.WebControls.AreaHolder pageAreaHolder;

		protected override void OnInit(EventArgs e)
		{
			this.Load += new EventHandler(CreatePage_Load);
			ddlModules.SelectedIndexChanged += new EventHandler(ModuleDropDownList_SelectedIndexChanged);
			btnAdd.Click += new EventHandler(ButtonAdd_Click);

			base.OnInit(e);
		}

		private void ButtonAdd_Click(object sender, EventArgs e)
		{
			//在创建过程中会根据编辑时临时建立的Page生成最终的Portlet实例
			PagePortletObject pagePortlet = CSObject<PagePortletObject>.New();
			pagePortlet.PagePortletID = Guid.NewGuid();
			pagePortlet.PageID = EditPageID;
			pagePortlet.PortletID = new Guid(ddlPortlets.SelectedValue);
			pagePortlet.PaneName = ddlPanes.SelectedValue;
			//排在该pane已有的portlet之后
			CSList<PagePortletObject> panePortlets = CSObject<PagePortletObject>.List("PageID=@PageID and PaneName=@PaneName", "@PageID", EditPageID
				, "@PaneName", pagePortlet.PaneName).OrderedBy("InsertOrder");
			// Example: existing pane orders 0, 1 and 4, sorted ascending, give 5 for the new
			// portlet; an empty pane gives 0.
			pagePortlet.InsertOrder = panePortlets.Count == 0 ? 0 : panePortlets[panePortlets.Count - 1].InsertOrder + 1;
			pagePortlet.Save();

			// Refresh must follow Save so the rebuilt hierarchy includes the new portlet; the
			// control loaded next supplies the type whose attributes are read below.
			Builder.Refresh();//补上刚才添加的portlet，控件编号从头开始

			PortletObject portlet = CSObject<PortletObject, Guid>.Read(pagePortlet.PortletID);
			Control pc = Builder.LoadPortletControl(portlet);

			//为Portlet中的标记了导航特性的类型增加到对应Page的导航
			AddNavigation(pc.GetType());

			//为需要认证的Portlet建立对应的资源
			CreatePortletResource(pagePortlet.PagePortletID, portlet, pc);
		}

		/// <summary>
		/// Only controls deriving from Portlet with NeedAuthentication set get a resource. Its
		/// InnerResourceID is the page-portlet ID, so each placement of a portlet on a page becomes
		/// a separate resource.
		/// </summary>
		private void CreatePortletResource(Guid id, PortletObject portletObject, Control portletControl)
		{
			Portlet p = portletControl as Portlet;

			if (p == null)
				return;

			if (!p.NeedAuthentication)
				return;

			ResourceObject r = CSObject<ResourceObject>.New();
			r.ResourceID = Guid.NewGuid();
			r.InnerResourceID = id.ToString();
			r.ResourceType = "portlet";
			r.ResourceName = portletObject.PortletName;
			r.Save();
		}

		/// <summary>
		/// Created once per request and then reused, so the edit-page build and the later Refresh
		/// work on the same builder, page and container.
		/// </summary>
		private PageHierarchyBuilder Builder
		{
			get
			{
				if (builder == null)
				{
					builder = new PageHierarchyBuilder();
					builder.Page = Page;
					builder.Container = pageAreaHolder;
				}
				return builder;
			}
		}

		private PageHierarchyBuilder builder;

		private void AddNavigation(Type ct)
		{
			//加载Portlet内部类型的NavigationPortlet特性
			NavigationPortletAttribute npa = Attribute.GetCustomAttribute(ct, typeof(NavigationPortletAttribute))
				as NavigationPortletAttribute;

			//如果特性不存在，直接返回
			if (npa == null) return;

			PortletNavigationObject po;

			try
			{
				// Reading an unknown navigation name throws CSObjectNotFoundException, and that
				// exception is the signal to create the record instead.
				po = CSObject<PortletNavigationObject, string>.Read(npa.NavigationName);
			}
			catch (CSObjectNotFoundException)
			{
				//如果NavigationName不存在，则新建一个
				po = CSObject<PortletNavigationObject>.New();
				po.NavigationName = npa.NavigationName;
			}

			//无论如何都要为该NavigationName所关联的PageID重新赋值
			po.PageID = EditPageID;

			//保存
			po.Save();

			//清除HttpModule里面跳转链接的缓存
			PortletNavigateHttpModule.portletInTabDictionary.Remove(npa.NavigationName);
		}

		private void ModuleDropDownList_SelectedIndexChanged(object sender, EventArgs e)
		{
			BindPortlets();
		}

		private void CreatePage_Load(object sender, EventArgs e)
		{
			string editpageid = Request.QueryString["editpageid"];

			if (!string.IsNullOrEmpty(editpageid))
			{
				// EditPageID is set on every request, postbacks included, because CreateEditPage,
				// BindPanes and ButtonAdd_Click all read the page through it.
				EditPageID = new Guid(editpageid);

				CreateEditPage();
			}
			else
			{
				// Returning skips the bindings below, which would read the page by EditPageID
				// while it is still Guid.Empty.
				Navigate(typeof(ChooseLayout));
				return;
			}

			if (!IsPostBack && !EditMode)
			{
				BindModules();

				BindPortlets();

				BindPanes();
			}
		}

		private void BindPanes()
		{
			//先清空
			ddlPanes.Items.Clear();

			//初始化后，读取编辑中的对象
			PageObject pg = CSObject<PageObject, Guid>.Read(EditPageID);

			//解析布局模板，生成pane List
			Control c = PageHierarchyBuilder.ParseLayoutTemplate(Page, pg.LayoutObject.LayouTemplate);

			List<string> paneList = PageHierarchyBuilder.GeneratePaneNameList(c);

			foreach (string paneName in paneList)
			{
				ListItem li = new ListItem(paneName, paneName);

				ddlPanes.Items.Add(li);
			}
		}

		private void BindPortlets()
		{
			// The selected module value is parsed as a GUID; with no modules bound, SelectedValue
			// is empty and the Guid constructor throws.
			string strModuleID = ddlModules.SelectedValue;

			CSList<PortletObject> list = CSObject<PortletObject, Guid>.List(
				"ModuleID=@ModuleID", "@ModuleID", new Guid(strModuleID));

			ddlPortlets.DataSource = list;

			ddlPortlets.DataTextField = "PortletName";

			ddlPortlets.DataValueField = "PortletID";

			ddlPortlets.DataBind();
		}

		private void BindModules()
		{
			CSList<ModuleObject> modules = CSObject<ModuleObject, Guid>.List();

			ddlModules.DataSource = modules;

			ddlModules.DataTextField = "ModuleName";

			ddlModules.DataValueField = "ModuleID";

			ddlModules.DataBind();
		}

		private Guid _editPageID = Guid.Empty;

		private Guid EditPageID
		{
			get
			{
				return _editPageID;
			}
			set
			{
				_editPageID = value;
			}
		}

		private void CreateEditPage()
		{
			// In the portlet's own edit mode, the area holder is left untouched; otherwise it is
			// cleared before the builder repopulates it from the stored page.
			if (EditMode)
				return;
			
			//清空所有控件
			pageAreaHolder.Controls.Clear();

			//重建控件
			PageObject pg = CSObject<PageObject, Guid>.Read(EditPageID);

			/*
			 * 如果要让编辑界面与前台界面所见相同，则先暂时将PageObject持久化
			 * 以纯属性方式塞入PageHierarchyBuilder，这样PageHierarchyBuilder就会加载相对应组
			 * 建了。
			 */
			Builder.PageObject = pg;
			Builder.EditMode = true;
			Builder.InitializePage();
		}

		protected override void OnPreRender(EventArgs e)
		{
			//如果处于编辑模式，则隐藏整个AreaHolder的边框
			//在前台，该边框是有效的
			if (EditMode)
			{
				pageAreaHolder.BorderStyle = BorderStyle.None;
			}

			base.OnPreRender(e);
		}
	}
}
