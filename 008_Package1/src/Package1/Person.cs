/*
 * Adds Person's modeled members: a derived FullName, the LastName, DateOfBirth and FirstName
 * attributes, the OwnedBuildings list and the Home link, all read and written through slots of
 * eco_Content. Person also implements ISingleLinkCatcher through an empty SingleLinkModified.
 */
using System;
using Eco.ObjectImplementation;
using Eco.UmlCodeAttributes;
using Eco.ObjectRepresentation;
using Eco.UmlRt;
using Eco.Services;

namespace Package1
{
[UmlElement(Id="a95c9fb1-723e-4337-8d9d-bee9262c9882")]
	public partial class Person: ISingleLinkCatcher
	{
        #region Properties
        /// <summary>
        /// Represents a derived attribute 
        /// </summary>
		[UmlTaggedValue("Eco.DerivationOCL", "self.FirstName + ' ' + self.LastName"), UmlTaggedValue("derived", "True")]
		[UmlElement(Id="38ee67c7-0d9b-4b99-9f89-3f85c75877c6", Index=0)]
        public string FullName
        {
            // Read-only. The tagged values declare FullName as derived by the OCL expression
            // self.FirstName + ' ' + self.LastName, so FirstName "Ann" and LastName "Lee" give
            // "Ann Lee". It is still read from slot 0, like the stored attributes.
            get
            {
                return (string)eco_Content.get_MemberByIndex(Eco_LoopbackIndices.FullName);
            }
        }
		
		[UmlElement(Id="8d02f47b-534b-4d40-aba9-2afa7053f6b3", Index=1)]
        public string LastName
        {
            get
            {
                // Casting a null slot value to string returns null rather than throwing.
                return (string)eco_Content.get_MemberByIndex(Eco_LoopbackIndices.LastName);
            }
            set
            {
                eco_Content.set_MemberByIndex(Eco_LoopbackIndices.LastName, value);
            }
        }
        
		[UmlElement(Id="8d4851ab-740f-4e87-8066-171f5bed194a", Index=2)]
        public DateTime DateOfBirth
        {
            get
            {
                // DateTime is a value type, so if the slot held null this unboxing cast would
                // throw NullReferenceException instead of returning a default.
                return (DateTime)eco_Content.get_MemberByIndex(Eco_LoopbackIndices.DateOfBirth);
            }
            set
            {
                eco_Content.set_MemberByIndex(Eco_LoopbackIndices.DateOfBirth, value);
            }
        }
        
		[UmlElement(Id="e84020a1-2737-45a4-9feb-2404fc6ad963", Index=3)]
        public string FirstName
        {
            get
            {
                return (string)eco_Content.get_MemberByIndex(Eco_LoopbackIndices.FirstName);
            }
            set
            {
                eco_Content.set_MemberByIndex(Eco_LoopbackIndices.FirstName, value);
            }
        }
        #endregion // Properties
        
        #region Associations
        /// <summary>
        /// Plural accessor with indexed access
        /// </summary>
		[UmlElement("AssociationEnd", Id="a5a66b65-945e-4eff-95af-64deedf5192f", Index=4), UmlMetaAttribute("multiplicity", "0..*"), UmlMetaAttribute("association", typeof(Package1Package.BuildingOwnedBuildingsPersonOwner), Index = 1)]
		public IEcoList<Building> OwnedBuildings
		{
			// Has only a getter: buildings are added through the returned list. This list is index
			// 1 of the association whose index 0 is Building.Owner.
			get
			{
				return (IEcoList<Building>)eco_Content.get_MemberByIndex(Eco_LoopbackIndices.OwnedBuildings);
			}
		}

        /// <summary>
        /// Pointer accessor
        /// </summary>
        /// <value><c>Building</c> in association <c>  HomePersonResidents</c></value>
		[UmlElement("AssociationEnd", Id="c211bc7b-a528-48fd-ba37-32a7e61e80f4", Index=5), UmlMetaAttribute("multiplicity", "0..1"), UmlMetaAttribute("association", typeof(Package1Package.BuildingHomePersonResidents), Index = 1)]
		public Building Home
		{
			get
			{
				return (Building)eco_Content.get_MemberByIndex(Eco_LoopbackIndices.Home);
			}
            // Setting Home changes the 0..1 end of the residents association, whose other end is
            // Building.Residents.
            set { eco_Content.set_MemberByIndex(Eco_LoopbackIndices.Home, value); }
		}
		#endregion // Associations

        /// <summary>
        /// Receives the association end and the old and new linked objects through
        /// ISingleLinkCatcher; the empty body means no extra work happens on such changes.
        /// </summary>
        public void SingleLinkModified(IAssociationEnd ae, IEcoObject oldValue, IEcoObject newValue)
        {
        }
    }
}
