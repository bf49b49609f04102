/*
 * Creates or edits a news item. The first load fills the category list and, when "newsid" is
 * given, fills the form and selects that item's category. The button creates a new item or reads
 * the existing one, overwrites every field, stamps the current user and time, and saves.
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
    /// CreateNews 的摘要说明
    /// </summary>
    [NavigationPortletAttribute("CaldeRia_News_Admin_CreateNews")]
    public class CreateNews : Portlet
    {
        protected DropDownList dpdCategory;
        protected TextBox txtTitle;
        protected TextBox txtSummary;
        protected TextBox txtContent;
        protected Button btnCreate;

        protected override void OnInit(EventArgs e)
        {
            this.Load += new EventHandler(CreateNews_Load);
            btnCreate.Click += new EventHandler(ButtonCreate_Click);
            
            base.OnInit(e);
        }

        void ButtonCreate_Click(object sender, EventArgs e)
        {
            NewsContentObject obj;
            string newsid = Request.QueryString["newsid"];
            // A missing or empty "newsid" creates an item with a fresh NewsID; otherwise the id is
            // parsed and that item is read.
            if (string.IsNullOrEmpty(newsid))
            {
                obj = CSObject<NewsContentObject>.New();
                obj.NewsID = Guid.NewGuid();
            }
            else
            {
                obj = CSObject<NewsContentObject, Guid>.Read(new Guid(newsid));
            }
               
            obj.NewsTitle   = this.txtTitle.Text;
            obj.NewsSummary = this.txtSummary.Text;
            obj.NewsContent = this.txtContent.Text;
            // The author and PostDate are replaced on every save, edits included, with the current
            // user and the local time.
            obj.Author      = UserContext.Current.UserName;
            // If the list has no categories, SelectedValue is "" and parsing it throws
            // FormatException before anything is saved.
            obj.CategoryID  = new Guid(this.dpdCategory.SelectedValue);
            obj.PostDate    = DateTime.Now;
            obj.Save();
        }

        void CreateNews_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // Categories must be bound first so that SelectCategoryItem has items to select
                // when the existing item is loaded.
                BindCategory();
                BindNewsContent();
            }
        }

        void BindCategory()
        {
            CSList<NewsCategoryObject> list    = CSObject<NewsCategoryObject, Guid>.List();
            this.dpdCategory.DataSource = list;
            this.dpdCategory.DataTextField = "CategoryName";
            this.dpdCategory.DataValueField = "CategoryID";
            this.dpdCategory.DataBind();
        }

        void BindNewsContent()
        {
            string newsid = Request.QueryString["newsid"];
            if(string.IsNullOrEmpty(newsid))
            {
                return;
            }
            NewsContentObject obj = CSObject<NewsContentObject, Guid>.Read(new Guid(newsid));
            SelectCategoryItem(obj.CategoryID.ToString());
            this.txtTitle.Text   = obj.NewsTitle;
            this.txtSummary.Text = obj.NewsSummary;
            this.txtContent.Text = obj.NewsContent;
        }

        /// <summary>
        /// Guid.ToString yields lowercase hex, so the match ignores case and stops at the first
        /// hit. If nothing matches, the list keeps its default selection.
        /// </summary>
        void SelectCategoryItem(string categoryid)
        {
            foreach (ListItem li in this.dpdCategory.Items)
            {
                if (!li.Value.Equals(categoryid, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                li.Selected = true;
                break;
            }
        }
    }
}
