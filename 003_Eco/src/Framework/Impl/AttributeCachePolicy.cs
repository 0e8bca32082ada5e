namespace Eco.Framework.Impl
{
	using System;
	using Eco.Cache;
	using Eco.UmlRt;

	/// <summary>
	/// Keeps an attribute's value as it is, in one slot.
	/// </summary>
	public class AttributeCachePolicy : MemberCachePolicy
	{
		public AttributeCachePolicy(ClassCachePolicy owner, IAttribute attribute, int memberContentIndex, int flagIndex)
			: base(owner, attribute, memberContentIndex, flagIndex)
		{
		}

		public IAttribute Attribute
		{
			get { return (IAttribute)StructuralFeature; }
		}

		/// <summary>
		/// A value type that does not allow null starts at its default value; anything else
		/// starts null.
		/// </summary>
		public override void Initialize(Object[] objectContents)
		{
			Type type = Attribute.Type_ != null ? Attribute.Type_.ObjectType : null;
			if (type != null && type.IsValueType && Nullable.GetUnderlyingType(type) == null)
				SetContents(objectContents, Activator.CreateInstance(type));
			else
				SetContents(objectContents, null);
		}

		public override Object GetCurrentValue(CacheLocator locator)
		{
			return GetContents(locator);
		}

		/// <summary>
		/// An unchanged value sends no notification.
		/// </summary>
		public override void SetCurrentValue(CacheLocator locator, Object value)
		{
			Object[] contents = GetObjectContents(locator);
			if (Object.Equals(GetContents(contents), value))
				return;
			PreChange(contents);
			SetContents(contents, value);
			PostChange(contents, locator);
			ValueChanged(locator);
		}
	}
}
