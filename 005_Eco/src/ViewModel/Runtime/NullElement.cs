/*
 * Stands for the placeholder row that VMManyAssociation adds when NullRowMode asks for one. Every
 * NullElement counts as equal to every other, so the placeholder keeps the same key each time the
 * list is rebuilt.
 */
using System;
using System.Collections.Generic;
using Eco.ObjectRepresentation;
using Eco.Subscription;

namespace Eco.ViewModel.Runtime
{
   // Embedded class that holds the state of a "NULL" element in a ManyAssociation
   class NullElement : IElement, IElementProvider
   {
      #region IElement Members

      public IElement CloneValue(bool readOnly)
      {
         throw new NotImplementedException();
      }

      /// <summary>
      /// Equality is decided by type alone, so any two NullElement instances match.
      /// </summary>
      public bool IsEqual(IElement element)
      {
         return element is NullElement;
      }

      /// <summary>
      /// A constant hash keeps hashing consistent with IsEqual, because all instances are equal and
      /// must hash alike.
      /// </summary>
      public int GetIsEqualHashCode()
      {
         return 0;
      }

      public void Assign(IElement element)
      {
         throw new NotImplementedException();
      }

      public void SubscribeToValue(ISubscriber subscriber)
      {
         throw new NotImplementedException();
      }

      public event EventHandler ValueChanged;

      /// <summary>
      /// The placeholder reports itself as a single value, not as a collection.
      /// </summary>
      public ContentType ContentType
      {
         get { return ObjectRepresentation.ContentType.Value; }
      }

      public IElementCollection GetAsCollection()
      {
         throw new NotImplementedException();
      }

      public bool Mutable
      {
         get { throw new NotImplementedException(); }
      }

      public bool ReadOnly
      {
         get { throw new NotImplementedException(); }
      }

      public bool IsProperty
      {
         get { throw new NotImplementedException(); }
      }

      /// <summary>
      /// The placeholder has no UML classifier.
      /// </summary>
      public UmlRt.IClassifier UmlType
      {
         get { return null; }
      }

      public object AsObject
      {
         get
         {
            throw new NotImplementedException();
         }
         set
         {
            throw new NotImplementedException();
         }
      }

      #endregion
      #region IElementProvider Members

      public T GetValue<T>()
      {
         throw new NotImplementedException();
      }

      public void SetValue<T>(T value)
      {
         throw new NotImplementedException();
      }

      public IList<T> GetAsIList<T>()
      {
         throw new NotImplementedException();
      }

      public IEcoServiceProvider ServiceProvider
      {
         get { throw new NotImplementedException(); }
      }

      public IElement Element
      {
         get { throw new NotImplementedException(); }
      }

      #endregion
   }
}
