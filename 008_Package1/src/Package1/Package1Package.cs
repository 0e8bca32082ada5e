/*
 * Describes the Package1 UML package to the framework. The attributes on the class list the
 * classes it owns, and each nested empty class marks one association through its Id. The
 * association-end attributes on the entity classes refer to these markers through typeof.
 */
using Eco.ObjectImplementation;
using Eco.UmlCodeAttributes;
using Eco.ObjectRepresentation;
using Eco.UmlRt;
using Eco.Services;

namespace Package1
{
/// <summary>
/// Building, Person, ParentItem and ChildItem name these nested marker classes in their
/// association-end attributes, and each end gives Index 0 or 1 to say which side of the association
/// it is.
/// </summary>
[UmlMetaAttribute("ownedElement", typeof(Building))]
[UmlMetaAttribute("ownedElement", typeof(Person))]
[UmlElement("Package", Id="e77c5402-4380-40d9-8e71-24fbf6c79210"), UmlTaggedValue("Eco.ModeledName", "Package1")]
[UmlMetaAttribute("ownedElement", typeof(ParentItem))]
[UmlMetaAttribute("ownedElement", typeof(ChildItem))]
[UmlMetaAttribute("ownedElement", typeof(Class1)), UmlMetaAttribute("ownedElement", typeof(Class2))]
	public abstract class Package1Package
	{
		
		#region Associations
		/// <summary>
		/// Association <c>{HomePersonResidents}</c> between class <c>Building</c> and <c>Person</c>
		/// </summary>
		[UmlElement("Association", Id = "18ce2cf9-484a-4a22-b4f7-62e1a0258364")]
		public class BuildingHomePersonResidents
		{
		}
		
		/// <summary>
		/// Association <c>{OwnedBuildingsPersonOwner}</c> between class <c>Building</c> and <c>Person</c>
		/// </summary>
		[UmlElement("Association", Id = "9ba2f1f3-39d8-49de-b729-2c20132589d6")]
		public class BuildingOwnedBuildingsPersonOwner
		{
		}
		
		/// <summary>
		/// Association <c>{ChildItem,Children,ParentItem,Parent}</c> between class <c>ChildItem</c> and <c>ParentItem</c>
		/// </summary>
		[UmlElement("Association", Id = "e60e7e96-ce76-4640-9f5e-6705a8bfa6ee")]
		public class ChildItemChildrenParentItemParent
		{
		}
		
		/// <summary>
		/// Association marker with only an Id and no summary.
		/// </summary>
		[UmlElement("Association", Id = "e838fbd4-b851-42e3-a77b-9d74f98efae4")]
		public class Class1Class2
		{
		}
		#endregion // Associations
	}
}
