using System;
using System.Collections;
using System.Collections.Generic;
using Eco;
using Eco.UmlRt;

namespace Eco.UmlRt.Impl
{

	/// <summary>
	/// Collection of packages
	/// </summary>
  public class PackageCollection : ModelElementCollectionBaseY<IPackage>, IPackageCollection
	{

    /// <summary>
    /// Get the packages in a list, sorted by their name.
    /// </summary>
    public IList<IPackage> OrderedByName()
    {
      List<IPackage> list = new List<IPackage>();

      foreach (IPackage pack in this)
        list.Add(pack);
      list.Sort(new NameComparer());
      return list;
    }
    class NameComparer : IComparer<IPackage>
    {
      public int Compare(IPackage x, IPackage y)
      {
        // Uses a culture-sensitive, case-sensitive compare, unlike ClassNameComparer, which
        // ignores case.
        return String.Compare(x.Name, y.Name);
      }
    }
	}
 
}
