using System;
using Eco.ObjectImplementation;
using Eco.UmlCodeAttributes;
using Eco.ObjectRepresentation;
using Eco.UmlRt;
using Eco.Services;

namespace Package1
{
[UmlElement(Id="9c9d8a31-d64a-4d2b-850d-abee8b40e0f5")]
	public partial class Class2
	{
        #region Associations
        /// <summary>
        /// Pointer accessor
        /// </summary>
        /// <value><c>Class1</c> in association <c>Class1Class2</c></value>
		[UmlElement("AssociationEnd", Id="7f215285-fa76-4486-a831-c973bb685e6d", Index=0), UmlMetaAttribute("multiplicity", "0..1"), UmlMetaAttribute("association", typeof(Package1Package.Class1Class2), Index = 0)]
		public Class1 Class1
		{
			get
			{
				// Null when no Class1 is linked, as this end's multiplicity is 0..1.
				return (Class1)eco_Content.get_MemberByIndex(Eco_LoopbackIndices.Class1);
			}
            // The opposite end is Class1.Class2.
            set { eco_Content.set_MemberByIndex(Eco_LoopbackIndices.Class1, value); }
		}
		#endregion // Associations

	}
}
