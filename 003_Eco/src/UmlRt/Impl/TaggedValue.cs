/*
 * Holds a tag and its value, both fixed once built; TaggedValueCollection creates one per SetValue
 * and for each defaulted unset tag.
 */
namespace Eco.UmlRt.Impl
{
	/// <summary>
	/// A tag and its value.
	/// </summary>
	public sealed class TaggedValue : ITaggedValue
	{
		readonly string m_Tag;
		readonly string m_Value;

		public TaggedValue(string tag, string value)
		{
			m_Tag = tag;
			// Value may be null; ValueForTag(tag) then returns an empty string.
			m_Value = value;
		}

		public string Tag
		{
			get { return m_Tag; }
		}

		public string Value
		{
			get { return m_Value; }
		}
	}
}
