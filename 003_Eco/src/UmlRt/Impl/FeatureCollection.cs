using System;
using System.Collections.Generic;

namespace Eco.UmlRt.Impl
{
	/// <summary>
	/// Collection of the features that a classifier declares.
	/// </summary>
	public class FeatureCollection : ModelElementCollectionBaseY<IFeature>, IFeatureCollection
	{
		/// <summary>
		/// Gets the features in a new list, sorted by name.
		/// </summary>
		public IList<IFeature> OrderedByName()
		{
			List<IFeature> list = new List<IFeature>(this);
			list.Sort(delegate(IFeature x, IFeature y) { return string.CompareOrdinal(x.Name, y.Name); });
			return list;
		}
	}
}
