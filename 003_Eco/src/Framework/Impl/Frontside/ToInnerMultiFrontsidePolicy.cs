using System;
using Eco.Cache;
using Eco.UmlRt;

namespace Eco.Framework.Impl.Frontside
{
    /// <summary>
    /// Policy of the multi-valued end that leads from an object to the link objects of an
    /// association class. It is read-only: a link is made by creating a link object and removed
    /// by deleting it.
    /// </summary>
    public class ToInnerMultiFrontsidePolicy : MultAssociationEndFrontsidePolicy
    {
        public ToInnerMultiFrontsidePolicy(IAssociationEnd assocEnd, ClassFrontsidePolicy owner)
            : base(assocEnd, owner)
        {
        }

        public override bool GetIsReadOnly(Locator locator)
        {
            return true;
        }

        private Exception ReadOnlyError()
        {
            return new InvalidOperationException(string.Format("{0}.{1} leads to link objects; create or delete the link objects instead", Feature.Owner.Name, Feature.Name));
        }

        public override int Add(Locator locator, object value)
        {
            throw ReadOnlyError();
        }

        public override void Clear(Locator locator)
        {
            throw ReadOnlyError();
        }

        public override void Insert(Locator locator, int index, object value)
        {
            throw ReadOnlyError();
        }

        public override void Remove(Locator locator, object value)
        {
            throw ReadOnlyError();
        }

        public override void RemoveAt(Locator locator, int index)
        {
            throw ReadOnlyError();
        }

        public override void SetItem(Locator locator, int index, object value)
        {
            throw ReadOnlyError();
        }
    }
}
