/*
 * Ordered attribute collection that can also be read as a feature collection and as a
 * structural-feature collection, with lookups forwarded to the base.
 */
using System;

using Eco;
using Eco.UmlRt;

namespace Eco.UmlRt.Impl
{
	/// <summary>
	/// Ordered collection of attributes.
	/// </summary>
	public class AttributeCollection: ModelElementCollectionBaseY<IAttribute>,IAttributeCollection
	{
		IFeature IFeatureCollection.GetItemByName(String Name)
		{
			return GetItemByName(Name);
		}

		IFeature IFeatureCollection.this[int index]
		{
			get
			{
				return this[index];
			}
		}

    /// <summary>
    /// Each explicit member forwards to the base lookup, so one typed lookup serves both
    /// interfaces' return types.
    /// </summary>
    IStructuralFeature IStructuralFeatureCollection.GetItemByName(String Name)
		{
			return GetItemByName(Name);
		}

		IStructuralFeature IStructuralFeatureCollection.this[int index]
		{
			get
			{
				return this[index];
			}
		}

	}
}
