/*
 * Adds Building's modeled members: the Address attribute and the Residents and Owner association
 * ends. Each accessor reads or writes one slot of eco_Content, chosen by its constant in
 * Eco_LoopbackIndices.
 */
using System;
using Eco.ObjectImplementation;
using Eco.UmlCodeAttributes;
using Eco.ObjectRepresentation;
using Eco.UmlRt;
using Eco.Services;

namespace Package1
{
[UmlElement(Id="11cd4a72-ea3c-48a1-9721-a754dccf3ef2")]
	public partial class Building
	{
        #region Properties
		/// <summary>
		/// The Index values in these UmlElement attributes (0, 1, 2) match Address, Residents and
		/// Owner in Eco_LoopbackIndices.
		/// </summary>
		[UmlElement(Id="c34c97d0-2b69-4102-a77a-96bd8a8904de", Index=0)]
        public string Address
        {
            get
            {
                // Casting a null slot value to string yields null rather than throwing.
                return (string)eco_Content.get_MemberByIndex(Eco_LoopbackIndices.Address);
            }
            set
            {
                eco_Content.set_MemberByIndex(Eco_LoopbackIndices.Address, value);
            }
        }
        #endregion // Properties
        
        #region Associations
        /// <summary>
        /// Plural accessor with indexed access
        /// </summary>
        /// <value><c>Person</c> in association <c>  HomePersonResidents</c></value>
		[UmlElement("AssociationEnd", Id="4259fb7b-c8bf-4470-ba46-5d07615455f8", Index=1), UmlMetaAttribute("multiplicity", "0..*"), UmlMetaAttribute("association", typeof(Package1Package.BuildingHomePersonResidents), Index = 0)]
		public IEcoList<Person> Residents
		{
			// Has only a getter: residents are changed by editing the returned list, not by
			// replacing it. The opposite end of this association is Person.Home.
			get
			{
				return (IEcoList<Person>)eco_Content.get_MemberByIndex(Eco_LoopbackIndices.Residents);
			}
		}

        /// <summary>
        /// Pointer accessor
        /// </summary>
        /// <value><c>Person</c> in association <c>OwnedBuildingsPersonOwner</c></value>
		[UmlElement("AssociationEnd", Id="8e0884be-24b8-4495-81d2-d5344cc221db", Index=2), UmlMetaAttribute("multiplicity", "0..1"), UmlMetaAttribute("association", typeof(Package1Package.BuildingOwnedBuildingsPersonOwner), Index = 0)]
		public Person Owner
		{
			get
			{
				return (Person)eco_Content.get_MemberByIndex(Eco_LoopbackIndices.Owner);
			}
            // Assigning a Person sets this end of the owner association, whose other end is the
            // list Person.OwnedBuildings; multiplicity 0..1 allows no owner.
            set { eco_Content.set_MemberByIndex(Eco_LoopbackIndices.Owner, value); }
		}
		#endregion // Associations

	}
}
