/*
 * Base for adapters that expose one member of one object as an IProperty element. Each adapter
 * pairs the object's DefaultFrontsideLocator with the member's MemberFrontsidePolicy. It forwards
 * reads, writes, read-only checks and change subscriptions to that policy, passing the locator to
 * pick the object. Subclasses supply the parts that depend on content kind, such as equality,
 * cloning and collection views.
 */
using System;
using System.Collections.Generic;
using Eco.Cache;
using Eco.ObjectRepresentation;
using Eco.Subscription;
using Eco.UmlRt;

namespace Eco.Framework.Impl.Frontside
{
   public abstract class MemberPropertyAdapter: IProperty
   {
      public MemberPropertyAdapter(Locator locator, MemberFrontsidePolicy memberPolicy)
      {
         // Any other Locator type fails here with an InvalidCastException.
         Locator = (DefaultFrontsideLocator)locator;
         MemberPolicy= memberPolicy;
      }
      #region Miscellaneous privates ----------------------------------------------------------------
      /// <summary>
      /// When the auto-subscription service has an active subscriber, reading this member
      /// subscribes it to the value, so each read records a dependency.
      /// </summary>
      protected void AutoSubscribe()
      {
         ISubscriber activeSubscriber = FrontsidePolicy.AutoSubscriptionService.ActiveSubscriber;
         if (activeSubscriber != null)
            SubscribeToValue(activeSubscriber);
      }
      public abstract int GetIsEqualHashCode();
      #endregion
      #region Object Structure ----------------------------------------------------------------------
      private MemberFrontsidePolicy m_MemberPolicy;

      protected MemberFrontsidePolicy MemberPolicy
      {
         get { return m_MemberPolicy; }
         private set { m_MemberPolicy = value; }
      }

      private DefaultFrontsideLocator m_Locator;

      protected DefaultFrontsideLocator Locator
      {
         get { return m_Locator; }
         private set { m_Locator = value; }
      }
      /// <summary>
      /// Walks from the member policy to the class policy to the owning DefaultFrontsidePolicy.
      /// </summary>
      protected DefaultFrontsidePolicy FrontsidePolicy
      {
         get { return MemberPolicy.Owner.Owner; }
      }
      #endregion
      #region IProperty -----------------------------------------------------------------------------
      public bool Mutable
      {
         get { return true; }
      }
      public virtual Object AsObject
      {
         get
         {
            AutoSubscribe();
            return GetAsObject();
         }
         set
         {
            // A read-only member throws InvalidOperationException with the sMemberFailureMessage
            // text naming set_AsObject.
            if (MemberPolicy.GetIsReadOnly(Locator))
               throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.CurrentCulture, BORepresentationConst.Units.BORepresentationConst.sMemberFailureMessage, "set_AsObject", MemberPolicy.Feature.Owner.Name, MemberPolicy.Feature.Name));
            // The setter route is used only when the type handles null or the value is non-null. A
            // null for a type that does not handle null is stored directly.
            if (MemberPolicy.UseSetter && (MemberPolicy.TypeHandlesNull || value != null))
               MemberPolicy.ApplyMemberValueViaSetter(Locator, value);
            else
               MemberPolicy.ApplyMemberValue(Locator, value, false);
         }
      }
      protected Object GetAsObject()
      {
         AutoSubscribe();
         // When the type handles null, the getter decides the result. Otherwise the stored value
         // is read first and the getter runs only if that value is non-null, so a stored null
         // returns null without calling the getter.
         if (MemberPolicy.UseGetter && MemberPolicy.TypeHandlesNull)
            return MemberPolicy.RetrieveMemberValueViaGetter(Locator);
         else
         {
            object val = MemberPolicy.RetrieveMemberValue(Locator);
            if (MemberPolicy.UseGetter && val != null)
               val = MemberPolicy.RetrieveMemberValueViaGetter(Locator);
            return val;
         }
      }
      public virtual T GetValue<T>()
      {
         object val = GetAsObject();
         // A null value or a value of another type gives default(T); for example, reading an int
         // member as string returns null.
         if (val is T)
            return (T)val;
         else
            return default(T);
      }
      public void SetValue<T>(T value)
      {
         AsObject = value;
      }
      public bool IsProperty
      {
         get { return true; }
      }
      public bool ReadOnly
      {
         get { return MemberPolicy.GetIsReadOnly(Locator); }
      }
      public virtual IClassifier UmlType
      {
         get 
         { 
            return MemberPolicy.Feature.Type_; 
         }
      }
      /// <summary>
      /// Handlers are kept by the member policy against this locator, not by the adapter.
      /// </summary>
      event EventHandler IElement.ValueChanged
      {
         add { MemberPolicy.AddValueChanged(Locator, value); }
         remove { MemberPolicy.RemoveValueChanged(Locator, value); }
      }
      public void SubscribeToValue(ISubscriber subscriber)
      {
         MemberPolicy.SubscribeToValue(Locator, subscriber);
      }
      public IFeatured Owner
      {
         // The owner is the object's locator.
         get { return Locator; }
      }
      public IStructuralFeature StructuralFeature
      {
         get { return MemberPolicy.Feature; }
      }

      public abstract ContentType ContentType { get; } 
      public abstract IElement CloneValue(bool __readonly);
      public abstract IElementCollection GetAsCollection();
      public abstract bool IsEqual(IElement Element);
      public abstract void Assign(IElement element);
      public abstract IList<T> GetAsIList<T>();
      #endregion
      IElement IElementProvider.Element
      {
         get { return this; }
      }
      public IEcoServiceProvider ServiceProvider
      {
         get { return FrontsidePolicy.ServiceProvider; }
      }
   }
}
