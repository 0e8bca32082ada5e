using System.Collections.Generic;

namespace Eco.ObjectRepresentation
{
	/// <summary>
	/// Compares elements by what they stand for (IElement.IsEqual) rather than by reference, so
	/// that two elements of the same object or value are one key.
	/// </summary>
	public static class ElementEqualHash
	{
		public static readonly IEqualityComparer<IElement> GenericEqualityComparer = new Comparer();

		private sealed class Comparer : IEqualityComparer<IElement>
		{
			public bool Equals(IElement x, IElement y)
			{
				if (x == null || y == null)
					return x == y;
				return x.IsEqual(y);
			}

			public int GetHashCode(IElement obj)
			{
				return obj.GetIsEqualHashCode();
			}
		}
	}
}
