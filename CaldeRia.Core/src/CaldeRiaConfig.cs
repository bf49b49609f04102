/*
 * Holds site-wide defaults as static properties, filled once by the static constructor from a
 * calderia.config XML file. The file is looked up in the web application root when a request
 * context exists, otherwise in the application base directory. Only non-empty root-element
 * attributes replace the field defaults, and LoginUrl is not read from the file at all.
 */
using System;
using System.IO;
using System.Security.Permissions;
using System.Xml;
using System.Web;

namespace CaldeRia.Core
{

    #region CaldeRiaConfig
    /// <summary>
    /// Provides a strong-typed instance of the
    /// CaldeRia configuration file
    /// </summary>
    public static class CaldeRiaConfig
    {

        /// <summary>
        /// initializes the <see cref="CaldeRiaConfig" /> class.
        /// </summary>
        static CaldeRiaConfig()
        {
            // Static field initializers run before this body, so the defaults declared below never
            // overwrite values loaded here; a missing or malformed file throws here and surfaces
            // as a TypeInitializationException on first use of the class.
            Initialize();
        }

        /// <summary>
        /// found the configuration file first
        /// then parse the document and initialize our properties
        /// </summary>
        static void Initialize()
        {
            string filePath = string.Empty;
            HttpContext context = HttpContext.Current;
            if (context != null)
            {
                // MapPath turns the application-relative path into the physical path of the file
                // in the site root.
                filePath = context.Server.MapPath("~/calderia.config");
            }
            else
            {
                // Without a current request there is no MapPath, so fall back to the directory the
                // app domain was loaded from.
                filePath = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "calderia.config");
            }
            if (!(File.Exists(filePath)))
            {
                throw new FileNotFoundException("CaldeRia's configuration file was not found!", filePath);
            }

            XmlDocument doc = new XmlDocument();
            // Load throws on malformed XML, and that failure escapes the type initializer just
            // like the missing-file case.
            doc.Load(filePath);

            LoadConfigFromXmlDocument(doc);
        }

        /// <summary>
        /// load the config document from configuration file
        /// </summary>
        /// <param name="doc">The doc.</param>
        private static void LoadConfigFromXmlDocument(XmlDocument doc)
        {

            #region custom config section
            //custom config section
            string defaultSkinName = doc.DocumentElement.GetAttribute("defaultSkinName");
            // GetAttribute returns an empty string for an absent attribute, so absent and empty
            // attributes both keep the default value.
            if (!(string.IsNullOrEmpty(defaultSkinName)))
            {
                CaldeRiaConfig.defaultSkinName = defaultSkinName;
            }

            string defaultPageTabName = doc.DocumentElement.GetAttribute("defaultPageTabName");
            if (!(string.IsNullOrEmpty(defaultPageTabName)))
            {
                CaldeRiaConfig.defaultPageTabName = defaultPageTabName;
            }

            string defaultPortletTemplate = doc.DocumentElement.GetAttribute("defaultPortletTemplate");
            if (!(string.IsNullOrEmpty(defaultPortletTemplate)))
            {
                CaldeRiaConfig.defaultPortletTemplate = defaultPortletTemplate;
            }
            #endregion
        }

        /// <summary>
        /// Stays empty unless the file supplies defaultPortletTemplate; PortletTemplateCache copies
        /// it into the default template it creates.
        /// </summary>
        private static string defaultPortletTemplate = "";

        public static string DefaultPortletTemplate
        {
            get { return CaldeRiaConfig.defaultPortletTemplate; }
            set { CaldeRiaConfig.defaultPortletTemplate = value; }
        }

        /// <summary>
        /// No loading step sets this value; it changes only through the setter.
        /// </summary>
        private static string loginUrl = "";

        public static string LoginUrl
        {
            get { return CaldeRiaConfig.loginUrl; }
            set { CaldeRiaConfig.loginUrl = value; }
        }
        #region properties

        private static string defaultSkinName = "default";

        public static string DefaultSkinName
        {
            get { return defaultSkinName; }
            set { defaultSkinName = value; }
        }

        /// <summary>
        /// This is the page name LayoutPage falls back to when neither the pageid nor the tabname
        /// parameter resolves a page.
        /// </summary>
        private static string defaultPageTabName = "CaldeRia.Default";

        public static string DefaultPageTabName
        {
            get { return defaultPageTabName; }
            set { defaultPageTabName = value; }
        }

        #endregion
    }
    #endregion

}
