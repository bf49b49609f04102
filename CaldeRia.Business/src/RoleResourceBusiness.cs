/*
 * Reads and writes a long permission value stored per role ID and resource ID pair in CoolStorage.
 */
using System;
using Activa.CoolStorage;
using CaldeRia.Core.ObjectEntity;

namespace CaldeRia.Business.ObjectBusiness
{
    public sealed class RoleResourceBusiness
    {
        private RoleResourceBusiness() { }

        public static long GetRolePermission(Guid roleID, Guid resourceID)
        {
            long permission = 0;

            // Any exception from the read, including a missing pair, leaves the result at 0, so an
            // unset pair and a failed read both return 0.
            try
            {
                RoleResourceObject roleResourceObj = CSObject<RoleResourceObject, Guid, Guid>.Read(roleID, resourceID);

                permission = roleResourceObj.Permission;
            }
            catch
            {
            }

            return permission;
        }

        public static void InsertOrUpdateRoleResource(Guid roleID, Guid resourceID, long permission)
        {
            RoleResourceObject roleResourceObj;

            // Only the not-found exception switches to creating a new row; any other read failure
            // propagates and nothing is saved.
            try
            {
                 roleResourceObj = CSObject<RoleResourceObject, Guid, Guid>.Read(roleID, resourceID);
            }
            catch(CSObjectNotFoundException)
            {
                roleResourceObj = CSObject<RoleResourceObject>.New();

                roleResourceObj.RoleID = roleID;
                roleResourceObj.ResourceID = resourceID;
            }

            roleResourceObj.Permission = permission;

            roleResourceObj.Save();
        }
    }
}
