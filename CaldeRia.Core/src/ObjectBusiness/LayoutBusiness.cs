/*
 * Static access to layout records; the private constructor prevents instances, and GetAllLayouts
 * returns the list from LayoutObject.List().
 */
using System.Collections.Generic;
using Activa.CoolStorage;
using CaldeRia.Core.ObjectEntity;

namespace CaldeRia.Core.ObjectBusiness
{
    public sealed class LayoutBusiness
    {
        private LayoutBusiness()
        {
        }

        public static IList<LayoutObject> GetAllLayouts()
        {
            CSList<LayoutObject> layouts = LayoutObject.List();
            return layouts;
        }
    }
}
