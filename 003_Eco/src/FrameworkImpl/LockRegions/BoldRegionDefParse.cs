/*
 * Holds the lock-region model: named core regions, their per-class concrete definitions, the
 * members each one includes and the subregion links between them. The constructors of the concrete
 * definition, subregion reference and element inclusion register each new object with every list
 * and index that needs it, so callers only use new and never add items by hand.
 * TBoldRegionDefinitions keeps lookup lists keyed by class and member indexes, grown on demand.
 * Once all explicit definitions exist, ExpandDefinitions pushes each concrete definition down to
 * subclasses.
 */
using System;
using System.Collections.Generic;
using Eco.UmlRt;
using Eco.FrameworkImpl.LockRegions.Units;
using Eco.Support;

namespace Eco.FrameworkImpl.LockRegions
{
    public class TBoldRegionDefinitions
    {
        /// <summary>
        /// These three nest to form the index read by RegionInclusionsByMember: outer list by class
        /// InternalIndex, then by member IndexInAllStructuralFeatures, then the inclusions for that
        /// one member.
        /// </summary>
        public class MemberListItemType: List<TBoldRegionElementInclusion>
        {
        }
        public class MemberListType: List<MemberListItemType>
        {
        }
        public class ClassListType: List<MemberListType>
        {
        }

        private ClassListType fClassList = null;
        /// <summary>
        /// All RegionRTInfos for the different classes
        /// </summary>
        private List<ConcreteRegionDefinitionList> fConcreteRegions = null;
        private List<TBoldRegionCoreDefinition> fCoreDefinitions = null;

        public TBoldRegionDefinitions()
        {
            fClassList = new ClassListType();
            fConcreteRegions = new List<ConcreteRegionDefinitionList>();
            fCoreDefinitions = new List<TBoldRegionCoreDefinition>();
        }

        /// <summary>
        /// Both levels are padded with nulls up to the needed index and the slot is filled lazily.
        /// For class index 3 on an empty list, four nulls are added and slot 3 gets a new member
        /// list. The owner must be an IClass. The stored list itself is returned, so adding to it
        /// updates the index.
        /// </summary>
        public List<TBoldRegionElementInclusion> RegionInclusionsByMember(IStructuralFeature Member)
        {
            int Class_Index = (Member.Owner as IClass).InternalIndex;
            int Member_Index = Member.IndexInAllStructuralFeatures;
            while (this.fClassList.Count <= Class_Index)
                this.fClassList.Add(null);
            if (this.fClassList[Class_Index] == null)
                this.fClassList[Class_Index] = new MemberListType();
            var MemberList = this.fClassList[Class_Index];
            while (MemberList.Count <= Member_Index)
                MemberList.Add(null);
            if (MemberList[Member_Index] == null)
                MemberList[Member_Index] = new MemberListItemType();
            return MemberList[Member_Index];
        }

        /// <summary>
        /// Same lazy, null-padded lookup, keyed only by class InternalIndex. It returns the stored
        /// list of concrete definitions rooted at that class, across all core regions.
        /// </summary>
        public ConcreteRegionDefinitionList ConcreteRegionDefinitionsByRootClass(IClass TheClass)
        {
            int Index = TheClass.InternalIndex;
            while (this.fConcreteRegions.Count <= Index)
                this.fConcreteRegions.Add(null);
            if (this.fConcreteRegions[Index] == null)
                this.fConcreteRegions[Index] = new ConcreteRegionDefinitionList();
            return this.fConcreteRegions[Index];
        }

        /// <summary>
        /// Linear, case-sensitive search. The loop does not stop at a match, so with duplicate
        /// names the last one wins. Null means no match.
        /// </summary>
        public TBoldRegionCoreDefinition CoreDefinition(string Name)
        {
            TBoldRegionCoreDefinition result = null;
            for (int i = 0; i < this.fCoreDefinitions.Count; i++)
            {
                if (this.CoreDefinitions[i].Name == Name)
                    result = this.CoreDefinitions[i];
            }
            return result;
        }

        public List<TBoldRegionCoreDefinition> CoreDefinitions { get { return this.fCoreDefinitions; } }

        internal void AddConcreteRegionDefinition(TBoldConcreteRegionDefinition Item)
        {
            this.ConcreteRegionDefinitionsByRootClass(Item.RootClass).Add(Item);
        }

        internal void AddCoreDefinition(TBoldRegionCoreDefinition Item)
        {
            this.fCoreDefinitions.Add(Item);
        }

        internal void AddRegionElementInclusion(TBoldRegionElementInclusion Item)
        {
            this.RegionInclusionsByMember(Item.Member).Add(Item);
        }

