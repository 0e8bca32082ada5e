using System;
using System.Collections.Generic;
using System.Globalization;
using Eco.ObjectRepresentation;
using Eco.UmlRt;

namespace Eco.Ocl.Support
{
  /// <summary>
  /// Reading of argument values shared by the standard operations: Booleans, numbers, equality,
  /// the elements of a list and the class of an object.
  /// </summary>
  internal static class OclValueHelper
  {
    /// <summary>
    /// The value an element holds; null for a null element.
    /// </summary>
    public static object ValueOf(IElement element)
    {
      return element == null ? null : element.AsObject;
    }

    /// <summary>
    /// True only for a Boolean true; a null value counts as false.
    /// </summary>
    public static bool IsTrue(IElement element)
    {
      object value = ValueOf(element);
      return (value is bool) && (bool)value;
    }

    public static bool IsNumber(object value)
    {
      return (value is int) || (value is long) || (value is double) || (value is decimal)
        || (value is short) || (value is byte) || (value is float) || (value is uint)
        || (value is ulong) || (value is ushort) || (value is sbyte);
    }

    public static double ToDouble(object value)
    {
      return Convert.ToDouble(value, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// OCL equality: two nulls are equal, a null equals nothing else, numbers are equal by value
    /// whatever their types (1 = 1.0), other values by Equals, and elements that are not equal
    /// by value may still be the same element (lists, tuples).
    /// </summary>
    public static bool ValuesEqual(IElement a, IElement b)
    {
      object va = ValueOf(a);
      object vb = ValueOf(b);
      if ((va == null) || (vb == null))
        return (va == null) && (vb == null);
      if (IsNumber(va) && IsNumber(vb))
      {
        if ((va is decimal) || (vb is decimal))
          return Convert.ToDecimal(va, CultureInfo.InvariantCulture) == Convert.ToDecimal(vb, CultureInfo.InvariantCulture);
        return ToDouble(va) == ToDouble(vb);
      }
      if (object.Equals(va, vb))
        return true;
      return a.IsEqual(b);
    }

    /// <summary>
    /// The elements of a list value in their order; none for a null value. A single value
    /// gives itself.
    /// </summary>
    public static List<IElement> ElementsOf(IOclOperationSupport support, IOclValue value)
    {
      List<IElement> result = new List<IElement>();
      IElementCollection list = support.GetAsList(value);
      if (list != null)
      {
        for (int i = 0; i < list.Count; i++)
          result.Add(list[i]);
      }
      return result;
    }

    /// <summary>
    /// A new empty list of the type, to be filled and set as an operation's owned result.
    /// </summary>
    public static IElementCollection NewList(IOclOperationSupport support, IOclType type)
    {
      IOclType listType = (type != null) && type.IsListType() && type.HasUmlType() ? type : support.ListType;
      IElementCollection result = support.CreateNewVariable(listType) as IElementCollection;
      if (result == null)
        throw new InvalidOperationException("No list can be made of type " + listType.Name());
      return result;
    }

    public static bool Contains(IEnumerable<IElement> elements, IElement element)
    {
      foreach (IElement e in elements)
      {
        if (ValuesEqual(e, element))
          return true;
      }
      return false;
    }

    /// <summary>
    /// The classifier of what an element holds: the class of the object it is or refers to
    /// (a single link refers to its object), else the element's own type; null for a null value.
    /// </summary>
    public static IClassifier RuntimeTypeOf(IElement element)
    {
      if ((element == null) || (element.AsObject == null))
        return null;
      if (element is IObject)
        return element.UmlType;
      if (element.UmlType is IClass)
      {
        IElementCollection asCollection = element.GetAsCollection();
        if ((asCollection != null) && (asCollection.Count == 1) && (asCollection[0] != null))
          return asCollection[0].UmlType;
      }
      return element.UmlType;
    }
  }
}
