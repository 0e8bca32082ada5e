using System;
using System.Collections.Generic;
using System.IO;

using Eco.Cache;
using Eco.Framework;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.UmlRt;

namespace Eco.FrameworkImpl.LockRegions
{
	/// <summary>
	/// Builds the lock regions of objects from the model's region definitions (the type system's
	/// RegionDefinitions, with the Default and Exist regions generated where the model asks for
	/// them). The definitions are parsed on activation; a definition that does not parse makes
	/// activation fail with the parser's errors.
	/// </summary>
	public class TBoldRegionFactory : EcoSpacePartWithTypeSystem, IRegionFactory
	{
		private ICache m_Cache;
		private IObjectRepresentationProvider m_ObjectRepresentationProvider;
		private TBoldRegionDefinitions m_RegionDefinitions;

		public TBoldRegionFactory(IEcoTypeSystem typeSystem)
			: base(typeSystem)
		{
		}

		public ICache Cache
		{
			get { return m_Cache; }
			set { m_Cache = value; }
		}

		public IObjectRepresentationProvider ObjectRepresentationProvider
		{
			get { return m_ObjectRepresentationProvider; }
			set { m_ObjectRepresentationProvider = value; }
		}

		/// <summary>
		/// The parsed definitions; null while inactive.
		/// </summary>
		public TBoldRegionDefinitions RegionDefinitions
		{
			get { return m_RegionDefinitions; }
		}

		protected override void DoActivate()
		{
			EnsurePropertySet(Cache, "Cache");
			RegionParser parser = new RegionParser(TypeSystem);
			if (!parser.Parse(TypeSystem.RegionDefinitions ?? string.Empty))
				throw new InvalidOperationException("Lock region definitions: " + string.Join("; ", new List<string>(parser.Errors).ToArray()));
			m_RegionDefinitions = parser.RegionDefinitions;
		}

		protected override void DoDeactivate()
		{
			m_RegionDefinitions = null;
		}

		/// <summary>
		/// The definitions are read from the model, so nothing is written; deserializing parses
		/// them again.
		/// </summary>
		protected override void DoSerialize(Stream target, EcoSpaceSerializationConfig config)
		{
		}

		/// <summary>
		/// The concrete definition of a region for an object of class c: the one rooted at c, or
		/// else at its nearest superclass that has one; null when none does.
		/// </summary>
		public TBoldConcreteRegionDefinition FindConcreteDefinition(TBoldRegionCoreDefinition coreDefinition, IClass c)
		{
			for (IClass cl = c; cl != null; cl = cl.SuperClass)
			{
				TBoldConcreteRegionDefinition definition = coreDefinition.ConcreteDefinitions.FindByRootClass(cl);
				if (definition != null)
					return definition;
			}
			return null;
		}

		/// <summary>
		/// The regions rooted at the object, one for each region defined for its class, and the
		/// regions of the objects that reach it through a subregion reference.
		/// </summary>
		public ICollection<ILockRegion> GetRegionsForObject(Locator locator)
		{
			EnsureActive();
			IClass c = Cache.GetUmlClass(locator);
			Dictionary<ILockRegion, ILockRegion> result = new Dictionary<ILockRegion, ILockRegion>();
			foreach (TBoldRegionCoreDefinition coreDefinition in m_RegionDefinitions.CoreDefinitions)
			{
				TBoldConcreteRegionDefinition definition = FindConcreteDefinition(coreDefinition, c);
				if (definition == null)
					continue;
				ILockRegion region = new TBoldLockRegion(definition, locator, this);
				result[region] = region;
				AddParentRegions(definition, locator, result);
			}
			return result.Keys;
		}

		/// <summary>
		/// The regions of the object that include the member, and the regions of the objects that
		/// reach it through a subregion reference.
		/// </summary>
		public ICollection<ILockRegion> GetRegionsForMember(Locator locator, IStructuralFeature structuralFeature)
		{
			EnsureActive();
			IClass c = Cache.GetUmlClass(locator);
			Dictionary<ILockRegion, ILockRegion> result = new Dictionary<ILockRegion, ILockRegion>();
			foreach (TBoldRegionElementInclusion inclusion in m_RegionDefinitions.RegionInclusionsByMember(structuralFeature))
			{
				// An inclusion is kept only when its definition is the one that applies to the
				// object's class, so that a definition inherited and redefined counts once.
				if (FindConcreteDefinition(inclusion.Region.CoreDefinition, c) != inclusion.Region)
					continue;
				ILockRegion region = new TBoldLockRegion(inclusion.Region, locator, this);
				result[region] = region;
				AddParentRegions(inclusion.Region, locator, result);
			}
			return result.Keys;
		}

		/// <summary>
		/// Adds the regions that take the object's region as a subregion: for each reference to
		/// it, the regions of the objects at the other end of the reference's role.
		/// </summary>
		private void AddParentRegions(TBoldConcreteRegionDefinition definition, Locator locator, Dictionary<ILockRegion, ILockRegion> result)
		{
			foreach (TBoldSubregionReference reference in definition.CoreDefinition.UsedBy)
			{
				IAssociationEnd navigation = reference.SubregionRootNavigation;
				if (navigation == null)
					continue;
				// The parents are the objects that the opposite end reaches from this one; the
				// reference does not concern an object that lacks that end.
				IAssociationEnd back = navigation.OppositeEnd;
				if (back == null || !Cache.GetUmlClass(locator).IsA(back.Owner))
					continue;
				object value = Cache.GetCurrentValue(locator, back);
				List<Locator> parents = new List<Locator>();
				if (value is Locator)
					parents.Add((Locator)value);
				else if (value is System.Collections.IEnumerable)
					foreach (object o in (System.Collections.IEnumerable)value)
						if (o is Locator)
							parents.Add((Locator)o);
				foreach (Locator parent in parents)
				{
					TBoldConcreteRegionDefinition parentDefinition = FindConcreteDefinition(reference.ParentRegion.CoreDefinition, Cache.GetUmlClass(parent));
					if (parentDefinition != reference.ParentRegion)
						continue;
					ILockRegion region = new TBoldLockRegion(parentDefinition, parent, this);
					if (!result.ContainsKey(region))
					{
						result[region] = region;
						AddParentRegions(parentDefinition, parent, result);
					}
				}
			}
		}
	}
}
