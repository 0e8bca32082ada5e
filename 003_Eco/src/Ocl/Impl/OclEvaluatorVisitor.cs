namespace Eco.Ocl.Impl
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Globalization;
  using Eco.FrameworkImpl.Ocl;
  using Eco.ObjectRepresentation;
  using Eco.Ocl.Support;
  using Eco.Subscription;

  /// <summary>
  /// Evaluates a checked expression tree, leaving each node's value in its Element: literals give
  /// constants, a variable reference its binding's value, a member the property of the element it
  /// is read from (for each element of a list source, collected), an operation the result of its
  /// symbol's Evaluate over its evaluated arguments. The evaluator itself does what an operation
  /// can not do from its arguments' values: if evaluates only the branch it takes; and, or and
  /// implies stop at a first argument that decides them; let binds its variable before its body;
  /// an iteration binds its loop variable to each element of its source in turn and evaluates its
  /// body for it. The bindings of the environment the tree was checked in (self, the implicit
  /// variable, variables passed in) must hold their values before Evaluate is called.
  /// </summary>
  public class OclEvaluatorVisitor : OclVisitor
  {
    private IOclOperationSupport m_Support;
    private SubscriberBlock m_SubscriberBlock;

    /// <param name="support">Makes the constants and lists of the evaluation.</param>
    /// <param name="subscriberBlock">The subscribers told of changes of what is read; may hold
    /// null subscribers.</param>
    public OclEvaluatorVisitor(IOclOperationSupport support, SubscriberBlock subscriberBlock)
    {
      if (support == null)
        throw new ArgumentNullException("support");
      m_Support = support;
      m_SubscriberBlock = subscriberBlock ?? new SubscriberBlock(null, null);
    }

    /// <summary>
    /// Evaluates the tree under root and returns root's value (null for a null result).
    /// </summary>
    public IElement Evaluate(OclNode root)
    {
      if (root == null)
        throw new ArgumentNullException("root");
      Eval(root);
      return root.Element;
    }

    private void Eval(OclNode node)
    {
      node.AcceptVisitor(this);
    }

    #region Literals

    public override void VisitTBoldOclIntLiteral(TBoldOclIntLiteral N)
    {
      N.SetOwnedElement(m_Support.CreateNewConstant(N.OclType, N.IntValue));
    }

    public override void VisitTBoldOclNumericLiteral(TBoldOclNumericLiteral N)
    {
      N.SetOwnedElement(m_Support.CreateNewConstant(N.OclType, N.FloatValue));
    }

    public override void VisitTBoldOclStrLiteral(TBoldOclStrLiteral N)
    {
      N.SetOwnedElement(m_Support.CreateNewConstant(N.OclType, N.StrValue));
    }

    public override void VisitTBoldOclDateLiteral(TBoldOclDateLiteral N)
    {
      N.SetOwnedElement(m_Support.CreateNewConstant(N.OclType, N.DateValue));
    }

    public override void VisitTBoldOclTimeLiteral(TBoldOclTimeLiteral N)
    {
      N.SetOwnedElement(m_Support.CreateNewConstant(N.OclType, N.TimeValue));
    }

    /// <summary>
    /// An untyped enum literal's value is its name; operations that take one read the node as an
    /// IOclNamedEnumLiteral.
    /// </summary>
    public override void VisitTBoldOclNamedEnumLiteral(TBoldOclNamedEnumLiteral N)
    {
      N.SetOwnedElement(m_Support.CreateNewConstant(N.OclType, N.Name));
    }

    public override void VisitTBoldOclTypedEnumLiteral(TBoldOclTypedEnumLiteral N)
    {
      N.SetOwnedElement(m_Support.CreateNewConstant(N.OclType, N.EnumValue.Value));
    }

    /// <summary>
    /// A type literal has no element; the operations on types read its ClassifierValue.
    /// </summary>
    public override void VisitTBoldOclTypeNode(OclTypeNode N)
    {
      N.SetReferenceElement(null);
    }

    /// <summary>
    /// A new list of the literal's type holding each element's value, or the integers of a range
    /// (none when the range's start is above its stop). A Set keeps the first of equal elements.
    /// </summary>
    public override void VisitTBoldOclCollectionLiteral(TBoldOClCollectionLiteral N)
    {
      IElementCollection result = NewList(N.OclType.IsListType() ? N.OclType : m_Support.ListType, N.Position);
      if (N.IsRange)
      {
        Eval(N.RangeStart);
        Eval(N.RangeStop);
        int start = ReadInteger(N.RangeStart);
        int stop = ReadInteger(N.RangeStop);
        for (int i = start; i <= stop; i++)
          result.Add(m_Support.CreateNewConstant(m_Support.IntegerType, i));
      }
      else
      {
        for (int i = 0; i < N.Elements.Count(); i++)
        {
          OclNode elementNode = N.Elements[i];
          Eval(elementNode);
          IElement element = elementNode.Element;
          if (element == null)
            continue;
          if ((N.CollectionKind == TBOCollectionKind.OclSet) && ContainsEqual(result, element))
            continue;
          result.Add(element);
        }
      }
      N.SetOwnedElement(result);
    }

    #endregion

    #region Variables and members

    public override void VisitTBoldOclVariableReference(TBoldOclVariableReference N)
    {
      if (N.VariableBinding == null)
        throw EBoldOCLInternalError.CreateFmt("{0}:Variable \"{1}\" is not bound", N.Position, N.VariableName);
      N.SetReferenceElement(N.VariableBinding.Element);
    }

    /// <summary>
    /// The member's property on the source element; null on a null source. On a list source,
    /// a new list of the member's values over the elements (the values of a multi-valued member
    /// joined one after the other; null values left out).
    /// </summary>
    public override void VisitTBoldOclMember(TBoldOclMember N)
    {
      if (N.MemberOf == null || N.MemberMeta == null)
        throw EBoldOCLInternalError.CreateFmt("{0}:Member \"{1}\" was not resolved by the checker", N.Position, N.MemberName);
      Eval(N.MemberOf);
      IElement source = N.MemberOf.Element;
      if (source == null)
      {
        N.SetReferenceElement(null);
        return;
      }
      if (N.MemberOf.OclType.IsListType())
      {
        IElementCollection result = NewList(N.OclType, N.Position);
        foreach (IElement element in ElementsOf(source))
        {
          IProperty property = ReadProperty(N, element);
          if (property == null)
            continue;
          foreach (IElement item in ElementsOf(property))
          {
            if (item != null)
              result.Add(item);
          }
        }
        N.SetOwnedElement(result);
      }
      else
        N.SetReferenceElement(ReadProperty(N, source));
    }

    /// <summary>
    /// The property for the member on one element (an object or a tuple, or a single link that
    /// refers to one), subscribed to when the evaluation has subscribers; null when there is no
    /// object. A deleted object has no members to read: that is an error.
    /// </summary>
    private IProperty ReadProperty(TBoldOclMember N, IElement element)
    {
      IFeatured featured = FeaturedOf(element);
      if (featured == null)
        return null;
      IObject obj = featured as IObject;
      if ((obj != null) && obj.Deleted)
        throw new EBoldOCLError(string.Format(CultureInfo.InvariantCulture, "{0}:{1}: {2}.{3}", N.Position,
          BORepresentationConst.Units.BORepresentationConst.ObjectIsAlreadyDeleted, obj.UmlClass.Name, N.MemberName));
      IProperty property = featured.Properties[N.MemberMeta];
      if (property != null)
      {
        if (m_SubscriberBlock.ValueChangeSubscriber != null)
          property.SubscribeToValue(m_SubscriberBlock.ValueChangeSubscriber);
        if (N.Resubscribe && (m_SubscriberBlock.ResubscribeSubscriber != null))
          property.SubscribeToValue(m_SubscriberBlock.ResubscribeSubscriber);
      }
      return property;
    }

    /// <summary>
    /// The object or tuple an element is or refers to (a single link's property refers to its
    /// object); null for a null element, an object reference to none or an empty link.
    /// </summary>
    private static IFeatured FeaturedOf(IElement element)
    {
      if (element == null || (element is IObject && element.AsObject == null))
        return null;
      if (element is IFeatured)
        return (IFeatured)element;
      IElementCollection asCollection = element.GetAsCollection();
      if ((asCollection == null) || (asCollection.Count == 0))
        return null;
      return asCollection[0] as IFeatured;
    }

    /// <summary>
    /// A new list of the coercion's type holding the child's value (empty for a null value).
    /// </summary>
    public override void VisitOclListCoercion(OclListCoercion N)
    {
      Eval(N.Child);
      IElementCollection result = NewList(N.OclType, N.Position);
      if (N.Child.Element != null)
        result.Add(N.Child.Element);
      N.SetOwnedElement(result);
    }

    #endregion

    #region Operations

    public override void VisitTBoldOclOperation(OclOperation N)
    {
      if (N is TBoldOclLetOperation)
      {
        TBoldOclLetOperation let = (TBoldOclLetOperation)N;
        Eval(let.variableValue);
        let.variableBinding.SetReferenceElement(let.variableValue.Element);
        try
        {
          Eval(N.Args[0]);
          N.SetReferenceElement(N.Args[0].Element);
        }
        finally
        {
          let.variableBinding.SetReferenceElement(null);
        }
        return;
      }
      if (N.Symbol == null)
        throw EBoldOCLInternalError.CreateFmt("{0}:Operation {1} was not resolved by the checker", N.Position, N.OperationName);
      string lowerName = N.OperationName.ToLower(CultureInfo.InvariantCulture);
      if ((lowerName == "if") && (N.Args.Count() == 3))
      {
        Eval(N.Args[0]);
        OclNode branch = ReadBoolean(N.Args[0].Element) ? N.Args[1] : N.Args[2];
        Eval(branch);
        N.SetReferenceElement(branch.Element);
        return;
      }
      // and, or and implies on single Booleans: a first argument that decides the result leaves
      // the second unevaluated (false and x, true or x, false implies x).
      if (((lowerName == "and") || (lowerName == "or") || (lowerName == "implies"))
        && (N.Args.Count() == 2) && !N.Args[0].OclType.IsListType())
      {
        Eval(N.Args[0]);
        IElement first = N.Args[0].Element;
        if ((first != null) && (first.AsObject is bool))
        {
          bool value = (bool)first.AsObject;
          if ((lowerName == "and") && !value)
          {
            m_Support.MakeNewBoolean(N, false);
            return;
          }
          if ((lowerName == "or") && value)
          {
            m_Support.MakeNewBoolean(N, true);
            return;
          }
          if ((lowerName == "implies") && !value)
          {
            m_Support.MakeNewBoolean(N, true);
            return;
          }
        }
        Eval(N.Args[1]);
        CallSymbol(N);
        return;
      }
      for (int i = 0; i < N.Args.Count(); i++)
        Eval(N.Args[i]);
      CallSymbol(N);
    }

    /// <summary>
    /// Calls the symbol's Evaluate with the evaluated arguments; it sets its result on N.
    /// </summary>
    private void CallSymbol(OclOperation N)
    {
      IOclValue[] values = new IOclValue[N.Args.Count()];
      for (int i = 0; i < values.Length; i++)
        values[i] = N.Args[i];
      TBoldOclSymbolParameters parameters = new TBoldOclSymbolParameters();
      parameters.Pos = N.Position;
      parameters.Values = values;
      parameters.ParamCount = values.Length;
      parameters.Result = N;
      parameters.SubscriberBlock = m_SubscriberBlock;
      N.SetReferenceElement(null);
      N.Symbol.Evaluate(parameters);
    }

    /// <summary>
    /// Evaluates the source, then the body once per element with the loop variable bound to it
    /// (over a copy of the source, so the body may change the source). A null source counts as
    /// empty.
    /// </summary>
    public override void VisitTBoldOclIteration(TBoldOclIteration N)
    {
      Eval(N.Args[0]);
      List<IElement> elements = new List<IElement>();
      if (N.Args[0].Element != null)
        elements.AddRange(ElementsOf(N.Args[0].Element));
      if (N.Args.Count() != 2)
        throw EBoldOCLAbort.CreateFmt("{0}:The iterator {1} takes one expression, it was given {2}", N.Position, N.OperationName, N.Args.Count() - 1);
      OclNode body = N.Args[1];
      OclVariableBinding loopVar = N.LoopVar;
      try
      {
        switch (N.IteratorSpecifier)
        {
          case TBoldOCLIteratorSpecifier.OclSelect:
          case TBoldOCLIteratorSpecifier.OclReject:
            {
              bool keep = N.IteratorSpecifier == TBoldOCLIteratorSpecifier.OclSelect;
              IElementCollection result = NewList(N.OclType, N.Position);
              foreach (IElement element in elements)
              {
                loopVar.SetReferenceElement(element);
                Eval(body);
                if (ReadBoolean(body.Element) == keep)
                  result.Add(element);
              }
              N.SetOwnedElement(result);
              break;
            }
          case TBoldOCLIteratorSpecifier.OclCollect:
            {
              // Null values are left out; a list value is joined in element by element.
              IElementCollection result = NewList(N.OclType, N.Position);
              foreach (IElement element in elements)
              {
                loopVar.SetReferenceElement(element);
                Eval(body);
                IElement value = body.Element;
                if (value == null)
                  continue;
                // A list is joined in; a property (a member read) gives its value, none for
                // an empty link.
                if (body.OclType.IsListType() || (value is IProperty))
                {
                  foreach (IElement item in ElementsOf(value))
                  {
                    if (item != null)
                      result.Add(item);
                  }
                }
                else
                  result.Add(value);
              }
              N.SetOwnedElement(result);
              break;
            }
          case TBoldOCLIteratorSpecifier.OclForAll:
          case TBoldOCLIteratorSpecifier.OclExists:
            {
              // forAll stops at the first false, exists at the first true.
              bool sought = N.IteratorSpecifier == TBoldOCLIteratorSpecifier.OclExists;
              bool found = false;
              foreach (IElement element in elements)
              {
                loopVar.SetReferenceElement(element);
                Eval(body);
                if (ReadBoolean(body.Element) == sought)
                {
                  found = true;
                  break;
                }
              }
              m_Support.MakeNewBoolean(N, found == sought);
              break;
            }
          case TBoldOCLIteratorSpecifier.OclOrderBy:
          case TBoldOCLIteratorSpecifier.OclOrderDescending:
            {
              // A stable sort on the body's values; null values come first in ascending order.
              List<object> keys = new List<object>();
              foreach (IElement element in elements)
              {
                loopVar.SetReferenceElement(element);
                Eval(body);
                keys.Add(body.Element == null ? null : body.Element.AsObject);
              }
              int[] order = new int[elements.Count];
              for (int i = 0; i < order.Length; i++)
                order[i] = i;
              bool descending = N.IteratorSpecifier == TBoldOCLIteratorSpecifier.OclOrderDescending;
              Array.Sort(order, delegate(int a, int b)
              {
                int c = CompareKeys(keys[a], keys[b], N.Position);
                if (descending)
                  c = -c;
                return c != 0 ? c : a.CompareTo(b);
              });
              IElementCollection result = NewList(N.OclType, N.Position);
              foreach (int i in order)
                result.Add(elements[i]);
              N.SetOwnedElement(result);
              break;
            }
          case TBoldOCLIteratorSpecifier.OclUnique:
            {
              // With a Boolean result: whether the body's values are all different. Otherwise
              // the elements whose body value was not met before.
              List<object> seen = new List<object>();
              bool isBoolean = N.OclType.IsSameType(m_Support.BooleanType);
              IElementCollection result = isBoolean ? null : NewList(N.OclType, N.Position);
              bool allDifferent = true;
              foreach (IElement element in elements)
              {
                loopVar.SetReferenceElement(element);
                Eval(body);
                object key = body.Element == null ? null : body.Element.AsObject;
                bool met = seen.Exists(delegate(object k) { return object.Equals(k, key); });
                if (met)
                {
                  allDifferent = false;
                  if (isBoolean)
                    break;
                }
                else
                {
                  seen.Add(key);
                  if (!isBoolean)
                    result.Add(element);
                }
              }
              if (isBoolean)
                m_Support.MakeNewBoolean(N, allDifferent);
              else
                N.SetOwnedElement(result);
              break;
            }
          default:
            throw EBoldOCLAbort.CreateFmt("{0}:The iterator {1} can not be evaluated", N.Position, N.OperationName);
        }
      }
      finally
      {
        loopVar.SetReferenceElement(null);
      }
    }

    #endregion

    #region Helpers

    private IElementCollection NewList(IOclType type, int position)
    {
      IElementCollection result = m_Support.CreateNewVariable(type) as IElementCollection;
      if (result == null)
        throw EBoldOCLInternalError.CreateFmt("{0}:No list can be made of type {1}", position, type.Name());
      return result;
    }

    /// <summary>
    /// The elements of a list value, or the value itself when it is a single value.
    /// </summary>
    private static IEnumerable<IElement> ElementsOf(IElement value)
    {
      IElementCollection collection = value as IElementCollection;
      if (collection == null)
        collection = value.GetAsCollection();
      if (collection == null)
      {
        yield return value;
        yield break;
      }
      List<IElement> items = new List<IElement>(collection.Count);
      for (int i = 0; i < collection.Count; i++)
        items.Add(collection[i]);
      foreach (IElement item in items)
        yield return item;
    }

    private static bool ContainsEqual(IElementCollection collection, IElement element)
    {
      for (int i = 0; i < collection.Count; i++)
        if (element.IsEqual(collection[i]))
          return true;
      return false;
    }

    /// <summary>
    /// True only for a Boolean true; false for null.
    /// </summary>
    private static bool ReadBoolean(IElement element)
    {
      return (element != null) && (element.AsObject is bool) && (bool)element.AsObject;
    }

    private int ReadInteger(OclNode node)
    {
      if (node.Element == null || node.Element.AsObject == null)
        throw new EBoldOCLError(string.Format(CultureInfo.InvariantCulture, "{0}:A range bound is null", node.Position));
      return Convert.ToInt32(node.Element.AsObject, CultureInfo.InvariantCulture);
    }

    private static int CompareKeys(object a, object b, int position)
    {
      if (a == null)
        return b == null ? 0 : -1;
      if (b == null)
        return 1;
      IComparable comparable = a as IComparable;
      if (comparable == null)
        throw new EBoldOCLError(string.Format(CultureInfo.InvariantCulture, "{0}:Values of type {1} can not be ordered", position, a.GetType().Name));
      return comparable.CompareTo(b);
    }

    #endregion
  }
}
