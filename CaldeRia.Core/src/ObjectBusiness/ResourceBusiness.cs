/*
 * Static helper that creates one ResourceObject row from its arguments and saves it at once; no
 * existence check is made, so calling it twice with the same values stores two rows.
 */
using System;
using CaldeRia.Core.ObjectEntity;
using Activa.CoolStorage;

namespace CaldeRia.Core.ObjectBusiness
{
    /// <summary>
    /// 新建资源的方法
    /// </summary>
    public sealed class ResourceBusiness
    {
        /// <summary>
        /// Private constructor: the class is used only through its static method.
        /// </summary>
        private ResourceBusiness()
        { 
        
        }

        /// <summary>
        /// 新建资源的方法
        /// </summary>
        /// <param name="innerResourceID"></param>
        /// <param name="parentResourceID"></param>
        /// <param name="resourceName"></param>
        /// <param name="description"></param>
        /// <param name="resourceType"></param>
        public static void InsertResource(string innerResourceID, Guid parentResourceID, string resourceName, string description, string resourceType)
        {
            ResourceObject resource = CSObject<ResourceObject>.New();
            resource.InnerResourceID = innerResourceID;
            resource.ParentResourceID = parentResourceID;
            resource.ResourceName = resourceName;
            resource.Description = description;
            resource.ResourceType = resourceType;
            // The row is written here and nothing is returned to the caller, not even the new row.
            resource.Save();

        }
    }
}
