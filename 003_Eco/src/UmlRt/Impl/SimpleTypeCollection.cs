using System;

namespace Eco.UmlRt.Impl
{
	/// <summary>
	/// Collection of simple types, also looked up by their .NET type.
	/// </summary>
	public class SimpleTypeCollection : ClassifierCollectionBase<ISimpleType>, ISimpleTypeCollection
	{
		/// <summary>
		/// Gets the simple type implemented by the given type, or null.
		/// </summary>
		public ISimpleType this[Type type]
		{
			get
			{
				foreach (ISimpleType simpleType in this)
				{
					if (simpleType.ObjectType == type)
						return simpleType;
				}
				return null;
			}
		}
	}
}
