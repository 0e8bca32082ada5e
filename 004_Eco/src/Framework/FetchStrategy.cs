namespace Eco.Framework
{
	/// <summary>
	/// How much a fetch reads besides the members asked for.
	/// </summary>
	public enum FetchStrategy
	{
		/// <summary>
		/// The default members of the objects, their eagerly fetched members, and the exact class
		/// of each object reached.
		/// </summary>
		Full,
		/// <summary>
		/// Only the members asked for, with no eager members and no resolution of subclasses.
		/// </summary>
		NoEagersNoSubTypes,
		/// <summary>
		/// Only the value of the members asked for, for comparing with the cache.
		/// </summary>
		FetchOnePropertyValue,
		/// <summary>
		/// Links are read when they are first navigated.
		/// </summary>
		Lazy,
		/// <summary>
		/// Links are read with the objects that hold them.
		/// </summary>
		Complete,
		/// <summary>
		/// The strategy an EcoSpace starts with: links are read when first navigated.
		/// </summary>
		DataBufferDefault = Lazy
	}
}
