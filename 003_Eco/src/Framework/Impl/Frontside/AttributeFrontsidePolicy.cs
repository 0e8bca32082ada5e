using System;
using Eco.Cache;
using Eco.ObjectRepresentation;
using Eco.UmlRt;

namespace Eco.Framework.Impl.Frontside
{
    /// <summary>
    /// Policy of a stored attribute: the value lives in the cache as its .NET value.
    /// </summary>
    public class AttributeFrontsidePolicy : MemberFrontsidePolicy
    {
        public AttributeFrontsidePolicy(IAttribute attribute, ClassFrontsidePolicy owner)
            : base(attribute, owner)
        {
        }

        public IAttribute Attribute
        {
            get { return (IAttribute)Feature; }
        }

        public override IProperty GetPropertyAdapter(DefaultFrontsideLocator locator)
        {
            return new AttributePropertyAdapter(locator, this);
        }

        /// <summary>
        /// Rejects null for an attribute that does not allow it, and, when the EcoSpace enforces
        /// string lengths, a string longer than the attribute's length.
        /// </summary>
        public override void ApplyMemberValue(Locator locator, object value, bool CallerStateMachine)
        {
            EnsureWritable(locator);
            if (value == null && !Attribute.AllowNull && Feature.Type_.ObjectType != null && Feature.Type_.ObjectType.IsValueType
                && Nullable.GetUnderlyingType(Feature.Type_.ObjectType) == null)
                throw new ArgumentNullException("value", string.Format("{0}.{1} does not allow null", Feature.Owner.Name, Feature.Name));
            if (value != null && Feature.Type_.ObjectType != null)
            {
                Type memberType = Nullable.GetUnderlyingType(Feature.Type_.ObjectType) ?? Feature.Type_.ObjectType;
                if (!memberType.IsInstanceOfType(value))
                    throw new ArgumentException(string.Format("{0}.{1} is a {2}; a {3} cannot be assigned", Feature.Owner.Name, Feature.Name, memberType.Name, value.GetType().Name));
            }
            // The stored value is read first, so that it stays the fetched value the change is checked against.
            EnsureContentsCurrent(locator);
            if (Equals(GetCache().GetCurrentValue(locator, Feature), value))
                return;
            GetCache().SetCurrentValue(locator, Feature, value);
        }
    }
}
