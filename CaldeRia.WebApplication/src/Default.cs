/*
 * Serves as the application's default layout page; when the inherited permission check reports
 * failure, it sends the visitor to the Login portlet instead of showing the page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using CaldeRia.Core.UI;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.WebControls;
using Activa.CoolStorage;

namespace CaldeRia.WebApplication
{
	public class Default : LayoutPage
	{
		protected HtmlForm form1;

		protected void Page_Load(object sender, EventArgs e)
		{
		}

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
		}

		protected override void AfterCheckPermission(bool result)
		{
			if (!result)
			{
				Navigate(typeof(CaldeRia.WebApplication.Modules.Core.Login));
			}
		}
	}
}
