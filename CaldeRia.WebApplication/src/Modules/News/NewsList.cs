/*
 * Shows up to MaxNewsNumber news items in a repeater, optionally filtered by category. Both
 * settings live in the portlet's Setting bag and are read through properties with defaults: an
 * absent category is Guid.Empty, meaning every category, and an absent limit is 10. The nested
 * editor fills a drop-down for choosing the category, and its "all" entry uses Guid.Empty as its
 * value to match that default.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CaldeRia.News.ObjectEntity;
using Activa.CoolStorage;
using CaldeRia.WebControls;
using System.ComponentModel;

namespace CaldeRia.WebApplication.Modules.News
{
   public class NewsList : CaldeRia.Core.UI.Portlet
   {
       protected Repeater rptNews;
       protected HyperLink hlnkMore;

       protected override void OnInit(EventArgs e)
       {
           base.OnInit(e);

           this.Load += new EventHandler(NewsList_Load);
       }

       private void NewsList_Load(Object sender, EventArgs e)
       {
           if (!IsPostBack) BindNews();
       }

       private void BindNews()
       {
           CSList<NewsContentObject> newsList;
           // Guid.Empty gives the unfiltered list; any other id filters on CategoryID. LimitTo
           // caps the rows, at 10 when no limit is stored.
           if (NewsCategoryID.Equals(Guid.Empty))
           {
               newsList = CSObject<NewsContentObject,Guid>.List().LimitTo(MaxNewsNumber);
           }
           else
           {
               newsList = CSObject<NewsContentObject, Guid>.List("CategoryID=@CategoryID", "@CategoryID", NewsCategoryID).LimitTo(MaxNewsNumber);
           }

           rptNews.DataSource = newsList;
           rptNews.DataBind();
           
       }

       [Description("")]
       [CaldeRia.Core.Attributes.PortletSetting]
       [PropertyEditor(typeof(NewsCategoryEditor))]
       public Guid NewsCategoryID
       {
           get
           {
               Object category = Setting["NewsCategoryID"];
               // The cast needs a boxed Guid under this key; any other stored type throws
               // InvalidCastException.
               return category == null ? Guid.Empty : (Guid)category;
           }
           set { Setting["NewsCategoryID"] = value; }

       }

       [Description("")]
       [CaldeRia.Core.Attributes.PortletSetting]
       public Int32 MaxNewsNumber
       {
           get
           {
               Object maxNumber = Setting["MaxNewsNumber"];
               return maxNumber == null ? 10 : (Int32)maxNumber;
           }
           set { Setting["MaxNewsNumber"] = value; }

       }

       internal class NewsCategoryEditor : WebControls.DropDownPropertyEditor
        {
            public override void Prepare()
            {
                // Clearing first stops repeated Prepare calls from adding duplicate entries.
                this.Items.Clear();

                ListItem all = new ListItem("all", Guid.Empty.ToString());
                this.Items.Add(all);

                CSList<NewsCategoryObject> newsCategoryList = CSObject<NewsCategoryObject, Guid>.List();
                foreach (NewsCategoryObject category in newsCategoryList)
                {
                    ListItem item = new ListItem(category.CategoryName, category.CategoryID.ToString());
                    this.Items.Add(item);
                }
            }
        }
   }
}
