/*
 * Maps T_SiteSetting rows, keyed by a Guid ID, each holding one named setting as a RegisterKey and
 * RegisterValue string pair.
 */
using System;
using Activa.CoolStorage;

namespace CaldeRia.Core.ObjectEntity
{
    [MapTo("T_SiteSetting")]

    public abstract class SiteSettingObject : CSObject<SiteSettingObject, Guid>
    {
        public abstract Guid ID
        {
            get;
            set;
        }

        public abstract string RegisterKey
        {
            get;
            set;
        }

        public abstract string RegisterValue
        {
            get;
            set;
        }
    }
}
