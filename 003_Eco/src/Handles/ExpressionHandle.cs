using System;
using System.ComponentModel;
using System.Drawing;
using Eco.Globalization;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.Subscription;
using Eco.UmlRt;

namespace Eco.Handles
{
  /// <summary>
  /// A handle whose element is the value of an OCL expression, evaluated on the element of its
  /// root handle with the handle's variables. It follows changes of what the value was read
  /// from. An empty expression gives the root's element.
  /// </summary>
  [ToolboxBitmap(typeof(ExpressionHandle))]
  [ToolboxItem(true)]
  public sealed class ExpressionHandle : RootedHandle
  {
    private string m_Expression = String.Empty;

    /// <summary>
    /// The OCL expression, with self the root's element.
    /// </summary>
    [LocalizableCategory(typeof(HandlesStringRes), "sCategoryOCL")]
    [LocalizableDescription(typeof(HandlesStringRes), "sPropertyExpression")]
    [DefaultValue("")]
    public string Expression
    {
      get { return m_Expression; }
      set
      {
        if (value == null)
          value = String.Empty;
        if (value != m_Expression)
        {
          m_Expression = value;
          MarkSubscriptionOutOfDate();
          StaticContextChanged();
        }
      }
    }

    /// <summary>
    /// The type of the expression on the root's static type; null while it cannot be known or
    /// does not type-check.
    /// </summary>
    protected override IClassifier GetStaticUmlType()
    {
      IStaticContext root = EffectiveRootStaticContext;
      if (m_Expression.Trim().Length == 0)
        return root.StaticUmlType;
      if (root.OclTypeService == null)
        return null;
      return root.OclTypeService.ExpressionType(m_Expression, root.StaticUmlType, false, root.VariableList);
    }

    protected override void DeriveAndSubscribe(ISubscriber valueChangeSubscriber, ISubscriber resubscribeSubscriber)
    {
      IOclService oclService = EffectiveEnabled ? GetEcoService<IOclService>() : null;
      if (oclService == null)
        InternalElement = null;
      else
        InternalElement = oclService.EvaluateAndSubscribe(EffectiveRootValue(), EffectiveRootStaticContext.StaticUmlType,
          EffectiveVariables(), m_Expression, valueChangeSubscriber, resubscribeSubscriber);
    }
  }
}
