/*
 * Declares the Menu and SiteMapDataSource fields this core portlet's controls bind to; Page_Load
 * is empty, so no behaviour is added beyond Portlet.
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
using CaldeRia.Core.UI;

namespace CaldeRia.WebApplication.Modules.Core
{
	public class Left : Portlet
	{
		protected Menu Menu1;
		protected SiteMapDataSource SiteMapDataSource1;

		protected void Page_Load(object sender, EventArgs e)
		{
		}
	}
}
