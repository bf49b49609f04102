/*
 * CoolStorage entity for T_PermissionDescriptor keyed by a Guid ID, holding a descriptor's name
 * and type together with the resource type and action type it applies to, all as strings.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace CaldeRia.Core.ObjectEntity
{
    [Activa.CoolStorage.MapTo("T_PermissionDescriptor")]
    public abstract class PermissionDescriptorObject : Activa.CoolStorage.CSObject<PermissionDescriptorObject, System.Guid>
    {
        public abstract System.Guid ID
        {
            get;
            set;
        }

        public abstract string DescriptorName
        {
            get;
            set;
        }

        public abstract string DescriptorType
        {
            get;
            set;
        }

        public abstract string ResourceType
        {
            get;
            set;
        }


        public abstract string ActionType
        {
            get;set;
        }
    }
}
