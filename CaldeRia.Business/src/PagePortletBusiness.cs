/*
 * Holds only a private constructor, so it cannot be instantiated and offers no operations.
 */
using Activa.CoolStorage;

namespace CaldeRia.Business.ObjectBusiness
{
    public class PagePortletBusiness
    {
        private PagePortletBusiness() { }
    }
}
