/*
 * Lets the designer write a ComboItem into generated code as a call to its parameterless
 * constructor. CanConvertTo reports that InstanceDescriptor is supported. ConvertTo builds the
 * descriptor. Every other conversion goes to ExpandableObjectConverter, which also shows the
 * item's properties as an expandable list.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;

namespace CaldeRia.WebControls
{
    public class ComboItemConverter : ExpandableObjectConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(InstanceDescriptor))
            {
                return(true);
            }
            return(base.CanConvertTo(context, destinationType));
        }

        // Converts the given value object to the specified destination type.
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if ((destinationType == typeof(InstanceDescriptor)) && (value is ComboItem))
            {
                ConstructorInfo info = typeof(ComboItem).GetConstructor(new Type[0]);
                if (info != null) {
                    // Passing false for isComplete says the constructor call alone does not
                    // describe the item, so the serializer then sets its changed properties one by
                    // one.
                    return(new InstanceDescriptor(info, null, false));
                }
            }
            // This is also reached for a non-ComboItem value, or if no parameterless constructor
            // is found.
            return(base.ConvertTo(context, culture, value, destinationType));
        }
    }
}
