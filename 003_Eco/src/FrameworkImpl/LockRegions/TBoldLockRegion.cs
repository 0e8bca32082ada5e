using System.Collections;
using System.Collections.Generic;

using Eco.Cache;
using Eco.UmlRt;

namespace Eco.FrameworkImpl.LockRegions
{
	/// <summary>
	/// A lock region of one root object: the members of its concrete definition on the root, and,
	/// through each subregion reference, the members of the objects that the reference's role
	/// reaches from the root, region by region. A region reached twice along a cycle of references
	/// is taken once.
	/// </summary>
	public sealed class TBoldLockRegion : ILockRegion
	{
		private readonly TBoldConcreteRegionDefinition m_Definition;
		private readonly Locator m_RootLocator;
		private readonly TBoldRegionFactory m_Factory;

		public TBoldLockRegion(TBoldConcreteRegionDefinition definition, Locator rootLocator, TBoldRegionFactory factory)
		{
			m_Definition = definition;
			m_RootLocator = rootLocator;
			m_Factory = factory;
		}

		public IClass RootClass
		{
			get { return m_Definition.RootClass; }
		}

		public Locator RootLocator
		{
			get { return m_RootLocator; }
		}

		public TBoldConcreteRegionDefinition Definition
		{
			get { return m_Definition; }
		}

		/// <summary>
		/// The region's name, the class it is defined for, and the root object's key, for example
		/// "Default[Person]:12".
		/// </summary>
		public string RegionId
		{
			get
			{
				return m_Definition.CoreDefinition.Name + "[" + m_Definition.RootClass.Name + "]:" +
					m_Factory.Cache.GetIdByLocator(m_RootLocator).Key.ToString();
			}
		}

		public ICollection<TRegionElement> GetRegionElements()
		{
			Dictionary<TRegionElement, TRegionElement> elements = new Dictionary<TRegionElement, TRegionElement>();
			Dictionary<string, bool> visited = new Dictionary<string, bool>();
			AddElements(m_Definition, m_RootLocator, elements, visited);
			return elements.Keys;
		}

		private void AddElements(TBoldConcreteRegionDefinition definition, Locator root, Dictionary<TRegionElement, TRegionElement> elements, Dictionary<string, bool> visited)
		{
			ICache cache = m_Factory.Cache;
			string key = definition.CoreDefinition.Name + "/" + cache.GetIdByLocator(root).ToString();
			if (visited.ContainsKey(key))
				return;
			visited[key] = true;

			foreach (TBoldRegionElementInclusion inclusion in definition.Elements)
			{
				TRegionElement element = new TRegionElement(root, inclusion.Member);
				elements[element] = element;
			}
			foreach (TBoldSubregionReference reference in definition.Subregions)
			{
				IAssociationEnd navigation = reference.SubregionRootNavigation;
				if (navigation == null)
					continue;
				foreach (Locator target in Targets(cache, root, navigation))
				{
					TBoldConcreteRegionDefinition subDefinition = m_Factory.FindConcreteDefinition(reference.SubregionCoreDefinition, cache.GetUmlClass(target));
					if (subDefinition != null)
						AddElements(subDefinition, target, elements, visited);
				}
			}
		}

		private static IEnumerable<Locator> Targets(ICache cache, Locator owner, IAssociationEnd navigation)
		{
			object value = cache.GetCurrentValue(owner, navigation);
			if (value is Locator)
				yield return (Locator)value;
			else if (value is IEnumerable)
			{
				foreach (object o in (IEnumerable)value)
					if (o is Locator)
						yield return (Locator)o;
			}
		}

		public override bool Equals(object obj)
		{
			TBoldLockRegion other = obj as TBoldLockRegion;
			return other != null && other.m_Definition == m_Definition && object.Equals(other.m_RootLocator, m_RootLocator);
		}

		public override int GetHashCode()
		{
			return m_Definition.GetHashCode() ^ (m_RootLocator == null ? 0 : m_RootLocator.GetHashCode());
		}
	}
}
