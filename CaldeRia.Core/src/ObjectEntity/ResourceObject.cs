/*
 * Maps a secured resource row in T_Resources, keyed by a Guid, with its per-role permission rows
 * loaded lazily.
 */
using System;
using Activa.CoolStorage;

namespace CaldeRia.Core.ObjectEntity
{
    [MapTo("T_Resources")]
    public abstract class ResourceObject : CSObject<ResourceObject, Guid>
    {
        /// <summary>
        /// Read by ValidatePermission, which ORs the Permission masks of the caller's roles.
        /// </summary>
        [OneToMany(LocalKey = "ResourceID", ForeignKey = "ResourceID")]
        [Lazy]
        public abstract CSList<RoleResourceObject> RoleResource
        {
            get;
        }

        public abstract Guid ResourceID
        {
            get;
            set;
        }

        /// <summary>
        /// The unique field that ValidatePermission looks resources up by.
        /// </summary>
        public abstract string InnerResourceID
        {
            get;
            set;
        }


        public abstract Guid ParentResourceID
        {
            get;
            set;
        }

        public abstract string ResourceName
        {
            get;
            set;
        }

        public abstract string Description
        {
            get;
            set;
        }

        public abstract string ResourceType
        {
            get;
            set;
        }
    }
}
