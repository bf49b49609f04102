/*
 * Maps role IDs to permission records for one resource and answers whether any of a given set of
 * roles grants a requested action.
 */
using System;
using System.Collections.Generic;
using CaldeRia.Core.ObjectEntity;

namespace CaldeRia.Core.Collection
{
    public class RoleResourceCollection
    {
        private Dictionary<Guid, RoleResourceObject> dict;

        public RoleResourceCollection()
        {
            this.dict = new Dictionary<Guid, RoleResourceObject>(16);
        }

        /// <summary>
        /// 获取用户(或角色)的权限数据
        /// </summary>
        /// <param name="action">The permission.</param>
        /// <param name="roles">The roles.</param>
        /// <returns><c>true</c> if the specified permission contains permission; otherwise, <c>false</c>.</returns>
        public bool GetPermission(long action, IEnumerable<Guid> roles)
        {
            // Takes the bitwise union over all given roles, and roles with no entry add nothing.
            // Example: permissions 1 and 4 give 5, so action 4 returns true and action 2 false. An
            // empty role list or action 0 returns false.
            long perm = 0;
            foreach (Guid role in roles)
            {
                if (this.dict.ContainsKey(role))
                {
                    perm |= this.dict[role].Permission;
                }
            }
            return (perm & action) > 0;
        }

        public RoleResourceObject this[Guid key]
        {
            get { return this.dict[key]; }
            set { this.dict[key] = value; }
        }

    }
}
