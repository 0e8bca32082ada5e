using System;
using System.Collections;
using System.Collections.Generic;

namespace Eco.UmlRt.Impl
{
	/// <summary>
	/// The tagged values of a model element, with tags compared regardless of letter case. A
	/// standard tag that was never set reads as its default (see EcoTaggedValues.GetDefaultValue).
	/// </summary>
	public class TaggedValueCollection : ITaggedValueCollection, IEnumerable<ITaggedValue>
	{
		readonly List<ITaggedValue> m_Values = new List<ITaggedValue>();
		readonly Dictionary<string, int> m_IndexByTag = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// Sets the value of a tag, replacing any value it had.
		/// </summary>
		public void SetValue(string tag, string value)
		{
			if (tag == null) throw new ArgumentNullException("tag");
			TaggedValue tv = new TaggedValue(tag, value);
			int index;
			if (m_IndexByTag.TryGetValue(tag, out index))
				m_Values[index] = tv;
			else
			{
				m_IndexByTag.Add(tag, m_Values.Count);
				m_Values.Add(tv);
			}
		}

		/// <summary>
		/// Gets the number of tags that were set.
		/// </summary>
		public int Count
		{
			get { return m_Values.Count; }
		}

		private ITaggedValue GetSetItem(string tag)
		{
			int index;
			if (tag != null && m_IndexByTag.TryGetValue(tag, out index))
				return m_Values[index];
			return null;
		}

		public ITaggedValue GetItemByTag(string tag)
		{
			ITaggedValue result = GetSetItem(tag);
			if (result == null)
			{
				string defaultValue = EcoTaggedValues.GetDefaultValue(tag);
				if (defaultValue != null)
					result = new TaggedValue(tag, defaultValue);
			}
			return result;
		}

		public string ValueForTag(string tag)
		{
			ITaggedValue tv = GetItemByTag(tag);
			return tv != null && tv.Value != null ? tv.Value : "";
		}

		public string ValueForTag(string tag, string defaultValue)
		{
			ITaggedValue tv = GetSetItem(tag);
			return tv != null ? tv.Value : defaultValue;
		}

		public IEnumerator<ITaggedValue> GetEnumerator()
		{
			return m_Values.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return m_Values.GetEnumerator();
		}
	}
}
