/*
 * Manages which .ascx portlet controls of one module, given by moduleid in the query string, are
 * registered. The installed grid lists the module's saved PortletObjects. The not-installed grid
 * lists every .ascx found recursively under the module's folder in Skins\default, minus those
 * whose path matches an installed portlet. Ticking rows and clicking Install saves a new
 * PortletObject for each checked row and rebinds both grids.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Web.UI.WebControls;
using CaldeRia.Core;
using CaldeRia.Core.ObjectEntity;
using CaldeRia.Core.Services;
using CaldeRia.Core.UI;
using Activa.CoolStorage;

namespace CaldeRia.WebApplication.Modules.Core.Admin
{
	[NavigationPortlet("CaldeRia_Core_Admin_ConfigPortlets")]
	public class ConfigPortlets : Portlet
	{
		protected GridView installedGridView;
		protected GridView notinstalledGridView;
		protected Button btnInstall;

		protected override void OnInit(EventArgs e)
		{
			this.Load += new EventHandler(ConfigPortlets_Load);
			btnInstall.Click += new EventHandler(ButtonInstall_Click);

			base.OnInit(e);
		}

		private void ButtonInstall_Click(object sender, EventArgs e)
		{
			string moduleid = Request.QueryString["moduleid"];
			Guid mid = new Guid(moduleid);

			foreach (GridViewRow row in notinstalledGridView.Rows)
			{
				CheckBox chkAdd = (CheckBox)row.FindControl("chkAdd");

				//如果未被选中安装，则进行下一行
				if (!chkAdd.Checked)
					continue;

				TextBox txtPortletName = (TextBox)row.FindControl("txtPortletName");
				TextBox txtDescription = (TextBox)row.FindControl("txtDescription");
				TextBox txtTabTimesLimited = (TextBox)row.FindControl("txtTabTimesLimited");
				Label lblPortletPath = (Label)row.FindControl("lblPortletPath");

				PortletObject pobj = CSObject<PortletObject>.New();
				pobj.PortletID = Guid.NewGuid();
				pobj.ModuleID = mid;
				pobj.PortletName = txtPortletName.Text;
				pobj.PortletDescription = txtDescription.Text;
				pobj.PortletPath = lblPortletPath.Text;
				// short.Parse throws on empty, non-numeric or out-of-range text such as 40000,
				// which ends the loop; rows saved before that row are not rolled back here.
				pobj.TimesLimited = short.Parse(txtTabTimesLimited.Text);

				pobj.Save();
			}

			BindInstalledPortlets();
		}

		private void ConfigPortlets_Load(object sender, EventArgs e)
		{
			//如果是编辑模式，立即返回
			if (EditMode)
				return;

			//只有当它不被包容在别的模块中，而且不是第一次不回发的情况下才会出现错误。否则在编辑模式下便不会引用querystring
			string moduleid = Request.QueryString["moduleid"];
			// Outside edit mode the moduleid query value is required, so a missing value fails the
			// request with NeedQueryStringException.
			if (string.IsNullOrEmpty(moduleid) && !EditMode)
			{
				throw new NeedQueryStringException("moduleid");
			}

			if (!IsPostBack)
			{
				BindInstalledPortlets();
			}
		}

		private void BindInstalledPortlets()
		{
			//读取当前模块的ModuleID
			string moduleid = Request.QueryString["moduleid"];

			Guid mid = new Guid(moduleid);

			ModuleObject m = CSObject<ModuleObject, Guid>.Read(mid);

			CSList<PortletObject> plist = m.Portlets;

			installedGridView.DataSource = plist;

			installedGridView.DataBind();

			BindNotInstalledPortlets(m);
		}

		private void BindNotInstalledPortlets(ModuleObject module)
		{
			string skinDirectory = FileUtilityService.Combine(Request.PhysicalApplicationPath, "Skins\\default");

			string moduleDirectory = FileUtilityService.Combine(skinDirectory, module.InstallDirectory);

			DirectoryInfo di = new DirectoryInfo(moduleDirectory);

			List<PortletItem> notinstalledlist = GetAllPortlets(di, new List<PortletItem>(), moduleDirectory, module.InstallDirectory);

			foreach (PortletObject po in module.Portlets)
			{
				// Installed PortletPath values are relative to the skin directory, so joining them
				// to it gives the same full-path form that GetAllPortlets recorded.
				string full = FileUtilityService.Combine(skinDirectory, po.PortletPath);

				PortletItem item = FindItemInList(notinstalledlist, full);

				if (item != null)
				{
					notinstalledlist.Remove(item);
				}
			}

			notinstalledGridView.DataSource = notinstalledlist;

			notinstalledGridView.DataBind();
		}

		private PortletItem FindItemInList(List<PortletItem> list, string fullname)
		{
			foreach (PortletItem pi in list)
			{
				// Both sides use forward slashes, because FullName is normalised in its setter and
				// the argument is normalised here; the comparison also ignores case.
				if (pi.FullName.Equals(fullname.Replace("\\", "/"), StringComparison.OrdinalIgnoreCase))
				{
					return pi;
				}
			}
			return null;
		}

		/// <summary>
		/// Depth-first walk that appends to the passed list and returns that same list; pdir and
		/// moduleInstallDirectory pass through unchanged so each item can derive its path below the
		/// module directory.
		/// </summary>
		private List<PortletItem> GetAllPortlets(DirectoryInfo di, List<PortletItem> list, string pdir, string moduleInstallDirectory)
		{
			FileInfo[] fis = di.GetFiles("*.ascx");

			for (int i = 0; i < fis.Length; i++)
			{
				FileInfo fi = fis[i];

				PortletItem item = new PortletItem(fi.FullName, pdir, moduleInstallDirectory);

				list.Add(item);
			}

			DirectoryInfo[] dis = di.GetDirectories();

			for (int i = 0; i < dis.Length; i++)
			{
				DirectoryInfo ddi = dis[i];
				GetAllPortlets(ddi, list, pdir, moduleInstallDirectory);
			}

			return list;
		}

		/// <summary>
		/// Holds one discovered .ascx file, with its full path in forward-slash form and the values
		/// needed to derive its path below the skin directory.
		/// </summary>
		class PortletItem
		{
			public PortletItem(string fullName, string prePath, string moduleInstallDirectory)
			{
				FullName = fullName;
				this.prePath = prePath;
				this.moduleInstallDirectory = moduleInstallDirectory;
			}

			private string fullName = string.Empty;

			public string FullName
			{
				get
				{
					return fullName;
				}
				set
				{
					fullName = value.Replace("\\", "/");
				}
			}

			private string portletPath = string.Empty;
			
			public string PortletPath
			{
				get
				{
					if (string.IsNullOrEmpty(portletPath))
					{
						// Example: prePath C:\s\Skins\default\News and FullName
						// C:/s/Skins/default/News/List.ascx leave /List.ascx, and install
						// directory News gives News/List.ascx after trimming. Only the length of
						// prePath matters here, and replacing slashes keeps the length unchanged.
						portletPath = moduleInstallDirectory + FullName.Substring(prePath.Length);
						portletPath = portletPath.Trim('/');
					}
					return portletPath;
				}
			}

			private string prePath = string.Empty;

			private string moduleInstallDirectory = string.Empty;
		}
	}
}