        /// <summary>
        /// Find-or-create. The new core definition adds itself to fCoreDefinitions in its
        /// constructor, so a second call with the same name returns the same object.
        /// </summary>
        public TBoldRegionCoreDefinition EnsuredCoreDefinition(string Name)
        {
            var Result = this.CoreDefinition(Name);
            if (Result == null)
                Result = new TBoldRegionCoreDefinition(this, Name);
            return Result;
        }

        /// <summary>
        /// Must come after all explicit definitions are parsed, since only the concrete definitions
        /// present at this moment are copied.
        /// </summary>
        public void ExpandDefinitions()
        {
            for (int i = 0; i < fCoreDefinitions.Count; i++)
                this.CoreDefinitions[i].ExpandDefinitions();
        }
    }


    /// <summary>
    /// A named region that does not depend on a class. It groups the concrete definitions made for
    /// each root class and records in UsedBy every subregion link that targets it.
    /// </summary>
    public class TBoldRegionCoreDefinition
    {
        public TBoldRegionCoreDefinition(TBoldRegionDefinitions Owner, string Name)
        {
            this.fConcreteDefinitions = new ConcreteRegionDefinitionList();
            this.fUsedBy = new List<TBoldSubregionReference>();
            this.fOwner = Owner;
            this.fName = Name;
            this.fOwner.AddCoreDefinition(this);
        }

        private string fName = "";
        private TBoldRegionDefinitions fOwner = null;
        private List<TBoldSubregionReference> fUsedBy = null;
        private ConcreteRegionDefinitionList fConcreteDefinitions = null;

        public string Name { get { return this.fName; } }
        public TBoldRegionDefinitions Owner { get { return this.fOwner; } }
        public ConcreteRegionDefinitionList ConcreteDefinitions { get { return this.fConcreteDefinitions; } }
        public List<TBoldSubregionReference> UsedBy { get { return this.fUsedBy; } }

        /// <summary>
        /// Existed tells the caller whether the class already had a definition in this region. A
        /// new one is added to ConcreteDefinitions by its own constructor.
        /// </summary>
        public TBoldConcreteRegionDefinition EnsuredConcreteDefinition(IClass Root, out bool Existed)
        {
            var Result = this.ConcreteDefinitions.FindByRootClass(Root);
            Existed = Result != null;
            if (!Existed)
                Result = new TBoldConcreteRegionDefinition(this, Root);
            return Result;
        }

        /// <summary>
        /// For each class whose direct superclass has a definition here, ensures a definition for
        /// the class and copies the superclass's elements and subregions into it, even when the
        /// class already had its own. Definitions made earlier in the loop are searched too, so a
        /// class listed after its superclass also receives what was just copied into that
        /// superclass. The type system comes from the first definition's root class, and with no
        /// definitions nothing happens.
        /// </summary>
        internal void ExpandDefinitions()
        {
            if (this.fConcreteDefinitions.Count > 0)
            {
                var BNnet = this.ConcreteDefinitions[0].RootClass.TypeSystem;
                for (int i = 0; i < BNnet.AllClasses.Count; i++)
                {
                    var aClass = BNnet.AllClasses[i];
                    var Super = this.ConcreteDefinitions.FindByRootClass(aClass.SuperClass);
                    if (Super != null)
                    {
                        bool Existed;
                        var RegionDef = this.EnsuredConcreteDefinition(aClass, out Existed);
                        RegionDef.CopyFromDefinition(Super);
                    }
                }
            }
        }
    }

    public class ConcreteRegionDefinitionList: List<TBoldConcreteRegionDefinition>
    {
        public TBoldConcreteRegionDefinition FindByRootClass(IClass RootClass)
        {
            foreach (var Entry in this)
            {
                if (Entry.RootClass.IsSame(RootClass))
                    return Entry;
            }
            return null;
        }
    }

    /// <summary>
    /// The part of a core region for one root class: which members it contains and which subregions
    /// it reaches through roles.
    /// </summary>
    public class TBoldConcreteRegionDefinition
    {
        /// <summary>
        /// After registering itself, links to every existing subregion link to this core whose
        /// navigation's opposite-end class this root IsA. The TBoldSubregionReference constructor
        /// does the reverse, so parents are found whichever object is created first.
        /// </summary>
        public TBoldConcreteRegionDefinition(TBoldRegionCoreDefinition CoreDefinition, IClass Root)
        {
            this.fElements = new List<TBoldRegionElementInclusion>();
            this.fSubregions = new List<TBoldSubregionReference>();
            this.fCoreDefinition = CoreDefinition;
            this.fParentRegions = new List<TBoldSubregionReference>();
            this.fRootClass = Root;
            CoreDefinition.ConcreteDefinitions.Add(this);
            CoreDefinition.Owner.AddConcreteRegionDefinition(this);
            for (int I = 0; I < CoreDefinition.UsedBy.Count; I++)
            {
                if (Root.IsA(CoreDefinition.UsedBy[I].SubregionRootNavigation.OppositeEnd.Class_))
                    this.fParentRegions.Add(CoreDefinition.UsedBy[I]);
            }
        }

