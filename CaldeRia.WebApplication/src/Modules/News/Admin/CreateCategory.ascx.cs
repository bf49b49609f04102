/*
 * Creates or renames a news category. With "categoryid" in the query, the first load fills the
 * name box from that record and the button overwrites its name. Without it, the button saves a new
 * category under a fresh Guid.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Activa.CoolStorage;
using CaldeRia.Core.UI;
using CaldeRia.News.ObjectEntity;
using CaldeRia.Core;

namespace CaldeRia.WebApplication.Modules.News.Admin
{
    /// <summary>
    /// CreateCategory 的摘要说明
    /// </summary>
    [NavigationPortletAttribute("CaldeRia_News_Admin_CreateCategory")]
    public class CreateCategory : Portlet
    {
        protected TextBox txtCategoryName;
        protected Button btnCreate;

        protected override void OnInit(EventArgs e)
        {
            this.Load += new EventHandler(CreateCategory_Load);
            btnCreate.Click += new EventHandler(ButtonCreate_Click);
            base.OnInit(e);
        }

        void ButtonCreate_Click(object sender, EventArgs e)
        {
            // Any failure, such as a malformed or stale "categoryid", goes on to the page's error
            // handling, so a save that did not happen is not shown as done.
            string categoryId = Request.QueryString["categoryid"];
            NewsCategoryObject obj;
            // An empty "categoryid" is treated the same as a missing one and creates a new record.
            if (string.IsNullOrEmpty(categoryId))
            {
                obj = CSObject<NewsCategoryObject>.New();
                obj.CategoryID = Guid.NewGuid();
            }
            else
            {
                // Editing keeps the record's existing CategoryID; only the name changes.
                obj = CSObject<NewsCategoryObject, Guid>.Read(new Guid(categoryId));
            }
            obj.CategoryName = this.txtCategoryName.Text;
            obj.Save();
        }

        void CreateCategory_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                string id = Request.QueryString["categoryid"];
                if (!string.IsNullOrEmpty(id))
                {
                    BindCategory();
                }
            }
        }

        void BindCategory()
        {
            // Any exception while loading, such as a malformed id, is swallowed, so the page still
            // renders with an empty name box.
            try
            {
                string id                 = Request.QueryString["categoryid"];
                NewsCategoryObject category = CSObject<NewsCategoryObject, Guid>.Read(new Guid(id));
                // If no record matches the id, the name box is left empty.
                if (category != null)
                {
                    this.txtCategoryName.Text = category.CategoryName;
                }
            }
            catch 
            {
            }
        }
    }
}
