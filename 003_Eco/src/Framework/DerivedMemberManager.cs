namespace Eco.Framework
{
  #region Using directives

  using System;
  using System.Collections.Generic;
  using Eco.Interfaces;
  using Eco.UmlRt;
  using Eco.ObjectRepresentation;
  using Eco.Services;

  #endregion

  #region DerivedMemberManager

  /// <summary>
  /// A policy that manages derived member instances.
  /// </summary>
  public sealed class DerivedMemberManager : IDerivedMemberManager
  {
    private readonly IAutoSubscriptionService m_AutoSubscriptionService;
    /// <summary>
    /// One dictionary per structural feature, indexed by IndexInAllStructuralFeatures and keyed by
    /// owner; slots stay null until a member of that feature is first requested.
    /// </summary>
    private readonly List<Dictionary<IFeatured, DerivedMember>> m_MemberLists = new List<Dictionary<IFeatured, DerivedMember>>();

    /// <summary>
    /// Initializes a new instance of the <see cref="DerivedMemberManager"/> class.
    /// </summary>
    /// <param name="autoSubscriptionService">The auto subscription service.</param>
    public DerivedMemberManager(IAutoSubscriptionService autoSubscriptionService)
    {
      if (autoSubscriptionService == null)
        throw new ArgumentNullException("m_AutoSubscriptionService");
      m_AutoSubscriptionService = autoSubscriptionService;
    }

    /// <summary>
    /// Returns the IAutoSubscriptionService.
    /// </summary>
    public IAutoSubscriptionService AutoSubscriptionService
    {
      get { return m_AutoSubscriptionService; }
    }

    /// <summary>
    /// Returns the derived value of <paramref name="prop"/>.
    /// </summary>
    /// <param name="prop">The property.</param>
    /// <returns>The derived value.</returns>
    public object GetMemberValue(IProperty prop)
    {
      if (prop == null)
        throw new ArgumentNullException("prop");
      // The owner is cast with "as", so an owner that is not an IObjectInstance reaches
      // GetEnsuredDerivedMember as null.
      return GetEnsuredDerivedMember(prop.Owner as IObjectInstance, prop.StructuralFeature).Value;
    }

    /// <summary>
    /// Checks if a (really instantized) derived member already exists for the property <paramref name="prop"/>?
    /// Note: Members are only created when they are really used (i.e. lazy).
    /// </summary>
    /// <param name="prop">The property.</param>
    /// <returns><c>True</c> if a member already exists, otherwise <c>false</c>.</returns>
    public bool GetIsDerived(IProperty prop)
    {
      if (prop == null)
        throw new ArgumentNullException("prop");
      
      int metaindex = prop.StructuralFeature.IndexInAllStructuralFeatures;
      // An index past the list end or a null slot means no member of this feature was ever
      // created, so nothing is allocated here.
      if (metaindex >= m_MemberLists.Count)
        return false;

      Dictionary<IFeatured, DerivedMember> memberDict = m_MemberLists[metaindex];
      if (memberDict == null)
        return false;

      DerivedMember mem;
      return memberDict.TryGetValue(prop.Owner, out mem);
    }

    #region Event Forwarding
    /// <summary>
    /// Fired when the value of a derived member has changed.
    /// </summary>
    public event ValueChangedDelegate ValueChanged;

    internal void SendEvent(IProperty prop, EventArgs args)
    {
      if (ValueChanged != null)
        ValueChanged(prop, args);
    }
    #endregion

    #region Helper methods

    private DerivedMember GetEnsuredDerivedMember(IObjectInstance obj, IStructuralFeature member)
    {
      int metaIndex = member.IndexInAllStructuralFeatures;
      // Pads with null slots so metaIndex is addressable; for example index 5 with a list of 2
      // adds four nulls.
      while (metaIndex >= m_MemberLists.Count)
        m_MemberLists.Add(null);

      Dictionary<IFeatured, DerivedMember> memberDict = m_MemberLists[metaIndex];
      if (memberDict == null)
      {
        memberDict = new Dictionary<IFeatured, DerivedMember>();
        m_MemberLists[metaIndex] = memberDict;
      }

      DerivedMember mem;
      if (!memberDict.TryGetValue(obj, out mem))
      {
        // OCL derivation takes precedence over a derive-and-subscribe method; the default member
        // is used only when neither is present.
        string ocl = obj.UmlClass.GetDerivationOcl(member);
        if (ocl != null && ocl.Length > 0)
          mem = new OclDerivedMember(this, obj, member);
        else if (member.DeriveAndSubscribeMethod != null)
        {
          if (member.IsAutoDerived)
            mem = new CodeAutoDerivedMember(this, obj, member);
          else
            mem = new CodeDerivedMember(this, obj, member);
        }
        else
          mem = new DefaultDerivedMember(this, obj, member);
        // The member is cached per owner and feature, so later calls reuse it instead of creating
        // another.
        memberDict[obj] = mem;
      }
      return mem;
    }
    #endregion
  }
  #endregion
}
