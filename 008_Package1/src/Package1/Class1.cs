using System;
using Eco.ObjectImplementation;
using Eco.UmlCodeAttributes;
using Eco.ObjectRepresentation;
using Eco.UmlRt;
using Eco.Services;

namespace Package1
{
[UmlElement(Id="176a4a28-71a9-43d1-bffc-908be87acf1f")]
	public partial class Class1
	{
        #region Associations
        /// <summary>
        /// Plural accessor with indexed access
        /// </summary>
        /// <value><c>Class2</c> in association <c>Class1Class2</c></value>
		[UmlElement("AssociationEnd", Id="a23977ed-42df-4fe7-a2a6-9ebac67f08e9", Index=0), UmlMetaAttribute("multiplicity", "0..*"), UmlMetaAttribute("association", typeof(Package1Package.Class1Class2), Index = 1)]
		public IEcoList<Class2> Class2
		{
			get
			{
				// The opposite end is Class2.Class1, with multiplicity 0..1.
				return (IEcoList<Class2>)eco_Content.get_MemberByIndex(Eco_LoopbackIndices.Class2);
			}
		}
		#endregion // Associations

	}
}
