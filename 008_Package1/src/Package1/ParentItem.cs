/*
 * Adds ParentItem's modeled members: the Code and Title strings and the Children list. Each reads
 * or writes a slot of eco_Content by its constant in Eco_LoopbackIndices.
 */
using System;
using Eco.ObjectImplementation;
using Eco.UmlCodeAttributes;
using Eco.ObjectRepresentation;
using Eco.UmlRt;
using Eco.Services;

namespace Package1
{
[UmlElement(Id="7bf902bc-bfd0-4f7e-9f28-eb9c9df25a9f")]
	public partial class ParentItem
	{
        #region Properties
		/// <summary>
		/// Code, Title and Children use slots 0, 1 and 2, matching both the UmlElement Index values
		/// and Eco_LoopbackIndices.
		/// </summary>
		[UmlElement(Id="4f41ca0e-e202-4ec3-bd02-a7b8f224c85c", Index=0)]
        public string Code
        {
            get
            {
                // Casting a null slot value to string yields null rather than throwing.
                return (string)eco_Content.get_MemberByIndex(Eco_LoopbackIndices.Code);
            }
            set
            {
                eco_Content.set_MemberByIndex(Eco_LoopbackIndices.Code, value);
            }
        }
        
		[UmlElement(Id="85c5dda3-377b-410d-9a62-6f49cfe4e5d1", Index=1)]
        public string Title
        {
            get
            {
                return (string)eco_Content.get_MemberByIndex(Eco_LoopbackIndices.Title);
            }
            set
            {
                eco_Content.set_MemberByIndex(Eco_LoopbackIndices.Title, value);
            }
        }
        #endregion // Properties
        
        #region Associations
        /// <summary>
        /// Plural accessor with indexed access
        /// </summary>
        /// <value><c>ChildItem</c> in association <c>ChildItemChildrenParentItemParent</c></value>
		[UmlElement("AssociationEnd", Id="f670df9a-333c-4887-8483-9ce6738ebba6", Index=2), UmlMetaAttribute("multiplicity", "0..*"), UmlMetaAttribute("association", typeof(Package1Package.ChildItemChildrenParentItemParent), Index = 1)]
		public IEcoList<ChildItem> Children
		{
			// Has only a getter: children are added or removed through the returned list. This
			// list is association end index 1, and ChildItem.Parent is end index 0.
			get
			{
				return (IEcoList<ChildItem>)eco_Content.get_MemberByIndex(Eco_LoopbackIndices.Children);
			}
		}
		#endregion // Associations

	}
}
