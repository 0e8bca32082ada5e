using System.Collections.Generic;
using Eco.UmlRt;
using Eco.Support;

namespace Eco.UmlRt.Impl
{
	/// <summary>
	/// The class comparer orders class in ascending name order.
	/// </summary>
  public sealed class ClassNameComparer : IComparer<IClass>
	{
    public int Compare(IClass x, IClass y)
    {
      // Ordering ignores case, so names that differ only in case compare equal.
      return EcoSupport.CaseIndependentCompare(x.Name, y.Name);
    }

    public int Compare(IModelElement x, IModelElement y)
		{
			// Not part of IComparer<IClass>; a non-IClass argument throws InvalidCastException.
			return Compare((IClass)x,(IClass)y);
		}
	}
}
