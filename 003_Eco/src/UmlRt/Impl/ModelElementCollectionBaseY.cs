using System;

namespace Eco.UmlRt.Impl
{
	/// <summary>
	/// Collection of model elements that can be looked up by name.
	/// </summary>
	public class ModelElementCollectionBaseY<T> : CollectionBaseY<T> where T : IModelElement
	{
		/// <summary>
		/// Gets the first element with the given name, compared case-sensitively, or null.
		/// </summary>
		public T GetItemByName(string name)
		{
			foreach (T item in this)
			{
				if (item != null && string.Equals(item.Name, name, StringComparison.Ordinal))
					return item;
			}
			return default(T);
		}
	}
}
