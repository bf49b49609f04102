using System.Collections.Generic;

namespace CaldeRia.Core.Authentication
{
    /// <summary>
    /// The actions of one resource type, as DescriptorService reads them from its action enum.
    /// </summary>
    public class Descriptor
    {
        private string name = string.Empty;

        private List<ActionDescriptor> list = new List<ActionDescriptor>();

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public List<ActionDescriptor> List
        {
            get { return list; }
        }
    }

    /// <summary>
    /// One action: its bit position in a permission mask and its description.
    /// </summary>
    public class ActionDescriptor
    {
        private int position;

        private string description = string.Empty;

        public int Position
        {
            get { return position; }
            set { position = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }
    }
}
