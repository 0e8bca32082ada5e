/*
 * Groups Person and Building into one package through attributes. It also declares two empty
 * nested classes that serve only as type markers naming associations. The association-end
 * properties of both classes refer to these markers through typeof.
 */
#pragma warning disable 1591

namespace Package1
{

	#region class Package1Package

	[Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(Package1.Person))]
	[Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(Package1.Building))]
	[Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.ModeledName", @"Package1")]
	[Eco.UmlCodeAttributes.UmlElementAttribute("Package", Id = "e77c5402-4380-40d9-8e71-24fbf6c79210")]
	public abstract partial class Package1Package
	{
		[Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id = "18ce2cf9-484a-4a22-b4f7-62e1a0258364")]
		public class BuildingHomePersonResidents
		{
		}

		/// <summary>
		/// Links Building.Owner (0..1) with Person.OwnedBuildings (0..*).
		/// </summary>
		[Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id = "9ba2f1f3-39d8-49de-b729-2c20132589d6")]
		public class BuildingOwnedBuildingsPersonOwner
		{
		}

	}
	#endregion

}
