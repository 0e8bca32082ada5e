/*
 * Supplies equality comparers that use a model element's IsSame and GetIsSameHashCode in place of
 * reference equality. There is a non-generic comparer and generic comparers for IModelElement and
 * IClassifier. UmlTaggedValues defines typed descriptors for named UML tags: boolean, integer,
 * string and enumerated. Each descriptor reads its tag from an ITaggedValueCollection, and the
 * static AsInt and AsBool helpers parse the text. When a tag is missing, the helpers return a
 * supplied default or throw, depending on the overload. Boolean text is matched against "True" and
 * "False" through StrEqual.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Eco.Interfaces;
using Eco.Support;
using System.Text;

namespace  Eco.UmlRt
{
	public static class ModelElementSameHash
	{
		/// <summary>
		/// Each comparer is a single shared static instance, exposed through the properties below.
		/// </summary>
		static readonly System.Collections.IEqualityComparer c_OldEqualityComparer = new EqualityComparerImpl();
		static readonly IEqualityComparer<IModelElement> c_EqualityComparer = new EqualityComparerImpl<IModelElement>();
		static readonly IEqualityComparer<IClassifier> c_ClasssifierEqualityComparer = new EqualityComparerImpl<IClassifier>();
		sealed class EqualityComparerImpl : IEqualityComparer
		{

		    /// <summary>
		    /// The non-generic comparer throws ArgumentNullException on null, while the generic one
		    /// treats null as hash 0.
		    /// </summary>
		    int IEqualityComparer.GetHashCode(object obj)
			{
				if (obj == null) throw new ArgumentNullException("obj");
				return ((IModelElement)obj).GetIsSameHashCode();
			}

			bool IEqualityComparer.Equals(object x, object y)
			{
				if (x == null) throw new ArgumentNullException("x");
				if (y == null) throw new ArgumentNullException("y");
				IModelElement a = (x as IModelElement);
				IModelElement b = (y as IModelElement);
				return a.IsSame(b);
			}

		}

        sealed class EqualityComparerImpl<T> : IEqualityComparer<T> where T : IModelElement
        {

            int IEqualityComparer<T>.GetHashCode(T obj)
            {
                if (obj == null) return 0;
                return obj.GetIsSameHashCode();
            }

            bool IEqualityComparer<T>.Equals(T x, T y)
            {
                // A null x is equal only to a null y. Otherwise, x.IsSame decides, including when
                // y is null.
                if (x == null) return y==null;
                return x.IsSame(y);
            }

        }

		public static IEqualityComparer OldEqualityComparer
		{
			get { return c_OldEqualityComparer; }
		}

		public static IEqualityComparer<IModelElement> ElementEqualityComparer
		{
			get { return c_EqualityComparer; }
		}

		public static IEqualityComparer<IClassifier> ClasssifierEqualityComparer
		{
			get { return c_ClasssifierEqualityComparer; }
		}

	}


	public abstract class UmlTaggedValues
	{
		public abstract class TaggedValue
		{
			public abstract string Tag { get; }
		}

		public const string TrueString = "True";
		public const string FalseString = "False";

		/// <summary>
		/// Returns true at once when both strings are equal under ==. Otherwise, it falls back to
		/// EcoSupport.CaseIndependentEqual.
		/// </summary>
		protected static bool StrEqual (string s1, string s2)
		{
			if (s1 == s2)
				return true;
			return EcoSupport.CaseIndependentEqual(s1, s2);
		}

		public class BooleanTV : TaggedValue
		{
			readonly string m_Tag;
			public override string Tag
			{
				get { return m_Tag; }
			}
			
			public BooleanTV(string tag)
			{
				this.m_Tag = tag;
			}

			/// <summary>
			/// A missing tag yields defaultValue, and a present value that is neither "True" nor
			/// "False" under StrEqual throws.
			/// </summary>
			public bool GetValue(ITaggedValueCollection taggedValues, bool defaultValue)
			{
				return UmlTaggedValues.AsBool(taggedValues, this.Tag, defaultValue);
			}

			/// <summary>
			/// With no default, a missing tag throws ArgumentOutOfRangeException.
			/// </summary>
			public bool GetValue(ITaggedValueCollection taggedValues)
			{
				return UmlTaggedValues.AsBool(taggedValues, this.Tag);
			}
		}

		public class IntTV : TaggedValue
		{
			readonly string m_Tag;
			public override string Tag
			{
				get { return m_Tag; }
			}

			readonly int m_defaultValue;
			public int DefaultValue
			{
				get { return m_defaultValue; }
			}

			
			/// <summary>
			/// The stored default is used by the one-argument GetValue, so a missing tag returns it
			/// instead of throwing.
			/// </summary>
			public IntTV(string tag, int defaultValue)
			{
				this.m_Tag = tag;
				this.m_defaultValue = defaultValue;
			}

			public int GetValue(ITaggedValueCollection taggedValues, int defaultValue)
			{
				return UmlTaggedValues.AsInt(taggedValues, this.Tag, defaultValue);
			}

			public int GetValue(ITaggedValueCollection taggedValues)
			{
				return UmlTaggedValues.AsInt(taggedValues, this.Tag, this.DefaultValue);
			}
		}

		public class StringTV : TaggedValue
		{
			readonly string m_Tag;
			public override string Tag
			{
				get { return m_Tag; }
			}

			public StringTV(string tag)
			{
				this.m_Tag = tag;
			}

			/// <summary>
			/// No parsing is done; the text comes straight from the collection's ValueForTag.
			/// </summary>
			public string GetValue(ITaggedValueCollection taggedValues, string defaultValue)
			{
				if (taggedValues == null) throw new ArgumentNullException("taggedValues");
				return taggedValues.ValueForTag(Tag, defaultValue);
			}

			public string GetValue(ITaggedValueCollection taggedValues)
			{
				if (taggedValues == null) throw new ArgumentNullException("taggedValues");
				return taggedValues.ValueForTag(Tag);
			}
		}

		public abstract class EnumTV : TaggedValue
		{
			/// <summary>
			/// Builds a bracketed, comma-separated list of the allowed values, for error messages;
			/// Persistence yields "[persistent, transient]".
			/// </summary>
			public string FormatAllValues()
			{
				bool firstTime = true;
				StringBuilder sb = new StringBuilder();
				sb.Append("["); 
				foreach (string line in this.AllValues)
				{
					if (!firstTime)
						sb.Append(", ");
					firstTime = false;
					sb.Append(line);
				}
				sb.Append("]");
				return sb.ToString();
			}

			public abstract IEnumerable<string> AllValues { get; }
		}

		public class PersistenceTV : EnumTV
		{
			public override string Tag
			{
				get { return "persistence"; }
			}

			public static string Persistent
			{
				get { return "persistent"; }
			}

			public static string Transient
			{
				get { return "transient"; }
			}

			/// <summary>
			/// The tag's value must match "persistent" or "transient" under StrEqual. Any other
			/// value throws, and the message lists the allowed values.
			/// </summary>
			public bool GetIsPersistent(ITaggedValueCollection taggedValues)
			{
				if (taggedValues == null) throw new ArgumentNullException("taggedValues");
				ITaggedValue tv = taggedValues.GetItemByTag(Tag);
				if (UmlTaggedValues.StrEqual(tv.Value, Persistent))
					return true;
				if (UmlTaggedValues.StrEqual(tv.Value, Transient))
					return false;
				throw new ArgumentOutOfRangeException("value", InterfacesStringRes.sEnumValueNotInRange(Tag, FormatAllValues(), tv.Value));
			}

			public override IEnumerable<string> AllValues
			{
				get { return new string[] { Persistent, Transient }; }
			}
		}

		/// <summary>
		/// Shared descriptors for common tags, built once when the class is initialized.
		/// </summary>
		public static readonly StringTV Documentation = new StringTV("documentation");
		public static readonly BooleanTV Derived = new BooleanTV("derived");
		public static readonly PersistenceTV Persistence = new PersistenceTV();

		protected UmlTaggedValues()
		{
		}

    	public static int AsInt(ITaggedValueCollection taggedValues, string tag, int defaultValue)
		{
			if (taggedValues == null) throw new ArgumentNullException("taggedValues");
			ITaggedValue tv = taggedValues.GetItemByTag(tag);
			if (tv == null)
				return defaultValue;
			return AsInt(tv.Value);
		}

		public static int AsInt(ITaggedValueCollection taggedValues, string tag)
		{
			if (taggedValues == null) throw new ArgumentNullException("taggedValues");
			ITaggedValue tv = taggedValues.GetItemByTag(tag);
			if (tv == null)
				throw new ArgumentOutOfRangeException("tag");
			return AsInt(tv.Value);
		}

		/// <summary>
		/// Uses int.TryParse, so "42" gives 42. Text that is not a number, or that overflows Int32
		/// such as "99999999999", throws ArgumentOutOfRangeException.
		/// </summary>
		public static int AsInt(string value)
		{
			int ret;
			if (!int.TryParse(value, out ret))
				throw new ArgumentOutOfRangeException(InterfacesStringRes.sInvalidIntegerTVValue(value));
			return ret;
		}

		public static bool AsBool(ITaggedValueCollection taggedValues, string tag, bool defaultValue)
		{
			if (taggedValues == null) throw new ArgumentNullException("taggedValues");
			ITaggedValue tv = taggedValues.GetItemByTag(tag);
			if (tv == null)
				return defaultValue;
			return AsBool(tv.Value);
		}

		public static bool AsBool(ITaggedValueCollection taggedValues, string tag)
		{
			if (taggedValues == null) throw new ArgumentNullException("taggedValues");
			ITaggedValue tv = taggedValues.GetItemByTag(tag);
			if (tv == null)
				throw new ArgumentOutOfRangeException("tag");
			return AsBool(tv.Value);
		}

		/// <summary>
		/// "True" returns true and "False" returns false. Any other text that StrEqual does not
		/// match throws.
		/// </summary>
		public static bool AsBool(string value)
		{
			if (StrEqual(value, TrueString))	
				return true;
			if (StrEqual(value, FalseString))	
				return false;
			throw new ArgumentOutOfRangeException(InterfacesStringRes.sBooleanValueMustBe(value, TrueString, FalseString));
		}

		/// <summary>
		/// Produces exactly TrueString or FalseString, so AsBool accepts its output.
		/// </summary>
		public static string BoolAsString(bool value)
		{
			if (value)
				return TrueString;
			return FalseString;
		}
	}
}
