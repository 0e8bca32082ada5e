/*
 * Declares an empty abstract Package1Package class in the EcoSilverlightDemo namespace.
 */
namespace EcoSilverlightDemo
{
	public abstract class Package1Package
	{
	}
}
