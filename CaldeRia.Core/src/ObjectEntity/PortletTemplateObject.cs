using System;
using Activa.CoolStorage;
using CaldeRia.Core;

namespace CaldeRia.Core.ObjectEntity
{
    /// <summary>
    /// A portlet container template; CodeName is the key used by the container drop-down and the
    /// template cache.
    /// </summary>
    [MapTo("T_PortletTemplates")]
    public abstract class PortletTemplateObject:CSObject<PortletTemplateObject,Guid>
    {
        public abstract Guid TemplateID
        {
            get; set;
        }

        /// <summary>
        /// the name of the Portlet Template
        /// </summary>
        public abstract string CodeName
        {
            get; set;
        }


        /// <summary>
        /// the description of the Portlet
        /// </summary>
        public abstract string FriendlyName
        {
            get; set;
        }

        /// <summary>
        /// Path relative to a skin's Container folder, used to load the container control.
        /// </summary>
        public abstract string TemplateFilePath
        {
            get;set;
        }
    }
}
