/*
 * Declares the Menu and SiteMapDataSource fields an admin portlet's controls bind to; Page_Load is
 * empty, so all logic here is inherited from Portlet.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Activa.CoolStorage;
using CaldeRia.Core;
using CaldeRia.Core.ObjectEntity;

namespace CaldeRia.WebApplication.Modules.Core.Admin
{
	public class AdminSitemap : CaldeRia.Core.UI.Portlet
	{
		protected Menu Menu1;
		protected SiteMapDataSource SiteMapDataSource1;

		protected void Page_Load(object sender, EventArgs e)
		{
		}
	}
}
