/*
 * Lists every layout returned by LayoutBusiness.GetAllLayouts in a grid view, binding only on the
 * first request; on postbacks the grid keeps its rows through view state.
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
using CaldeRia.Core.ObjectBusiness;
using CaldeRia.Core.UI;

namespace CaldeRia.WebApplication.Modules.Core.Admin
{
    [NavigationPortlet("CaldeRia_Core_Admin_LayoutManager")]
    public class LayoutManager : CaldeRia.Core.UI.Portlet 
    {
        protected GridView gvLayout;

        protected override void OnInit(EventArgs e)
        {
            // Load is subscribed after base.OnInit; Load fires later in the page lifecycle, so
            // this order does not change when the handler runs.
            base.OnInit(e);

            this.Load += new EventHandler(LayoutManager_Load);
        }

        private void LayoutManager_Load(Object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                BindLayouts();
            }
        }

        private void BindLayouts()
        {
            gvLayout.DataSource = LayoutBusiness.GetAllLayouts();
            gvLayout.DataBind();
        }
    }
}
