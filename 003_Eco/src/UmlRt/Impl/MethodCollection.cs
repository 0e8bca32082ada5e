/*
 * Method collection that can also be read as a feature collection, with its explicit lookup
 * members forwarding to the typed base collection.
 */
using System;

using Eco;
using Eco.UmlRt;

namespace Eco.UmlRt.Impl
{
	/// <summary>
	/// Collection of methods.
	/// </summary>
	public class MethodCollection : ModelElementCollectionBaseY<IMethod>,IMethodCollection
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
	}
}
