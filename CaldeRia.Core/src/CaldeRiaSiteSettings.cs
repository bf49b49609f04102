/*
 * Holds site-wide settings as plain string properties and keeps one shared instance, Current,
 * loaded on first read from the SiteSettingObject rows as a key/value map that
 * ObjectPersistService.LoadObject applies to the instance. Save goes the other way:
 * ObjectPersistService.SaveObject turns the instance into a map, and each entry is written to its
 * row by key, updated if present or inserted if not. Reset drops the shared instance so the next
 * read of Current loads it again. The two drop-down editors fill their items from the role and
 * portlet-template tables for the properties that name them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web;
using System.Xml.Serialization;
using Activa.CoolStorage;
using CaldeRia.Core.Services;
using CaldeRia.WebControls;

namespace CaldeRia.Core
{
    [System.AttributeUsage(AttributeTargets.Property,AllowMultiple=false,Inherited=true)]
    public class CaldeRiaSiteSettingAttribute:Attribute
    {
        public CaldeRiaSiteSettingAttribute()
        {
        }
    }

    public sealed class CaldeRiaSiteSetting
    {
        #region basic site setting attribute used by the UI module. goto for Register User Role.
        private string _siteName;

        private string _loginPageUrl;

        private string _homeUrl;

        private string _defaultRegisterUserRoleID;

        #endregion

        #region set and get skin's style

        /// <summary>
        /// the site's stylesheets, separated by '|'.
        /// </summary>
        private string _styleSheetListString;

        #endregion

        #region DefaultContainerName

        private string defaultContainerName;

        [Description("The name of the site.")]
        [CaldeRiaSiteSettingAttribute]
        public string SiteName
        {
            get { return _siteName; }
            set { _siteName = value; }
        }

        [Description("The name of the site.")]
        [CaldeRiaSiteSettingAttribute]
        public string LoginPageUrl
        {
            get { return _loginPageUrl; }
            set { _loginPageUrl = value; }
        }

        [Description("The name of the site.")]
        [CaldeRiaSiteSettingAttribute]
        public string HomeUrl
        {
            get { return _homeUrl; }
            set { _homeUrl = value; }
        }

        [PropertyEditor(typeof(UserRoleEditor))]
        [CaldeRiaSiteSettingAttribute]
        public string DefaultRegisterUserRoleID
        {
            get { return _defaultRegisterUserRoleID; }
            set { _defaultRegisterUserRoleID = value; }
        }

        [Description("The stylesheets of the site.")]
        [CaldeRiaSiteSettingAttribute]
        public string StyleSheetListString
        {
            get { return _styleSheetListString; }
            set { _styleSheetListString = value; }
        }

        [Description("The portlet's default container of the site.")]
        [CaldeRiaSiteSettingAttribute]
        [PropertyEditor(typeof(ContainerEditor))]
        public string DefaultContainerName
        {
            get { return defaultContainerName; }
            set { defaultContainerName = value; }
        }

        #endregion

        #region Save and Load using CaldeRiaSiteSettings

        /// <summary>
        /// Shared by every request; written only under syncRoot, by the Current getter and by
        /// Reset.
        /// </summary>
        private static CaldeRiaSiteSetting current;

        private static readonly object syncRoot = new object();

        public static CaldeRiaSiteSetting Current
        {
            get
            {
                // The lock is held for every read and across the database load, so concurrent
                // first readers wait for a single load instead of each loading.
                lock (syncRoot)
                {
                    if (current == null)
                    {
                        // current is assigned before the rows are read; if listing or LoadObject
                        // throws, the field keeps this partly filled instance and later reads
                        // return it without loading again.
                        current = new CaldeRiaSiteSetting();
                        CSList<CaldeRia.Core.ObjectEntity.SiteSettingObject, Guid> list = CSObject<CaldeRia.Core.ObjectEntity.SiteSettingObject, Guid>.List();
                        Dictionary<string, string> settings = new Dictionary<string, string>(list.Count);
                        foreach (CaldeRia.Core.ObjectEntity.SiteSettingObject setting in list)
                        {
                            // Indexer assignment, so if two rows share a RegisterKey the later one
                            // in the list wins instead of throwing.
                            settings[setting.RegisterKey] = setting.RegisterValue;
                        }

                        ObjectPersistService.LoadObject(settings, current);
                    }

                    return current;
                }
            }
        }

        /// <summary>
        /// reset the current site's setting.
        /// note: be careful to use it
        /// </summary>
        public void Reset()
        {
            // Clears the shared instance under the lock; the next read of Current reloads from the
            // database.
            lock (syncRoot)
            {
                current = null;
            }
        }

        /// <summary>
        /// save the site's setting.
        /// </summary>
        public void Save()
        {
            // Save writes to the database only and leaves the shared instance alone, so saving an
            // instance other than Current shows through Current only after Reset.
            Dictionary<string, string> settings = ObjectPersistService.SaveObject(this);
            foreach (KeyValuePair<string, string> keyValuePair in settings)
            {
                InsertOrUpdateSiteSetting(keyValuePair.Key,keyValuePair.Value);
            }
        }

        /// <summary>
        /// insert or update site setting
        /// </summary>
        /// <param name="key">设置项目的关键字</param>
        /// <param name="val">设置项目的值</param>
        private void InsertOrUpdateSiteSetting(string key, string val)
        {
            // Looks the row up by its unique RegisterKey; with none found a new row is created for
            // the key, and either way the value is set and saved, so this path never gives a key a
            // second row.
            CaldeRia.Core.ObjectEntity.SiteSettingObject setting = CSObject<CaldeRia.Core.ObjectEntity.SiteSettingObject>.ReadUsingUniqueField("RegisterKey", key);
            if (setting == null)
            {
                setting = CSObject<CaldeRia.Core.ObjectEntity.SiteSettingObject>.New();
                setting.RegisterKey = key;
            }

            setting.RegisterValue = val;
            setting.Save();
        }

        #endregion
    }

    public class UserRoleEditor : DropDownPropertyEditor
    {
        public override void Prepare()
        {
            // Cleared first so calling Prepare again does not duplicate items; each item shows
            // RoleName and stores the RoleID Guid as its string value.
            Items.Clear();
            foreach(CaldeRia.Core.ObjectEntity.RoleObject role in CSObject<CaldeRia.Core.ObjectEntity.RoleObject,Guid>.List())
            {
                System.Web.UI.WebControls.ListItem item = new System.Web.UI.WebControls.ListItem(role.RoleName,role.RoleID.ToString());
                Items.Add(item);
            }
        }
    }

    public class ContainerEditor : DropDownPropertyEditor
    {
        public override void Prepare()
        {
            Items.Clear();
            // Lists every portlet template, showing FriendlyName and storing CodeName, which is
            // the string DefaultContainerName ends up holding.
            foreach (CaldeRia.Core.ObjectEntity.PortletTemplateObject ptemplate in CSObject<CaldeRia.Core.ObjectEntity.PortletTemplateObject, Guid>.List())
            {
                System.Web.UI.WebControls.ListItem item = new System.Web.UI.WebControls.ListItem(ptemplate.FriendlyName, ptemplate.CodeName);
                Items.Add(item);
            }           
        }
    }
}
