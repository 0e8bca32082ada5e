/*
 * Supplies the framework wiring behind ChildItem. Code, Title and Parent are stored in an IContent
 * kept in eco_Content, which is either handed to the IContent constructor or created through the
 * content factory of an IEcoServiceProvider. SetContent accepts content only while none is bound.
 * AsIObject calls and PropertyChanged subscriptions are delegated to that content, and the
 * accessors in the other ChildItem part fail if it is missing.
 */
namespace Package1
{
    using System;
    using System.ComponentModel;
    using Eco.ObjectImplementation;
    using Eco.UmlCodeAttributes;
    using Eco.ObjectRepresentation;
    
    public partial class ChildItem : ILoopBack2
    {
        
        #region Eco Members
        /// <summary>
        /// Stays null until Initialize, SetContent or the IContent constructor fills it; accessors
        /// dereference it without checking.
        /// </summary>
        protected IContent eco_Content;
        public ChildItem(IEcoServiceProvider serviceProvider)
        {
            // Obtains and validates the content before the object is used.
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
        
        public ChildItem(IContent content)
        {
            // Stores the content, then has it assert that no loopback object is bound to it yet.
            this.eco_Content = content;
            content.AssertLoopbackUnassigned();
        }
        
        /// <summary>
        /// Slot numbers into eco_Content: Code 0, Title 1, Parent 2. Eco_MemberCount is 3, one past
        /// the last slot.
        /// </summary>
        public class Eco_LoopbackIndices
        {
            public const int Eco_FirstMember = 0;
            public const int Code = 0;
            public const int Title = 1;
            public const int Parent = 2;
            public const int Eco_MemberCount = 3;
        }
        
        /// <summary>
        /// Throws IndexOutOfRangeException for any index; the accessors call eco_Content directly
        /// rather than this method.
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
        /// A second call throws InvalidOperationException, so content is bound once and never
        /// swapped.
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
        /// Subscriptions are attached to the content's PropertyChanged, which therefore raises the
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
        /// Does nothing when content exists. After CreateContent the next line dereferences
        /// eco_Content, so the factory must have set it.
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
        /// Tells the factory that creation failed and nulls the field, so a later Initialize starts
        /// over.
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
