/*
 * Only a private constructor, so no instances or operations exist.
 */
using Activa.CoolStorage;

namespace CaldeRia.Business.ObjectBusiness
{
    public sealed class RoleBusiness
    {
        private RoleBusiness() { }
    }
}
