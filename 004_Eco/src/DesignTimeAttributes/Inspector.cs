/*
 * Abstract base for producing a tooltip string from a component object.
 */
namespace Eco.DesignTimeAttributes
{
    public abstract class Inspector
    {
        public abstract string RetrieveToolTip(object component);
    }
}
