/*
 * Default portlet container template that exposes its title bar, title label and portlet
 * placeholder; the registered load handler is empty, so all behaviour comes from PortletContainer.
 */
using System;
using CaldeRia.Core.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace CaldeRia.WebApplication.Templates
{
	/// <summary>
	/// 完成对默认Portlet容器的控制
	/// </summary>
	public class _default : PortletContainer
	{
		protected HtmlGenericControl TitleBar;
		protected Label Title;
		protected PlaceHolder Portlet;

		protected override void OnInit(EventArgs e)
		{
			this.Load += new EventHandler(Template_Load);

			base.OnInit(e);
		}

		private void Template_Load(object sender, EventArgs e)
		{
		}
	}
}
