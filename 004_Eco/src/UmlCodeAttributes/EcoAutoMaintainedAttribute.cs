/*
 * Marker attribute with no data, applicable to any kind of code element.
 */
namespace Eco.UmlCodeAttributes
{
	[System.AttributeUsage(System.AttributeTargets.All)]
	public sealed class EcoAutoMaintainedAttribute : System.Attribute
	{
		public EcoAutoMaintainedAttribute()
		{
		}
	}
}
