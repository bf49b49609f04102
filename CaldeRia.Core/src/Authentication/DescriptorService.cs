/*
 * Builds and caches, per resource type name, a list of the actions that type supports. The stored
 * row for that type names an enum type, and each enum member becomes a position plus a display
 * text. Nothing in this class removes entries, so each name is read from storage once per process.
 */
using System;
using System.Collections.Concurrent;
using CaldeRia.Core.ObjectEntity;
using Activa.CoolStorage;
using System.Reflection;
using CaldeRia.Core.Attributes;

namespace CaldeRia.Core.Authentication
{
    public static class DescriptorService
    {
        static ConcurrentDictionary<string, Descriptor> dict;

        static DescriptorService()
        {
            dict = new ConcurrentDictionary<string, Descriptor>();
        }

        /// <summary>
        /// Gets the descriptor.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        public static Descriptor GetDescriptor(string name)
        {
            Descriptor desp = null;
            if (dict.ContainsKey(name))
            {
                desp = dict[name];
            }
            else
            {
                // The stored ActionType string is resolved with Type.GetType, which needs an
                // assembly-qualified name unless the enum lives in the calling assembly or
                // mscorlib.
                PermissionDescriptorObject action = CSObject<PermissionDescriptorObject>.ReadUsingUniqueField("ResourceType", name);
                //get the action type
                Type actionEnumType = Type.GetType(action.ActionType);
                Array values = Enum.GetValues(actionEnumType);

                desp = new Descriptor();
                desp.Name = name;
                foreach (Enum item in values)
                {
                    string enumValue = item.ToString();
                    //find the attibute
                    FieldInfo info = item.GetType().GetField(enumValue);
                    // The text comes from PermissionDescriptionAttribute when the member has one,
                    // and otherwise from the member's own name.
                    PermissionDescriptionAttribute descAttribute = (PermissionDescriptionAttribute)Attribute.GetCustomAttribute(info, typeof(PermissionDescriptionAttribute));
                    //if there has permission descirption ,use it.
                    if (descAttribute != null)
                    {
                        ActionDescriptor descriptor = new ActionDescriptor();
                        // Position is the member's integer value; the (int) unbox succeeds only
                        // for enums whose underlying type is int.
                        descriptor.Position = (int)Enum.Parse(actionEnumType, enumValue);
                        descriptor.Description = descAttribute.Description;
                        desp.List.Add(descriptor);
                    }
                    else
                    {
                        ActionDescriptor descriptor = new ActionDescriptor();
                        descriptor.Position = (int)Enum.Parse(actionEnumType, enumValue);
                        descriptor.Description = info.Name;
                        desp.List.Add(descriptor);
                    }
                }
                // The entry is stored with the indexer, so a name built twice keeps the later
                // descriptor.
                dict[name] = desp;
            }
            return desp;
        }
    }
}
