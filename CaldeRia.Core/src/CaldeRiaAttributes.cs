/*
 * Two class-level marker attributes, each allowed once per class and inherited: one carries a
 * navigation name set through its constructor or property, the other carries no data.
 */
using System;
using System.Security.Permissions;
using System.Web;

namespace CaldeRia.Core
{
    /// <summary>
    /// The link demand requires any caller that links to this type to hold at least Minimal ASP.NET
    /// hosting permission.
    /// </summary>
    [System.AttributeUsage(AttributeTargets.Class,AllowMultiple=false,Inherited=true),AspNetHostingPermission(SecurityAction.LinkDemand,Level=AspNetHostingPermissionLevel.Minimal)]
    public class NavigationPortletAttribute:Attribute
    {
        public string NavigationName
        {
            get { return navigationName; }
            set { navigationName = value; }
        }

        private string navigationName = string.Empty;

        public NavigationPortletAttribute(string navigationName)
        {
            this.navigationName = navigationName;
        }
    }

    [System.AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class AuthenticationPortletAttribute:Attribute
    {
        public AuthenticationPortletAttribute()
        { 
        }
    }
}
