using System;

using Eco;
using Eco.UmlRt;

namespace Eco.UmlRt.Impl
{
	/// <summary>
	/// Collection of structural features.
	/// </summary>
	public class StructuralFeatureCollection : ModelElementCollectionBaseY<IStructuralFeature>, IStructuralFeatureCollection
	{
		/// <summary>
		/// Shared empty instance; writing to it would affect every caller that uses it.
		/// </summary>
		static StructuralFeatureCollection m_Empty = new StructuralFeatureCollection();

		/// <summary>
		/// Static collection for typesafe empty returns..
		/// </summary>
		public static StructuralFeatureCollection Empty
		{
			get
			{
				return StructuralFeatureCollection.m_Empty;
			}
		}
		/// <summary>
		/// Bridges the typed lookup to the base feature interface; a missing name gives null.
		/// </summary>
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
