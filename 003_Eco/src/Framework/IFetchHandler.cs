using System.Collections.Generic;

using Eco.Cache;
using Eco.DataRepresentation;
using Eco.UmlRt;

namespace Eco.Framework
{
	/// <summary>
	/// Puts values read from a storage (or pushed in from outside) into the cache as fetched
	/// values. A member the local client has modified keeps its current value, and the
	/// disagreement is recorded as a change.
	/// </summary>
	public interface IFetchHandler
	{
		/// <summary>
		/// The value of an attribute.
		/// </summary>
		void ApplyAttributeValue(Locator locator, IAttribute attribute, object value);

		/// <summary>
		/// The object a single link points to (null for none), with its order number in the other
		/// end's ordered list, or -1.
		/// </summary>
		void ApplySinglelink(Locator locator, IAssociationEnd assocEnd, Locator value, int orderNo);

		/// <summary>
		/// The objects of a multi-link, in order.
		/// </summary>
		void ApplyMultilink(Locator locator, IAssociationEnd assocEnd, IList<Locator> values);

		/// <summary>
		/// The link objects and objects of a multi-link through an association class, in order.
		/// </summary>
		void ApplyIndirectMultilink(Locator locator, IAssociationEnd assocEnd, IList<LocatorPair> values);

		/// <summary>
		/// The link object and object of a single link through an association class.
		/// </summary>
		void ApplyIndirectSinglelink(Locator locator, IAssociationEnd assocEnd, LocatorPair value);

		/// <summary>
		/// Every object of a datablock: its existence, timestamp and assigned members.
		/// </summary>
		void ApplyDataBlock(Datablock block);
	}
}
