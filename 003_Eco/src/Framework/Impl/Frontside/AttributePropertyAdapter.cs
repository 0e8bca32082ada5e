/*
 * Adapts one attribute member of one object to the IPrimitive element interface, reading and
 * writing through the base MemberPropertyAdapter and the member's frontside policy. Before
 * storing, the AsObject setter converts a value whose type differs from the declared type through
 * the type system's primitive type, and raises an error when that is not possible. Read operations
 * auto-subscribe first, so an active subscriber hears of later changes.
 */
using System;
using System.Collections.Generic;
using Eco.ObjectRepresentation;
using Eco.Support;
using Eco.UmlRt;

namespace Eco.Framework.Impl.Frontside
{
   public class AttributePropertyAdapter: MemberPropertyAdapter, IPrimitive
   {
      public AttributePropertyAdapter(Eco.Cache.Locator locator, MemberFrontsidePolicy memberPolicy)
         : base(locator, memberPolicy)
      { }

      public IDataType UmlDataType
      {
         get { return (IDataType)MemberPolicy.Feature.Type_; }
      }
      public override int GetIsEqualHashCode()
      {
         AutoSubscribe();
         object thisValue = GetAsObject();
         // A null value hashes to 0, which matches IsEqual treating two nulls as equal.
         if (thisValue == null)
            return 0;
         else
            return thisValue.GetHashCode();
      }
      public override ContentType ContentType
      {
         get { return ContentType.Primitive; }
      }
      public override IElementCollection GetAsCollection()
      {
         AutoSubscribe();
         // Wraps the single current value in a one-element ordered set constant.
         object[] elements = new object[] { GetAsObject() };
         return (IElementCollection)FrontsidePolicy.VariableFactory.CreateConstant(UmlType.CollectionType.CollectionKinds.OrderedSetType, elements);
      }
      public override IList<T> GetAsIList<T>()
      {
         AutoSubscribe();
         return new List<T>(new T[] { (T)GetAsObject() });
      }
      public override bool IsEqual(IElement element)
      {
         AutoSubscribe();
         object elementValue = null;
         // A null element counts as a null value, so IsEqual(null) is true when the attribute
         // holds null.
         if (element != null)
            elementValue = element.AsObject;
         return object.Equals(GetAsObject(), elementValue);
      }
      public override void Assign(IElement element)
      {
         if (element == null)
            throw new ArgumentNullException("element");
         AsObject = element.AsObject;
      }
      public void AsObjectConvertError(object value)
      {
          // Always throws; it is reached only with a non-null value, since value.GetType() and
          // value.ToString() are used.
          throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.CurrentCulture, BORepresentationConst.Units.BORepresentationConst.sIncompatibleTypesInSetAsObject, MemberPolicy.Feature.Owner.Name, MemberPolicy.Feature.Name, value.GetType(), value.ToString(), MemberPolicy.Feature.Type_.ObjectType));
      }
      public override object AsObject
      {
         set
         {
            // Nullable is stripped on both sides, so assigning an int to an int? attribute
            // compares int with int and skips conversion.
            Type myType = TypeSupport.StripNullable(MemberPolicy.Feature.Type_.ObjectType);
            Type user = null;
            if (value != null)
               user = TypeSupport.StripNullable(value.GetType());
            if (value != null && user!=myType)
            {
               // A value of another type whose classifier is a primitive type is converted to the
               // declared type by AssignConvertAsObject. A failed conversion, or a classifier that
               // is not primitive, ends in AsObjectConvertError.
               IClassifier valueClassifier = MemberPolicy.Owner.Owner.TypeSystem.GetClassifierByType(user);
               if (valueClassifier is IPrimitiveType)
                  try
                  {
                     value = ((IPrimitiveType)valueClassifier).AssignConvertAsObject(value, MemberPolicy.Feature.Type_);
                  }
                  catch
                  {
                     AsObjectConvertError(value);
                  }
               else
               {
                  AsObjectConvertError(value);
               }
            }

            // The base setter then does the read-only check and stores the value, either through
            // the setter or directly.
            base.AsObject = value;
         }
      }
      public override IElement CloneValue(bool readOnly)
      {
         AutoSubscribe();
         // readOnly gives a constant that holds the current value. Otherwise it gives a new
         // variable of the same data type, so later writes to the clone go to that variable and
         // not to this member.
         if (readOnly)
            return FrontsidePolicy.VariableFactory.CreateConstant(UmlDataType, GetAsObject());
         else
         {
            IElement result = FrontsidePolicy.VariableFactory.CreateVariable(UmlDataType);
            result.AsObject = GetAsObject();
            return result;
         }

      }
   }
}