        private List<TBoldRegionElementInclusion> fElements = null;
        private List<TBoldSubregionReference> fSubregions = null;
        private IClass fRootClass = null;
        private TBoldRegionCoreDefinition fCoreDefinition = null;
        private List<TBoldSubregionReference> fParentRegions = null;

        public TBoldRegionCoreDefinition CoreDefinition { get { return this.fCoreDefinition; } }
        public IClass RootClass { get { return this.fRootClass; } }
        public List<TBoldRegionElementInclusion> Elements { get { return this.fElements; } }
        public ICollection<TBoldSubregionReference> Subregions { get { return this.fSubregions; } }
        public List<TBoldSubregionReference> ParentRegions { get { return this.fParentRegions; } }

        public override string ToString()
        {
            return this.RootClass.Name + ':' + this.CoreDefinition.Name;
        }

        /// <summary>
        /// The copies go through the element and subregion constructors, so they are registered
        /// everywhere just like parsed ones. Nothing already in this definition is removed.
        /// </summary>
        internal void CopyFromDefinition(TBoldConcreteRegionDefinition SuperDef)
        {
            for (int i = 0; i < SuperDef.Elements.Count; i++)
                SuperDef.Elements[i].Clone(this);
            foreach (var subregion in SuperDef.Subregions)
                subregion.Clone(this);
        }
    }

    /// <summary>
    /// A link from one concrete region to another core region, reached by navigating the given
    /// role.
    /// </summary>
    public class TBoldSubregionReference
    {
        private IAssociationEnd fSubregionRootNavigation = null;
        private TBoldRegionCoreDefinition fSubregionCoreDefinition = null;
        private TBoldConcreteRegionDefinition fParentRegion = null;
        private bool fIsDependent = false;

        /// <summary>
        /// Adds itself to the parent's Subregions and the target core's UsedBy. It then adds itself
        /// to ParentRegions of every existing concrete definition of the target whose root class
        /// IsA the navigation's opposite-end class.
        /// </summary>
        public TBoldSubregionReference(TBoldConcreteRegionDefinition ParentRegion, TBoldRegionCoreDefinition SubregionCoreDefinition, IAssociationEnd Navigation, bool IsDependent)
        {
            System.Diagnostics.Debug.Assert(Navigation != null, "Tried to create a SubRegionReference without a RoleRTInfo");
            this.fParentRegion = ParentRegion;
            this.fSubregionCoreDefinition = SubregionCoreDefinition;
            this.fIsDependent = IsDependent;
            this.fSubregionRootNavigation = Navigation;
            ParentRegion.Subregions.Add(this);
            SubregionCoreDefinition.UsedBy.Add(this);
            for (int I = 0; I < SubregionCoreDefinition.ConcreteDefinitions.Count; I++)
            {
                if (SubregionCoreDefinition.ConcreteDefinitions[I].RootClass.IsA(Navigation.OppositeEnd.Class_))
                    SubregionCoreDefinition.ConcreteDefinitions[I].ParentRegions.Add(this);
            }
        }

        public TBoldConcreteRegionDefinition ParentRegion { get { return this.fParentRegion; } }
        public IAssociationEnd SubregionRootNavigation { get { return this.fSubregionRootNavigation; } }
        public TBoldRegionCoreDefinition SubregionCoreDefinition { get { return this.fSubregionCoreDefinition; } }
        public bool IsDependent { get { return this.fIsDependent; } }

        /// <summary>
        /// The constructor does all the registration, so the new object needs no storing.
        /// </summary>
        internal void Clone(TBoldConcreteRegionDefinition NewOwner)
        {
            new TBoldSubregionReference(NewOwner, this.SubregionCoreDefinition, this.SubregionRootNavigation, this.IsDependent);
        }
    }

    public class TBoldRegionElementInclusion
    {
        private IStructuralFeature fMember = null;
		private TBoldConcreteRegionDefinition fRegion = null;

        /// <summary>
        /// Registering in the owner's per-member index makes the inclusion visible to
        /// RegionInclusionsByMember at once.
        /// </summary>
        public TBoldRegionElementInclusion(TBoldConcreteRegionDefinition Region, IStructuralFeature Member)
        {
            this.fRegion = Region;
            this.fMember = Member;
            Region.Elements.Add(this);
            Region.CoreDefinition.Owner.AddRegionElementInclusion(this);
        }
        
        public TBoldConcreteRegionDefinition Region { get { return this.fRegion; } }
        public IStructuralFeature Member { get { return this.fMember; } }

        internal void Clone(TBoldConcreteRegionDefinition NewOwner)
        {
            new TBoldRegionElementInclusion(NewOwner, Member);
        }
    }
}
