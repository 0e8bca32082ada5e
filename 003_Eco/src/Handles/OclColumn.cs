#region Imports
using System;
using System.ComponentModel;
using Eco.Globalization;
using Eco.Services;
using Eco.UmlRt;

#endregion

namespace Eco.Handles
{
  /// <summary>
  /// Column class for OclCollectionHandle
  /// </summary>
  [Serializable]
  public class OclColumn: AbstractColumn, IHasEditableExpression
  {
    IStaticContext IHasEditableExpression.StaticContext
    {
      get
      {
        // An editor needs the owning collection's context to parse the expression, so a detached
        // column throws here rather than returning null.
        if (this.Owner != null)
          return this.Owner.StaticContext;
        else
          throw new InvalidOperationException(HandlesStringRes.sOwnerNotSet);
      }
    }
    
    ExpressionKind IHasEditableExpression.ExpressionKind
    {
      get { return ExpressionKind.Ocl; }
    }
    
    IClassifier IHasEditableExpression.ExpectedType
    {
      // Null means the expression result is not constrained to any type.
      get { return null; }
    }
    
    #region Public and protected properties
    /// <summary>
    /// Expression for deriving a value of the column for each object. Sholud not be empty and a valid ocl expression. 
    /// </summary>
    [LocalizableDescription(typeof(HandlesStringRes), "sPropertyDerivationExpression")]
    [Editor("Eco.Handles.Design.OclEditorWakeup, Eco.Handles.Design, Version=6.0.0.0, Culture=neutral, PublicKeyToken=46a833be9e90de8c", typeof(System.Drawing.Design.UITypeEditor))]
     [DefaultValue("")]
    [Browsable(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [LocalizableCategory(typeof(HandlesStringRes), "sCategoryDerivation")]
    public override string Expression
    {
      get { return m_Expression; }
      set
      {
        if (this.Expression != value)
        {
          m_Expression = value;
          this.Changed();
        }
      }
    }
    /// <summary>
    /// The string in the Eco grid that displays a null element
    /// </summary>
    [LocalizableDescription(typeof(HandlesStringRes), "sPropertyNullElementRepresentation")]
    [Browsable(true)]
    [DefaultValue("<Null>")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [LocalizableCategory(typeof(HandlesStringRes), "sCategoryDerivation")]
    public override string NullElementRepresentation
    {
      get
      {
        return m_NullElementRepresentation;
      }
      set
      {
        if (this.NullElementRepresentation != value)
        {
          m_NullElementRepresentation = value;
          this.Changed();
        }
      }
    }
    
    /// <summary>
    /// Is always false for this type of column.
    /// </summary>
    public override bool EventDerivedValue 
    {
      get { return false; }
      // The setter ignores assignments; Column overrides this to make the value settable.
      set { }
    }

    // Fields    
    private string m_Expression = String.Empty;
    private string m_NullElementRepresentation = "<Null>";
    #endregion
    #region Construction/destruction

    /// <summary>
    /// Default constructor.
    /// </summary>
    public OclColumn()
    {
    }
    #endregion
  }
}
