/*
 * Adds ChildItem's modeled members: the Code and Title strings and the Parent link. Each accessor
 * goes through a slot of eco_Content identified by a constant in Eco_LoopbackIndices.
 */
using System;
using Eco.ObjectImplementation;
using Eco.UmlCodeAttributes;
using Eco.ObjectRepresentation;
using Eco.UmlRt;
using Eco.Services;

namespace Package1
{
[UmlElement(Id="5490a5cf-3b94-4f40-8c8a-7cd3e0b9e888")]
	public partial class ChildItem
	{
        #region Properties
		/// <summary>
		/// Index 0 and 1 here, and Index 2 on Parent, match the constants in Eco_LoopbackIndices.
		/// </summary>
		[UmlElement(Id="4c776b3d-506b-4428-9e08-de736f8f8973", Index=0)]
        public string Code
        {
            get
            {
                // Casting a null slot value to string returns null rather than throwing.
                return (string)eco_Content.get_MemberByIndex(Eco_LoopbackIndices.Code);
            }
            set
            {
                eco_Content.set_MemberByIndex(Eco_LoopbackIndices.Code, value);
            }
        }
        
		[UmlElement(Id="b09c1604-18f4-47a9-9911-4ca4c4962544", Index=1)]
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
        /// Pointer accessor
        /// </summary>
        /// <value><c>ParentItem</c> in association <c>ChildItemChildrenParentItemParent</c></value>
		[UmlElement("AssociationEnd", Id="aa91118d-248a-4c22-b859-f277e9b42e55", Index=2), UmlMetaAttribute("multiplicity", "0..1"), UmlMetaAttribute("association", typeof(Package1Package.ChildItemChildrenParentItemParent), Index = 0)]
		public ParentItem Parent
		{
			// Association end index 0 of the parent-child association; ParentItem.Children is end
			// index 1.
			get
			{
				return (ParentItem)eco_Content.get_MemberByIndex(Eco_LoopbackIndices.Parent);
			}
            // Setting Parent updates this end of the parent-child association; multiplicity 0..1
            // allows an item with no parent.
            set { eco_Content.set_MemberByIndex(Eco_LoopbackIndices.Parent, value); }
		}
		#endregion // Associations

	}
}
