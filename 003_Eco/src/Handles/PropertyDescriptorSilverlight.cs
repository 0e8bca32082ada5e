/*
 * Holds a property name, set at construction and changeable afterwards through Name.
 */
using System;

namespace Eco.Handles
{
    public class PropertyDescriptorSilverlight
    {
        private string name;

        public PropertyDescriptorSilverlight(string name, object o)
        {
            // Goes through the setter, so construction and later renames share one path.
            Name = name;
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        internal void OnValueChanged(object o, EventArgs e)
        {
        }
    }
}
