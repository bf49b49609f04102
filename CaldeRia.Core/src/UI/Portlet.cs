/*
 * Base class for portlets that keeps each setting in its own StateBag rather than in the control's
 * ViewState. The page moves that bag in and out through LoadSetting, SaveSetting and TrackSetting.
 * The setting-backed properties fall back to defaults when the bag has no entry. The Title setter
 * also passes the value to the wrapping container once one is attached.
 */
using System;
using System.Web.UI;
using CaldeRia.Core.Attributes;
using CaldeRia.WebControls;

namespace CaldeRia.Core.UI
{
    /// <summary>
    /// The base of every portlet; its settings live in a StateBag that the page keeps per placement.
    /// </summary>
    public class Portlet : CaldeRiaUserControl, IPortletSettingManager
    {
        /// <summary>
        /// This bag is separate from the control's ViewState. In this class, only the
        /// IPortletSettingManager methods load, save or track it.
        /// </summary>
        private StateBag setting = new StateBag();

        private bool editMode = false;

        private PortletContainer portletContainer;

        public StateBag Setting
        {
            get { return setting; }
        }

        public bool EditMode
        {
            get { return editMode; }
            set { editMode = value; }
        }

        /// <summary>
        /// The container that wraps this portlet, set by PageHierarchyBuilder.
        /// </summary>
        public PortletContainer PortletContainer
        {
            get { return portletContainer; }
            set { portletContainer = value; }
        }

        [PortletSetting]
        public bool ShowContainer
        {
            get
            {
                object obj = Setting["ShowContainer"];
                // A missing entry means true, so a new placement shows its container, and
                // ShowTitle below works the same way.
                return (obj == null) ? true : (bool)obj;
            }
            set { Setting["ShowContainer"] = value; }
        }

        [PortletSetting]
        public bool ShowTitle
        {
            get
            {
                object obj = Setting["ShowTitle"];
                return (obj == null) ? true : (bool)obj;
            }
            set { Setting["ShowTitle"] = value; }
        }

        /// <summary>
        /// A title set after the page is built still reaches the container's title bar.
        /// </summary>
        [PortletSetting]
        public string Title
        {
            get { return Setting["Title"] as string; }
            set
            {
                Setting["Title"] = value;
                // Before a container is attached, the value is only stored in the bag.
                if (portletContainer != null)
                {
                    portletContainer.PortletTitle = value;
                }
            }
        }

        /// <summary>
        /// The container's CodeName; by default the site's DefaultContainerName.
        /// </summary>
        [PortletSetting]
        [PropertyEditor(typeof(ContainerEditor))]
        public string ContainerName
        {
            get
            {
                string name = Setting["ContainerName"] as string;
                // An empty string counts as unset, so clearing the setting falls back to the site
                // default.
                return string.IsNullOrEmpty(name) ? CaldeRiaSiteSetting.Current.DefaultContainerName : name;
            }
            set { Setting["ContainerName"] = value; }
        }

        public bool NeedAuthentication
        {
            // GetType returns the runtime subclass, so the attribute is looked for on the concrete
            // portlet type.
            get { return Attribute.IsDefined(GetType(), typeof(AuthenticationPortletAttribute)); }
        }

        protected void Navigate(Type type, params string[] querystring)
        {
            // Does nothing when the hosting page is not a BasePage.
            BasePage page = Page as BasePage;
            if (page != null)
            {
                page.Navigate(type, querystring);
            }
        }

        #region IPortletSettingManager Members

        public void LoadSetting(object setting)
        {
            ((IStateManager)this.setting).LoadViewState(setting);
        }

        public object SaveSetting()
        {
            // StateBag saves only entries changed while it was tracking, and it can return null
            // when nothing changed.
            return ((IStateManager)this.setting).SaveViewState();
        }

        /// <summary>
        /// Tracking must start before the settings are changed if those changes are to appear in
        /// SaveSetting. Values set earlier are not saved.
        /// </summary>
        public void TrackSetting()
        {
            ((IStateManager)this.setting).TrackViewState();
        }

        #endregion
    }
}
