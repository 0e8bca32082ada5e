/*
 * Exposes a content object as a .NET front-end object by passing indexed member access,
 * property-change subscription and both AsIObject calls through to it.
 * MultAssociationEndFrontsidePolicy uses it as the element type when a class has no ObjectType of
 * its own.
 */
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using System.ComponentModel;

namespace Eco.Framework.Impl.Frontside
{
    public class DefaultLoopback : ILoopBack, IObjectProvider, INotifyPropertyChanged, IEcoObject
    {
        private readonly IContent m_Content = null;

        public DefaultLoopback(IContent content)
        {
            this.m_Content = content;
        }
        #region ILoopBack Members

        public object get_MemberByIndex(int index)
        {
            return this.m_Content.get_MemberByIndex(index);
        }

        public void set_MemberByIndex(int index, object value)
        {
            this.m_Content.set_MemberByIndex(index, value);
        }

        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            // Subscribing requires the content to implement INotifyPropertyChanged; otherwise the
            // cast throws InvalidCastException.
            add { ((INotifyPropertyChanged)this.m_Content).PropertyChanged += value; }
            remove { ((INotifyPropertyChanged)this.m_Content).PropertyChanged -= value; }
        }

        public IObject AsIObject()
        {
            return this.m_Content.AsIObject();
        }

        IObjectInstance IEcoObject.AsIObject()
        {
            return this.m_Content.AsIObject();
        }


        #endregion
    }
}
