using System;
using System.Collections.Generic;
using Eco.Interfaces;

namespace Eco.UmlRt
{
	/// <summary>
	/// The tagged values that the runtime reads, and the defaults of the standard tags that must
	/// always have a value.
	/// </summary>
	public abstract class EcoTaggedValues : UmlTaggedValues
	{
		/// <summary>
		/// Reads the optimistic locking mode, parsed by name in any letter case.
		/// </summary>
		public class OptimisticLockingTV : EnumTV
		{
			public override string Tag
			{
				get { return "Eco.OptimisticLocking"; }
			}

			public OptimisticLockingMode GetValue(ITaggedValueCollection taggedValues, OptimisticLockingMode defaultValue)
			{
				return GetEnumValue(this, taggedValues, defaultValue);
			}

			public override IEnumerable<string> AllValues
			{
				get { return Enum.GetNames(typeof(OptimisticLockingMode)); }
			}
		}

		/// <summary>
		/// Reads how an association end joins the default lock region, parsed by name in any
		/// letter case.
		/// </summary>
		public class DefaultRegionModeTV : EnumTV
		{
			public override string Tag
			{
				get { return "Eco.DefaultRegionMode"; }
			}

			public AssociationEndDefaultRegionMode GetValue(ITaggedValueCollection taggedValues, AssociationEndDefaultRegionMode defaultValue)
			{
				return GetEnumValue(this, taggedValues, defaultValue);
			}

			public override IEnumerable<string> AllValues
			{
				get { return Enum.GetNames(typeof(AssociationEndDefaultRegionMode)); }
			}
		}

		/// <summary>
		/// The value of an enum tagged value, matched by name in any letter case; the default when
		/// the tag is absent, and an error for a name that is not one of the enum's.
		/// </summary>
		static T GetEnumValue<T>(EnumTV enumTV, ITaggedValueCollection taggedValues, T defaultValue)
		{
			if (taggedValues == null) throw new ArgumentNullException("taggedValues");
			ITaggedValue tv = taggedValues.GetItemByTag(enumTV.Tag);
			if (tv == null)
				return defaultValue;
			foreach (string name in enumTV.AllValues)
			{
				if (UmlTaggedValues.StrEqual(tv.Value, name))
					return (T)Enum.Parse(typeof(T), name);
			}
			throw new ArgumentOutOfRangeException("value", InterfacesStringRes.sEnumValueNotInRange(enumTV.Tag, enumTV.FormatAllValues(), tv.Value));
		}

		public static readonly StringTV ModeledName = new StringTV("Eco.ModeledName");
		public static readonly StringTV DefaultStringRepresentation = new StringTV("Eco.DefaultStringRepresentation");
		public static readonly StringTV Presentation = new StringTV("Eco.Presentation");
		public static readonly StringTV DerivationOCL = new StringTV("Eco.DerivationOCL");
		public static readonly StringTV DerivationExpressions = new StringTV("Eco.DerivationExpressions");
		public static readonly StringTV RegionDefinitions = new StringTV("Eco.RegionDefinitions");
		public static readonly StringTV FormerNames = new StringTV("Eco.FormerNames");
		public static readonly StringTV LinkRoleName = new StringTV("Eco.LinkRoleName");
		public static readonly StringTV InnerLinkName = new StringTV("Eco.InnerLinkName");
		public static readonly StringTV DefaultSuperClass = new StringTV("Eco.DefaultSuperClass");
		public static readonly StringTV Precondition = new StringTV("Eco.Precondition");
		public static readonly StringTV Representation = new StringTV("Eco.Representation");
		public static readonly StringTV BlobType = new StringTV("Eco.BlobType");
		public const string BlobType_Image = "Image";
		public static readonly BooleanTV HasUserCode = new BooleanTV("Eco.HasUserCode");
		public static readonly BooleanTV Versioned = new BooleanTV("Eco.Versioned");
		public static readonly BooleanTV GenerateDefaultRegion = new BooleanTV("Eco.GenerateDefaultRegion");
		public static readonly BooleanTV GenerateDefaultRegions = new BooleanTV("Eco.GenerateDefaultRegions");
		public static readonly BooleanTV Embed = new BooleanTV("Eco.Embed");
		public static readonly BooleanTV Ordered = new BooleanTV("Eco.Ordered");
		public static readonly BooleanTV InitializeNullableStringsToNull = new BooleanTV("Eco.InitializeNullableStringsToNull");
		public static readonly BooleanTV GenerateMultiplicityConstraints = new BooleanTV("Eco.GenerateMultiplicityConstraints");
		public static readonly OptimisticLockingTV OptimisticLocking = new OptimisticLockingTV();
		public static readonly DefaultRegionModeTV DefaultRegionMode = new DefaultRegionModeTV();

		/// <summary>
		/// The value that a link role or inner link name has when the model does not name it.
		/// </summary>
		public const string DefaultName = "<Default>";

		/// <summary>
		/// Tags that the runtime reads without a default of its own. An element that lacks one of
		/// them reads it as if it held the value here: objects are persistent, a single end is
		/// embedded (holds the link), and names are made from the ends.
		/// </summary>
		static readonly Dictionary<string, string> c_DefaultValues = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
		{
			{ Persistence.Tag, PersistenceTV.Persistent },
			{ Embed.Tag, TrueString },
			{ Precondition.Tag, "" },
			{ LinkRoleName.Tag, DefaultName },
			{ InnerLinkName.Tag, DefaultName },
		};

		/// <summary>
		/// Gets the default value of a standard tag, or null for a tag that has no default.
		/// </summary>
		public static string GetDefaultValue(string tag)
		{
			string result;
			if (tag != null && c_DefaultValues.TryGetValue(tag, out result))
				return result;
			return null;
		}

		protected EcoTaggedValues()
		{
		}
	}
}
