using System;
using System.Collections;
//should not modified, authenication module should not depand to the web.
namespace CaldeRia.Core.Authentication
{
    /// <summary>
    /// A principal built from an identity and a list of role names. The list object passed in is
    /// the one consulted later, so later changes to it are seen.
    /// </summary>
    [Serializable()]
    public class CustomPrincipal : System.Security.Principal.IPrincipal
    {
        /// <summary>
        /// holds the identity object.
        /// </summary>
        private System.Security.Principal.IIdentity identity;

        /// <summary>
        /// holds the roles that the identity object has.
        /// </summary>
        private ArrayList roles;

        /// <summary>
        /// Constructor which takes the identity objects as well as the roles for this identity.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="rolesArray"></param>
        public CustomPrincipal(System.Security.Principal.IIdentity id, ArrayList rolesArray)
        {
            identity = id;
            roles = rolesArray;
        }

        /// <summary>
        /// This method is used to check whether the identity object has the specified role or not.
        /// </summary>
        /// <param name="role"></param>
        /// <returns></returns>
        public bool IsInRole(string role)
        {
            // ArrayList.Contains uses Equals, so names match ordinally and case-sensitively, and
            // non-string items never match. A null list makes this throw.
            return roles.Contains(role);
        }

        /// <summary>
        /// Implmentation of the IPrincipal.Identity Property.
        /// </summary>
        public System.Security.Principal.IIdentity Identity
        {
            get
            {
                return identity;
            }
            // Unlike IPrincipal, which only requires a getter, the identity here can be replaced
            // after construction.
            set
            {
                identity = value;
            }
        }
    }
}
