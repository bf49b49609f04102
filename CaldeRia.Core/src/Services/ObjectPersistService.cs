/*
 * Flattens an object's property tree into a string dictionary, and writes such a dictionary back
 * onto an object. Keys are property names joined with a backslash, for example Font\Size. Each
 * name passes through Escape first, so a backslash inside a name cannot be taken for a separator.
 * Values are produced and parsed by each property's TypeConverter. On both paths, any property
 * whose converter exposes sub-properties is walked recursively, so a dictionary from SaveObject
 * can be fed to LoadObject on an object of the same shape.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;

namespace CaldeRia.Core.Services
{
    public static class ObjectPersistService
    {
        // Methods
        public static Dictionary<string, string> SaveObject(object persistObject)
        {
            // A parent's key and the keys of its children all land in this one flat dictionary.
            Dictionary<string, string> objDictionary = new Dictionary<string, string>();
            PropertyDescriptorCollection props = TypeDescriptor.GetProperties(persistObject);
            PersistObject(props, objDictionary, persistObject, string.Empty);

            return objDictionary;
        }

        /// <summary>
        /// Fills the given instance in place and returns that same instance. Keys that match no
        /// property are ignored, and properties without a key keep their current values.
        /// </summary>
        public static object LoadObject(Dictionary<string, string> result, object loadedObject)
        {
            PropertyDescriptorCollection props = TypeDescriptor.GetProperties(loadedObject);
            LoadObjectValue(loadedObject, result, props, "");

            return loadedObject;
        }

        private static void LoadObjectValue(object valueObject, Dictionary<string, string> dict, PropertyDescriptorCollection props, string valuepath)
        {
            foreach (PropertyDescriptor prop in props)
            {
                string propName = Escape(prop.Name);
                string propFullName = propName;
                if (!string.IsNullOrEmpty(valuepath))
                {
                    propFullName = string.Format("{0}\\{1}", valuepath, propName);
                }

                if (dict.ContainsKey(propFullName))
                {
                    //try to convert 
                    object value = dict[propFullName];
                    // A value is set only when the converter can parse strings; other properties
                    // are still descended into below.
                    TypeConverter converter = prop.Converter;
                    if (converter.CanConvertFrom(typeof(string)))
                    {
                        prop.SetValue(valueObject, converter.ConvertFromString(value.ToString()));
                    }
                }

                // The child is read after any set above, so sub-properties are applied to the
                // freshly converted value.
                object childValue = null;
                try
                {
                    //here the GetValue may throw exception, due to the 
                    //the property's getter function need the depend properties.
                    //but the depend properties may have not been loaded
                    //we have to load the value again until we have loaded all the 
                    //valude through iterate.
                    childValue = prop.GetValue(valueObject);
                }
                catch
                {
                }

                if (childValue != null && prop.Converter.GetPropertiesSupported())
                {
                    PropertyDescriptorCollection childProps = prop.Converter.GetProperties(childValue);
                    LoadObjectValue(childValue, dict, childProps, propFullName);
                }
            }
        }

        private static void PersistObject(PropertyDescriptorCollection props, Dictionary<string, string> result, object valueObject, string path)
        {
            //sort by name
            props = props.Sort();

            // The collection is sorted by name, so the walk order does not depend on the order
            // TypeDescriptor returns.
            foreach (PropertyDescriptor prop in props)
            {
                //make sure the name has no '\' character.
                string propName = Escape(prop.Name);
                string propFullName = propName;
                //build the full name
                if (!string.IsNullOrEmpty(path))
                {
                    propFullName = string.Format("{0}\\{1}", path, propFullName);
                }
                object value = null;
                try
                {
                    // A getter that throws is treated like null, and the property is stored as an
                    // empty string.
                    value = prop.GetValue(valueObject);
                }
                catch
                {
                }

                //get the value
                string valueString = string.Empty;
                if (value != null)
                {
                    // Converter text is preferred because it is what ConvertFromString reads back
                    // in LoadObjectValue; ToString is only a fallback.
                    if (prop.Converter.CanConvertTo(typeof(string)))
                    {
                        valueString = prop.Converter.ConvertToString(value);
                    }
                    else
                    {
                        valueString = value.ToString();
                    }
                }
                // Parents are stored too, not just leaves, and a repeated key overwrites the
                // earlier entry.
                result[propFullName] = valueString;

                //if the property has child properties then...
                if (value != null && prop.Converter.GetPropertiesSupported())
                {
                    // Recursion happens only for a non-null value whose converter reports
                    // sub-properties, such as an expandable object.
                    PropertyDescriptorCollection properties = prop.Converter.GetProperties(value);
                    PersistObject(properties, result, value, propFullName);
                }
            }
        }

        /// <summary>
        /// Replaces each '\' with "*|*" and each '|' with "||", so an escaped name never holds the
        /// path separator. For example, a\b becomes a*|*b. Null or empty input gives an empty
        /// string.
        /// </summary>
        private static string Escape(string value)
        {
            // The builder is made only at the first special character, so a name without one is
            // returned as the same string.
            StringBuilder builder = null;
            int startIndex = 0;
            // count is the length of the run of plain characters since startIndex; it is flushed
            // before each replacement and again after the loop.
            int count = 0;
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }

            // For "a|b": 'a' makes count 1; '|' flushes "a" and appends "||"; then 'b' is flushed
            // after the loop, giving "a||b".
            for (int i = 0; i < value.Length; i++)
            {
                switch (value[i])
                {
                    case '\\':
                        if (builder == null)
                        {
                            // The five extra characters leave room for some replacement text
                            // before the builder has to grow.
                            builder = new StringBuilder(value.Length + 5);
                        }
                        if (count > 0)
                        {
                            builder.Append(value, startIndex, count);
                        }
                        builder.Append("*|*");
                        startIndex = i + 1;
                        count = 0;
                        break;
                    case '|':
                        if (builder == null)
                        {
                            builder = new StringBuilder(value.Length + 5);
                        }
                        if (count > 0)
                        {
                            builder.Append(value, startIndex, count);
                        }
                        builder.Append("||");
                        startIndex = i + 1;
                        count = 0;
                        break;

                    default:
                        count++;
                        break;
                }
            }
            if (builder == null)
            {
                return value;
            }
            if (count > 0)
            {
                builder.Append(value, startIndex, count);
            }

            return builder.ToString();
        }
    }
}
