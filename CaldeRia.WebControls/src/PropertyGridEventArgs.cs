/*
 * Event argument types for PropertyGrid. BeforeGenerateObject carries the object about to be shown
 * or filled, so a handler can set values the grid leaves alone. CreatingItem carries one
 * property's descriptor and can cancel that property's row.
 */
using System;
using System.ComponentModel;

namespace CaldeRia.WebControls
{
    public delegate void PropertyGridEventHandler(object sender, PropertyGridEventArgs e);

    public delegate void PropertyGridCreateItemEventHandler(object sender, PropertyGridCreateItemEventArgs e);

    public class PropertyGridEventArgs : EventArgs
    {
        /// <summary>
        /// During DataBind this is the caller's object. On a postback read it is a brand-new
        /// instance, passed before any posted value is applied.
        /// </summary>
        private readonly object _selectedObject;

        public PropertyGridEventArgs(object selectedObject)
        {
            _selectedObject = selectedObject;
        }

        public object SelectedObject
        {
            get { return _selectedObject; }
        }
    }

    /// <summary>
    /// Setting Cancel leaves the property out of the grid.
    /// </summary>
    public class PropertyGridCreateItemEventArgs : CancelEventArgs
    {
        private readonly PropertyDescriptor _propertyDescriptor;

        public PropertyGridCreateItemEventArgs(PropertyDescriptor propertyDescriptor)
        {
            _propertyDescriptor = propertyDescriptor;
        }

        public PropertyDescriptor PropertyDescriptor
        {
            get { return _propertyDescriptor; }
        }
    }
}
