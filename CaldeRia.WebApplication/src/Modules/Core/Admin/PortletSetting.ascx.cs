/*
 * Edits the settings of one portlet placement, chosen by the "pageportletid" query value, in a
 * property grid, and keeps them in its page's serialized settings dictionary. On the first load,
 * BindPagePortletSetting loads the portlet control through the layout page's builder, gives it any
 * saved setting for that id and selects it in the grid. The grid's events show only properties
 * marked with PortletSettingAttribute and call TrackSetting before the grid generates the object.
 * Saving takes the selected control's setting, stores it in the dictionary under the placement id,
 * serializes the dictionary again and saves the page.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Activa.CoolStorage;
using CaldeRia.WebControls;
using CaldeRia.Core;
using CaldeRia.Core.UI;
using CaldeRia.Core.Attributes;
using CaldeRia.Core.ObjectEntity;

namespace CaldeRia.WebApplication.Modules.Core.Admin
{
    /// <summary>
    /// PortletSetting 的摘要说明
    /// </summary>
    [NavigationPortletAttribute("CaldeRia_Core_Admin_PortletSetting")]
    public class PortletSetting : Portlet
    {
        protected PropertyGrid propertyGrid1;
        protected Button btnSaveSetting;

        protected override void OnInit(EventArgs e)
        {
            this.Load += new EventHandler(PortletSetting_Load);
            btnSaveSetting.Click += new EventHandler(ButtonSaveSetting_Click);
            propertyGrid1.BeforeGenerateObject += new PropertyGridEventHandler(SettingGrid_BeforeGenerateObject);
            propertyGrid1.CreatingItem += new PropertyGridCreateItemEventHandler(SettingGrid_CreatingItem);

            base.OnInit(e);
        }

        void SettingGrid_CreatingItem(object sender, PropertyGridCreateItemEventArgs e)
        {
            // Cancelling the item hides every property that lacks PortletSettingAttribute, so the
            // grid lists only properties marked as settings.
            Attribute att = e.PropertyDescriptor.Attributes[typeof(PortletSettingAttribute)];
            if(att == null)
            {
                e.Cancel = true;
            }
        }

        void SettingGrid_BeforeGenerateObject(object sender, PropertyGridEventArgs e)
        {
            IPortletSettingManager manager = e.SelectedObject as IPortletSettingManager;
            if (manager != null)
            {
                // TrackSetting runs before the grid builds its object, and only when the selected
                // object implements IPortletSettingManager.
                manager.TrackSetting();
            }
        }

        void ButtonSaveSetting_Click(object sender, EventArgs e)
        {
            // The save reads back the control that BindPagePortletSetting put into the grid. It
            // returns without saving if that control is not a setting manager or if the page is
            // not an ILayoutPage.
            object obj = propertyGrid1.SelectedObject;
            IPortletSettingManager manager = obj as IPortletSettingManager;
            if (manager == null)
            {
                return;
            }
            ILayoutPage page = this.Page as ILayoutPage;
            if (page == null)
            {
                return;
            }
            string guid = Request.QueryString["pageportletid"];
            // A missing or malformed "pageportletid" throws here, before anything is read or
            // written.
            Guid id = new Guid(guid);
            PagePortletObject pagePortlet = CSObject<PagePortletObject, Guid>.Read(id);
            Control control = page.Builder.LoadPortletControl(pagePortlet.PortletObject);
            // Only this placement's entry is replaced; entries for other placements on the same
            // page are kept. The key is the Guid, which matches the dict.Contains(guid) lookup
            // done at load time.
            IDictionary dictionary = page.Builder.LoadSettings(pagePortlet.PageObject.PageSetting);
            dictionary[id] = manager.SaveSetting();
            PageObject pageObject = pagePortlet.PageObject;
            System.Web.UI.ObjectStateFormatter formatter = new ObjectStateFormatter();
            // The whole dictionary is written back to PageSetting as one ObjectStateFormatter
            // string.
            pageObject.PageSetting = formatter.Serialize(dictionary);
            pageObject.Save();
        }

        void PortletSetting_Load(object sender, EventArgs e)
        {
            if (base.EditMode)
            {
                return;
            }
            string guid = Request.QueryString["pageportletid"];
            // A missing id throws NeedQueryStringException on every non-edit request, postbacks
            // included. A malformed id throws later, when it is parsed on the first load.
            if (string.IsNullOrEmpty(guid) && !base.EditMode)
            {
                throw new CaldeRia.Core.NeedQueryStringException("pageportletid");
            }
            if (!IsPostBack)
            {
                BindPagePortletSetting(new Guid(guid));
            }
        }
        void BindPagePortletSetting(Guid guid)
        {
            ILayoutPage page = this.Page as ILayoutPage;
            if (page == null)
            {
                return;
            }
            PagePortletObject obj = CSObject<PagePortletObject, Guid>.Read(guid);
            Control portlet = page.Builder.LoadPortletControl(obj.PortletObject);
            IDictionary dict = page.Builder.LoadSettings(obj.PageObject.PageSetting);
            // If there is no saved entry, or the entry is null, the control keeps the values it
            // has when freshly loaded.
            if (dict != null && dict.Contains(guid))
            {
                object tempSetting = dict[guid];
                if (tempSetting != null)
                {
                    IPortletSettingManager manager = portlet as IPortletSettingManager;
                    if (manager != null)
                    {
                        manager.LoadSetting(tempSetting);
                    }
                }
            }

            // The loaded control itself becomes the grid's selected object; the save handler reads
            // it back from the grid.
            propertyGrid1.SelectedObject = portlet;
            propertyGrid1.DataBind();
        }
    }
}
