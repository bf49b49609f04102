/*
 * Saves one resource row per call through CoolStorage from caller-supplied fields, with no check
 * for an existing row with the same inner ID.
 */
using System;
using Activa.CoolStorage;
using CaldeRia.Core.ObjectEntity;

namespace CaldeRia.Business.ObjectBusiness
{
    public sealed class ResourceBusiness
    {
        private ResourceBusiness() { }

        public static void InsertResource(
            string innerResourceID, Guid parentResourceID, string resourceName, string description, string resourceType)
        {
            ResourceObject resourceObj = CSObject<ResourceObject>.New();

            // The inner ID is a string, so PageBusiness passes a page GUID in text form.
            resourceObj.InnerResourceID = innerResourceID;
            resourceObj.ParentResourceID = parentResourceID;
            resourceObj.ResourceName = resourceName;
            resourceObj.Description = description;
            resourceObj.ResourceType = resourceType;

            resourceObj.Save();
        }
    }
}
