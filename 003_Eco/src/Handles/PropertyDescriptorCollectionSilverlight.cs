using System;
using System.Collections.ObjectModel;

namespace Eco.Handles
{
  /// <summary>
  /// An ordered collection of property descriptors that can be searched by name.
  /// </summary>
  public class PropertyDescriptorCollectionSilverlight : Collection<PropertyDescriptorSilverlight>
  {
    public PropertyDescriptorCollectionSilverlight(PropertyDescriptorSilverlight[] descriptors)
    {
      if (descriptors != null)
        foreach (PropertyDescriptorSilverlight descriptor in descriptors)
          Add(descriptor);
    }

    /// <summary>
    /// The descriptor of the name, or null.
    /// </summary>
    public PropertyDescriptorSilverlight Find(string name, bool ignoreCase)
    {
      foreach (PropertyDescriptorSilverlight descriptor in this)
      {
        if (String.Equals(descriptor.Name, name, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal))
          return descriptor;
      }
      return null;
    }
  }
}
