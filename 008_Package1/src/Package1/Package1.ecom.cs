/*
 * Gives Person its framework wiring. Member values live in an IContent stored in eco_Content,
 * which is either supplied to the IContent constructor or created by the content factory reached
 * through an IEcoServiceProvider. SetContent binds content only once, and AsIObject and
 * PropertyChanged subscriptions are delegated to it. Every accessor in the other Person part reads
 * a slot of this content by a constant from Eco_LoopbackIndices.
 */
namespace Package1
{
    using System;
    using System.ComponentModel;
    using Eco.ObjectImplementation;
    using Eco.UmlCodeAttributes;
    using Eco.ObjectRepresentation;
    
    public partial class Person : ILoopBack2
    {
        
        #region Eco Members
        /// <summary>
        /// Stays null until Initialize, SetContent or the IContent constructor assigns it, and
        /// every accessor relies on it being set.
        /// </summary>
        protected IContent eco_Content;
        public Person(IEcoServiceProvider serviceProvider)
        {
            // Creates and validates the content so that the accessors have something to read.
            Initialize(serviceProvider);
            try
            {
            }
            catch (Exception)
            {
                Deinitialize(serviceProvider);
                throw;
            }
        }
        
        public Person(IContent content)
        {
            // Keeps the given content and asks it to assert that no loopback object is assigned to
            // it yet.
            this.eco_Content = content;
            content.AssertLoopbackUnassigned();
        }
        
        /// <summary>
        /// Slot numbers matching the UmlElement Index values in Person.cs, from FullName 0 to Home
        /// 5. Eco_MemberCount is 6 because there are six slots, 0 to 5.
        /// </summary>
        public class Eco_LoopbackIndices
        {
            public const int Eco_FirstMember = 0;
            public const int FullName = 0;
            public const int LastName = 1;
            public const int DateOfBirth = 2;
            public const int FirstName = 3;
            public const int OwnedBuildings = 4;
            public const int Home = 5;
            public const int Eco_MemberCount = 6;
        }
        
        /// <summary>
        /// Throws IndexOutOfRangeException for any index; the accessors use eco_Content rather than
        /// this method.
        /// </summary>
        public virtual void set_MemberByIndex(int index, object value)
        {
            throw new IndexOutOfRangeException();
        }
        
        public virtual object get_MemberByIndex(int index)
        {
            throw new IndexOutOfRangeException();
        }
        #endregion // Eco Members
        
        #region Interface Impls
        Eco.ObjectRepresentation.IObject Eco.ObjectRepresentation.IObjectProvider.AsIObject()
        {
            return this.eco_Content.AsIObject();
        }
        
        /// <summary>
        /// Refuses to replace existing content with InvalidOperationException, so content is bound
        /// at most once.
        /// </summary>
        void ILoopBack2.SetContent(IContent content)
        {
            if ((this.eco_Content != null))
            {
                throw new InvalidOperationException();
            }
            this.eco_Content = content;
        }
        
        public virtual IObjectInstance AsIObject()
        {
            return this.eco_Content.AsIObject();
        }
        
        /// <summary>
        /// Handlers are added to and removed from the content's PropertyChanged, which raises the
        /// notifications.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add
            {
                ((INotifyPropertyChanged)(this.eco_Content)).PropertyChanged += value;
            }
            remove
            {
                ((INotifyPropertyChanged)(this.eco_Content)).PropertyChanged -= value;
            }
        }
        #endregion // Interface Impls
        
        #region Initialization
        /// <summary>
        /// Runs only while there is no content. The next line dereferences eco_Content after
        /// CreateContent, so the factory call must have assigned it.
        /// </summary>
        protected virtual void Initialize(IEcoServiceProvider serviceProvider)
        {
            if ((this.eco_Content == null))
            {
                IInternalObjectContentFactory fac= serviceProvider.GetEcoService<IInternalObjectContentFactory>();
                fac.CreateContent(this);
                eco_Content.LoopbackValid();
            }
        }
        
        /// <summary>
        /// Reports the failed creation to the factory and clears eco_Content, so a later Initialize
        /// would create new content.
        /// </summary>
        protected virtual void Deinitialize(IEcoServiceProvider serviceProvider)
        {
            if ((this.eco_Content != null))
            {
                IInternalObjectContentFactory fac= serviceProvider.GetEcoService<IInternalObjectContentFactory>();
                fac.CreateContentFailed(this.eco_Content, this);
                this.eco_Content = null;
            }
        }
        #endregion // Initialization
    }
}
