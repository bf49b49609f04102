/*
 * Attaches one non-inherited text to an enum type or an enum field, which can later be read or
 * replaced through the Description property.
 */
using System;

namespace CaldeRia.Core.Attributes
{
    [AttributeUsage(AttributeTargets.Enum | AttributeTargets.Field,
       Inherited = false, AllowMultiple = false)]
    public class PermissionDescriptionAttribute : Attribute
    {
        /// <summary>
        /// The constructor overwrites this empty default with whatever it is given, including null.
        /// </summary>
        private string description = string.Empty;

        public PermissionDescriptionAttribute(string description)
        {
            this.description = description;
        }

        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
            }
        }
    }
}
