/*
 * Marker attribute with no data, allowed once per property or field and inherited by subclasses.
 */
using System;
namespace CaldeRia.Core.Attributes
{
    [System.AttributeUsage(AttributeTargets.Property|AttributeTargets.Field,AllowMultiple=false,Inherited=true)]
    public class PortletSettingAttribute:Attribute
    {
        public PortletSettingAttribute()
        {
        }
    }
}
