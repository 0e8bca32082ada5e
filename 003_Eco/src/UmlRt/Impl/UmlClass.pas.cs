namespace Eco.UmlRt.Impl
{
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Eco.Support;
using Eco.ObjectRepresentation;
using Eco.Interfaces;
using Eco.UmlRt;
using Eco.DataRepresentation;

	/// <summary>
	/// Umlclass for jitted mode
	///  </summary>
  public class UmlClass : UmlRtElementWithSystem, IEcoClass
  {
    /// <summary>
    /// Set only through AssociationInfo; a non-null value makes this class an association (link)
    /// class.
    /// </summary>
    private UmlAssociation m_Association;
    private String m_DefaultStringRepresentation;
    /// <summary>
    /// Indexed by IndexInAllStructuralFeatures; the array is only as long as the highest derived
    /// index plus one, so later indexes have no slot.
    /// </summary>
    String[] m_DerivationExpressions;

    readonly MethodCollection m_AllMethods = new MethodCollection();
    readonly StructuralFeatureCollection m_AllStructuralFeatures = new StructuralFeatureCollection();
    /// <summary>
    /// Equals the super class's AllStructuralFeatures.Count, so inherited features keep the same
    /// indexes in every subclass.
    /// </summary>
    int m_FirstOwnStructuralFeatureIndex;
    bool m_GenerateDefaultRegion;
    readonly FeatureCollection m_Features = new FeatureCollection();
    int m_InternalIndex;
    bool m_IsAbstract;
    bool m_IsEcoified;
    bool m_IsImplicit;
    readonly ICollectionType m_ListTypeInfo;
    /// <summary>
    /// Maps a feature's LoopbackIndex to its position in m_AllStructuralFeatures; -1 marks an
    /// unused loopback slot.
    /// </summary>
    private Int32[] m_MemberIndexByLoopbackIndex;
    Type m_ObjectType;
    OptimisticLockingMode m_OptimisticLockingMode;
    Boolean m_HasTriggers;
    bool m_Persistent;
    IStateMachine m_StateMachine;
    UmlClass m_SuperClassImpl;
    readonly ClassCollection m_SubClasses = new ClassCollection();
    Boolean m_Versioned;

		/// <summary>
		/// Constructor.
		/// </summary>
    public UmlClass(String name, IEcoTypeSystem typeSystem)
      : base(name, typeSystem)
    {
      m_ListTypeInfo = new CollectionTypeImpl(this, typeSystem);
    }

		/// <summary>
		/// The corresponding .NET type
		/// </summary>
    public System.Type ObjectType
    {
      get
      {
        return m_ObjectType;
      }
      set
      { 
        this.m_ObjectType = value; 
      }
    }

		/// <summary>
		/// Whether the class has triggered actions.
		/// </summary>
		internal bool HasTriggers
		{
			get
			{
				return this.m_HasTriggers;
			}
			private set {m_HasTriggers = value; }
		}

		/// <summary>
		/// Whether this class "is a" super class of itself
		/// </summary>
    public virtual bool IsA(IClassifier classifier)
    {
			// Walks the single-inheritance chain upward; a class with no super class conforms only
			// to itself.
			if (classifier.IsSame(this))
				return true;
			if (SuperClass != null)
				return SuperClass.IsA(classifier);
      return false;
    }

    /// <summary>
    /// The least common super class
    /// </summary>
    public IClassifier LeastCommonType(IClassifier classifier)
    {
      // Precondition: some common ancestor must exist, otherwise the recursion reaches a class
      // whose SuperClass is null and throws NullReferenceException.
      if (classifier == null)
        return null;
      else if (classifier.IsA(this))
        return this;
      else if (this.IsA(classifier))
        return classifier;
      else
        return SuperClass.LeastCommonType(classifier);
    }

    /// <summary>
    /// Whether this class conforms to the given classifier
    /// </summary>
    public bool ConformsTo(IClassifier compareElement)
    {
      return IsA(compareElement);
    }

    /// <summary>
    /// Returns the value unchanged if this class conforms to the given type
    /// </summary>
    public object ConvertAsObject(object value, IClassifier toType)
    {
      if (toType == null)
        throw new ArgumentNullException("toType");
      // No conversion is done; the value is returned as is once conformance is checked.
      if (!IsA(toType))
        throw new ArgumentNonConformException(Name, toType.Name);
      return value;
    }

		/// <summary>
		/// The direct super class
		/// </summary>
    public IClass SuperClass
    {
      get
      {
        return m_SuperClassImpl;
      }

    }

		/// <summary>
		/// The direct super classes - contains zero or one class
		/// </summary>
    public IClassifierCollection SuperTypes
    {
      get
      {
        if (SuperClass == null)
          return ClassCollection.Empty;
        else
        {
          // A new collection is built on every call, so adding to it never changes the
          // inheritance.
          return new ClassCollection() { SuperClass };
        }

      }
    }

    /// <summary>
    /// The direct sub classes
    /// </summary>
    public IClassifierCollection SubTypes
    {
      get
      {
        return this.m_SubClasses;
      }
    }

		/// <summary>
		/// The direct sub classes
		/// </summary>
    public ClassCollection SubClassesImpl
    {
      get
      {
        return this.m_SubClasses;
      }

    }

		/// <summary>
		/// A subclass may redefine features that are inherited from its super class.
		/// Such a redeclared feature is called a private copy.
		/// A class's public features consists of private copies for inherited features
		/// and ali new features declared in the class.
		/// </summary>
    public IFeatureCollection Features
    {
      get
      {
        return this.m_Features;
      }
				}

					/// <summary>
					/// Whether this classifier can have instances or not
					/// </summary>
    public ClassifierType ClassifierType
    {
      get
      {
        return ClassifierType.VanillaType;
      }
      
    }

		/// <summary>
		/// Provide more specialized interface for this
		/// </summary>
    public IEcoClassifier EcoClassifier
    {
      get
      {
        return this;
      }
				}

					/// <summary>
					/// Provide more specialized interface for this
					/// </summary>
    public IEcoClass EcoClass
    {
      get
      {
        return this;
      }
				}

					/// <summary>
					/// The corresponding collection type info
					/// </summary>
    public ICollectionType CollectionType
    {
      get
      {
        return this.m_ListTypeInfo;
      }
      
    }

		/// <summary>
		/// Whether this class is the class of an association class
		/// </summary>
    public bool IsAssociationClass
    {
      get
      {
        return this.m_Association != null;
      }

    }

		/// <summary>
		/// The corresponding association if hasLink
		/// </summary>
    public IAssociation Association
    {
      get
      {
        return m_Association;
      }
      
    }

		/// <summary>
		/// The corresponding association if hasLink
		/// </summary>
    public UmlAssociation AssociationInfo
    {
      get
      {
        return m_Association;
      }
      set
      {
        this.m_Association = value;      
      }
      }

					/// <summary>
					/// State machine
					/// </summary>
    public IStateMachine StateMachine
    {
      get
      {
        return this.m_StateMachine;
      }
      set
      {
        this.m_StateMachine = value;
      }
    }

    /// <summary>
    /// Abstract class: cannot have direct instances
    /// </summary>
    public bool IsAbstract
		{
      get
      {
        return m_IsAbstract;
      }
      set
      {
        this.m_IsAbstract = value;
      }
      }

					/// <summary>
					/// How an object is represented as a string
					/// </summary>
    public String DefaultStringRepresentation
    {
      get
      {
        // Values read after Ecoify are guarded, so any read before Ecoify throws
        // InvalidOperationException.
        EnsureEcoified();
        return m_DefaultStringRepresentation;
      }
      }

					/// <summary>
					/// Whether objects of this class are versioned or not
					/// </summary>
    public bool Versioned
    {
      get
      {
        EnsureEcoified();
        return m_Versioned;
      }

    }

		/// <summary>
		/// All structural features of this class including inherited
		/// This will not always include ordinary methods
		/// </summary>
    public IStructuralFeatureCollection AllStructuralFeatures
    {
      get
      {
        EnsureEcoified();
        return m_AllStructuralFeatures;
      }

    }

    /// <summary>
    /// All methods of this class including inherited
    /// </summary>
    public IMethodCollection AllMethods
    {
      get
      {
        EnsureEcoified();
        return m_AllMethods;
      }
      
    }

		/// <summary>
		/// Index of the first feature declared in this class
		/// </summary>
    public int FirstOwnStructuralFeatureIndex
    {
      get
      {
        EnsureEcoified();
        return m_FirstOwnStructuralFeatureIndex;
      }
      
    }

		/// <summary>
		/// Whether objects of this class are persistent or not
		/// </summary>
    public bool Persistent
    {
      get
      {
        EnsureEcoified();
        return m_Persistent;
      }
				}

					/// <summary>
					/// Whether this class is the class of an association class
					/// </summary>
    public bool IsLinkClass
    {
      get
      {
        return IsAssociationClass;
      }
      
    }

		/// <summary>
		/// Whether this class is created by EcoServices implicitly as a consequence of other types
		/// </summary>
    public bool IsImplicit
    {
      get
      {
        return this.m_IsImplicit;
      }
      set
      {
        m_IsImplicit = value;
      }
    }

		/// <summary>
		/// Jitted model specific: some internal index pointing out this class
		/// </summary>
    public int InternalIndex
    {
      get
      {
        EnsureEcoified();
        return m_InternalIndex;
      }
      
    }

		/// <summary>
		/// Whether the default region should be generated for this class.
		/// </summary>
    public bool GenerateDefaultRegion
    {
      get
      {
        EnsureEcoified();
        return m_GenerateDefaultRegion;
      }
      
    }

    /// <summary>
    /// Get defined behaviour for update conflicts in the class
    /// </summary>
    public OptimisticLockingMode OptimisticLockingMode
    {
      get
      {
        EnsureEcoified();
        return m_OptimisticLockingMode;
      }
				}

    /// <summary>
    /// Retrieves the OCL derivation expression for a given feature.
    /// Only for compatability with previous jitted-mode code.
    /// @note Will return an empty string if no dervation expression for the feature exists. No error or exception is thrown.
    /// @param feature The IStructuralFeature to retrieve the derivation expression for.
    /// </summary>
    public String GetDerivationOcl(IStructuralFeature feature)
    {
      EnsureEcoified();
      int index = feature.IndexInAllStructuralFeatures;
      // A feature whose index lies past the array, or any feature when no array exists yet, yields
      // "" rather than an exception.
      if (m_DerivationExpressions != null && index < m_DerivationExpressions.Length)
        return m_DerivationExpressions[index];
      else
        return "";
    }

    /// <summary>
    /// <returns> The index of the feature loopback</returns>
    /// </summary>
    public int GetStructuralFeatureIndexByLoopbackIndex(int loopbackIndex)
    {
      EnsureEcoified();
      // Unused loopback slots return -1; an index at or beyond AllStructuralFeatures.Count throws
      // IndexOutOfRangeException.
      return m_MemberIndexByLoopbackIndex[loopbackIndex];
    }

    private void AddToAllStructralFeatures(IStructuralFeature feature)
    {
      // Names must be unique across inherited and own features; a duplicate is reported and not
      // added, so indexes shift for the features that follow.
      if (m_AllStructuralFeatures.GetItemByName(feature.Name) == null)
        m_AllStructuralFeatures.Add(feature);
      else
        InitializationError(false, InterfacesStringRes.sMultipleClassFeaturesSameName(Name, feature.Name));
    }

    private void EcoifiedError()
    {
      throw new System.InvalidOperationException(InterfacesStringRes.sModelNotEcoified);
    }

    /// <summary>
    /// Throws if the class has not been ecoified yet
    /// </summary>
    protected void EnsureEcoified()
    {
      if (!m_IsEcoified)
        EcoifiedError();
    }
    /// <summary>
    /// Overloaded.
    /// </summary>
    protected override String GetUmlClassName()
    {
      return "Class";
    }

		/// <summary>
		/// Make this class ready for persistency.
		/// </summary>
		public void Ecoify(int internalIndex)
		{
			// Precondition: the super class must already be ecoified, because its properties are
			// read here and they throw otherwise.
			m_InternalIndex = internalIndex;
			m_DefaultStringRepresentation = EcoTaggedValues.DefaultStringRepresentation.GetValue(this.TaggedValues, "");
			// An empty tagged value means "inherit", so the string representation is passed down
			// the chain until some class sets it.
			if (m_DefaultStringRepresentation == "" && SuperClass != null)
			  this.m_DefaultStringRepresentation = this.SuperClass.DefaultStringRepresentation;
			this.m_Versioned = EcoTaggedValues.Versioned.GetValue(this.TaggedValues, this.SuperClass != null && this.SuperClass.Versioned);
			this.m_GenerateDefaultRegion = EcoTaggedValues.GenerateDefaultRegion.GetValue(this.TaggedValues, false);
			// The locking mode is resolved in order type system, then super class (unless
			// implicit) or package, then the class's own tag, so the last one set wins.
			OptimisticLockingMode optLock = EcoTaggedValues.OptimisticLocking.GetValue(TypeSystem.TaggedValues, OptimisticLockingMode.Block);
			if (this.SuperClass != null && !this.SuperClass.IsImplicit)
			  optLock = this.SuperClass.OptimisticLockingMode;
			else if (this.Package != null)
			  optLock = EcoTaggedValues.OptimisticLocking.GetValue(this.Package.TaggedValues, optLock);
			this.m_Persistent = UmlRtSupport.IsEffectivePersistent(this);
			this.m_OptimisticLockingMode = EcoTaggedValues.OptimisticLocking.GetValue(this.TaggedValues, optLock);
			if (this.SuperClass != null)
			{
			  // Inherited features are added first so their indexes match the super class; own
			  // features start at this index.
			  m_FirstOwnStructuralFeatureIndex = SuperClass.AllStructuralFeatures.Count;
			  foreach (IStructuralFeature feature in SuperClass.AllStructuralFeatures)
				AddToAllStructralFeatures(feature);
			  foreach (IMethod method in SuperClass.AllMethods)
			  {
				// A method redefined in this class takes the place of the inherited one at the
				// same position in AllMethods.
				IMethod redefinition = Features.GetItemByName(method.Name) as IMethod;
				m_AllMethods.Add(redefinition != null ? redefinition : method);
				if (method.IsTrigger)
				  HasTriggers = true;
			  }
			}
			else
			  m_FirstOwnStructuralFeatureIndex = 0;
			foreach (IFeature feature in Features)
			{
				switch (feature.FeatureType) 
				{
					case FeatureType.Attribute: 
						AddToAllStructralFeatures((IStructuralFeature)feature);
						break;
					case FeatureType.Role: 
            IAssociationEnd role = (AssociationEndNormal)feature;
            // Roles of a derived association that cannot be navigated are left out here;
            // EcoifyAllMembers ecoifies them with index -1.
            if (role.IsNavigable || !role.Association.IsDerived)
            {
						  AddToAllStructralFeatures(role);
						  // Create the implicit link role
						  if (role.Association.AssociationClass != null && !role.Association.IsDerived)
						  {
							  String roleName = role.OppositeEnd.TaggedValues.ValueForTag(EcoTaggedValues.LinkRoleName.Tag);
							  if (roleName == "<Default>")
							  {
								  // When one end owner inherits from the other, the role name is
								  // put in front so two link roles from a self or inherited
								  // association do not clash.
								  if (role.Owner.IsA(role.OppositeEnd.Owner) || ((AssociationEndNormal)role.OppositeEnd).Owner.IsA(role.Owner))
									  roleName = role.Name + role.Association.AssociationClass.Name;
								  else
									  roleName = role.Association.AssociationClass.Name;
							  }
              AddToAllStructralFeatures(new AssociationEndToLinkObject(roleName, role, this));
						  }
            }
            break;
					case FeatureType.Method: 
						// Overloads share one name, so only the first is listed; the rest are
						// reached through AddOverload.
						if (!m_AllMethods.Contains((IMethod)feature)) // For overloaded methods only add the first method
						{
							m_AllMethods.Add((IMethod)feature);
							if (((IMethod)feature).IsTrigger)
								HasTriggers = true;
						}
						break;
				}
			}
			if (Association != null)
			{
			  String Name;
			  // Each inner link is named after the end it points to unless a tag overrides it; end
			  // 1 is added before end 0.
			  Name = Association[1].TaggedValues.ValueForTag(EcoTaggedValues.InnerLinkName.Tag);
			  if (Name == "<Default>")
				Name = Association[1].Name;
			  AddToAllStructralFeatures(new AssociationEndInnerLink(this, Association,
				Association[1], Name));
			  Name = Association[0].TaggedValues.ValueForTag(EcoTaggedValues.InnerLinkName.Tag);
			  if (Name == "<Default>")
				Name = Association[0].Name;
			  AddToAllStructralFeatures(new AssociationEndInnerLink(this, Association,
				Association[0], Name));
			}
			// Set last, so any earlier throw leaves the class marked as not ecoified.
			this.m_IsEcoified = true;
		}

		/// <summary>
		/// The presentation of the class, falling back to its modeled name
		/// </summary>
		public string Presentation
		{
			get
			{
				string res = EcoTaggedValues.Presentation.GetValue(TaggedValues, "");
				if (string.IsNullOrEmpty(res))
					res = ModeledName;
				return res;
			}
		}

		/// <summary>
		/// Ensure that related classes are Ecoified
		/// </summary>
		public void EcoifyAllMembers()
		{
			Int32 index;

			// Only own features are ecoified here; the index passed becomes each feature's
			// position in AllStructuralFeatures.
			for (index=FirstOwnStructuralFeatureIndex; 
						index < AllStructuralFeatures.Count; index++)
	
			  ((StructuralFeature)AllStructuralFeatures[index]).Ecoify(index);
			  // Runs once after the loop, not inside it, because the loop body is the single
			  // statement above.
			  foreach (IFeature feature in Features)
			  {
				if (feature is IAssociationEnd && ((IAssociationEnd)feature).Association.IsDerived && !((IAssociationEnd)feature).IsNavigable)
				  ((AssociationEndBase)feature).Ecoify(-1);
			  }

		}

		/// <summary>
		/// Needs to wait until the whole model is Ecoid as it needs to traverse to the other end.
		/// </summary>
		public void FixupVersioned()
		{
			//If this class is the link class and both roles are versioned the link needs to be versioned
			if (this.IsImplicit && this.Association != null && 
				((IClass)this.Association[0].Owner).Versioned && ((IClass)this.Association[1].Owner).Versioned)
			  this.m_Versioned = true;
		
		}

		/// <summary>
		/// At ecoify time...
		/// </summary>
		public void InitializeDerivationExpressions()
		{
			IList<string> overrides = CommaTextSupport.CommaTextToStringCollection(
				EcoTaggedValues.DerivationExpressions.GetValue(this.TaggedValues,""));
			Dictionary<String,String> overriddenLookup = new Dictionary<string,string>();
			foreach (String expr in overrides)
			{
				// Splits on the first '=' only, so for "a=b=c" the key is "a" and the expression
				// is "b=c"; an entry with no '=' is an error.
				string[] kv = EcoStringExtender.Split(expr.Trim(), new[]{'='},2);
				if (kv.Length == 2)
					overriddenLookup[kv[0].Trim()] = kv[1].Trim();
				else InitializationError(true,
					InterfacesStringRes.sNotValidOclDerivationOverride(expr));
			}

			// Precondition: the super class must have run this method first, or its array is null.
			// Example: super array length 5 gives superCount 4, and scanning starts at index 5.
			Int32 superCount = SuperClass==null?-1:m_SuperClassImpl.m_DerivationExpressions.Length - 1;
			int highestDerived = superCount;
			int I;
			for (I = superCount + 1; I < AllStructuralFeatures.Count; I++)
				if (AllStructuralFeatures[I].IsDerived)
					highestDerived = I;
			// Example: if the only derived own feature is at index 7, the array has length 8 and
			// slots without a derivation hold null.
			m_DerivationExpressions = new String[highestDerived + 1];
	
			// Inherited expressions are copied over first; the class's own tags and then overrides
			// replace entries after that.
			if (m_SuperClassImpl != null)
			  this.m_SuperClassImpl.m_DerivationExpressions.CopyTo(this.m_DerivationExpressions, 0);
	
			for (I = superCount + 1; I <= highestDerived; I++)
			  if (AllStructuralFeatures[I].IsDerived)
				this.m_DerivationExpressions[I] = EcoTaggedValues.DerivationOCL.GetValue(AllStructuralFeatures[I].TaggedValues,"");
			foreach (string member in overriddenLookup.Keys)
			{
				IStructuralFeature f = m_AllStructuralFeatures.GetItemByName(member);
				// Overrides that name no feature, or a feature that is not derived, are ignored
				// silently.
				if(f != null && f.IsDerived)
					m_DerivationExpressions[f.IndexInAllStructuralFeatures] = overriddenLookup[member];
			}
		}

		/// <summary>
		/// Ensure an index lookup from feature loopback to index in featurelist
		/// </summary>
		public void InitializeLoopBackIndexLookup()
		{
			Int32 featureCount = AllStructuralFeatures.Count;
			this.m_MemberIndexByLoopbackIndex = new Int32[featureCount];
	
			Int32 I = 0;
			for (; I < featureCount ; ++I)
			  this.m_MemberIndexByLoopbackIndex[I] = (-1);
			for (I = 0; I < featureCount ; I++)
			{
			  IStructuralFeature feature = m_AllStructuralFeatures[I];
			  Int32 loopbackIndex = feature.LoopbackIndex;
			  if (loopbackIndex < 0)
				continue;
			  // Loopback indexes must be unique and less than the feature count; either violation
			  // throws.
			  if (loopbackIndex >= featureCount)
				throw new System.InvalidOperationException(InterfacesStringRes.sInvalidLoopbackIndex(Name,feature.Name,loopbackIndex,this.m_MemberIndexByLoopbackIndex.Length));
			  if (this.m_MemberIndexByLoopbackIndex[loopbackIndex] != -1)
				throw new System.InvalidOperationException(InterfacesStringRes.sConflictingLoopbackIndexes(feature.Name,this.m_AllStructuralFeatures[m_MemberIndexByLoopbackIndex[loopbackIndex]].Name,Name,loopbackIndex));
			  m_MemberIndexByLoopbackIndex[loopbackIndex] = I;
			}
		}

		private void AddMultiplicityConstraint(IAssociationEnd Role, String exprFragment, String moreless, Int32 limit)
		{
			Constraint con = new Constraint(
			  InterfacesStringRes.sAutoMultiplicityConstraintModelName(Role.Name)+" ["+exprFragment+"]",
					  String.Format(CultureInfo.InvariantCulture, "self.{0}->size {1} {2}",Role.Name, exprFragment, limit),
					  InterfacesStringRes.sAutoMultiplicityConstraintDesc(Role.Presentation, 
					 moreless, limit, Role.Type_.Name),
			  true);
			this.AddConstraint(con,this);
		}
    private void AddMandatoryConstraint(IAssociationEnd Role)
    {
      Constraint con = new Constraint(
        InterfacesStringRes.sAutoMultiplicityConstraintModelName(Role.Name),
              String.Format(CultureInfo.InvariantCulture, "self.{0}->notEmpty", Role.Name),
              InterfacesStringRes.sAutoMandatoryConstraintDesc(Role.Presentation),
        true);
      this.AddConstraint(con, this);
    }

		/// <summary>
		/// Constraints of constrained multiplicity
		/// </summary>
		public void AddMultiplicityConstraints()
		{
			Int32 lower;
			Int32 upper;
			IAssociationEnd Role;
			Int32 I;
			for (I = FirstOwnStructuralFeatureIndex; I < AllStructuralFeatures.Count; I++ )
			{
			  if (this.AllStructuralFeatures[I] as IAssociationEnd != null)
			  {
				Role = (IAssociationEnd)AllStructuralFeatures[I];
				// we only care about roles which we can have links through - i.e the roles we can navigate to.
				if(Role.IsNavigable)
				{
					lower = Role.Multiplicity.Lower;
					upper = Role.Multiplicity.Upper;
					// Int32.MaxValue stands for an unbounded upper limit, and an upper limit of 1
					// needs no size check.
					if (upper > 1 && upper < Int32.MaxValue)
					  AddMultiplicityConstraint(Role, "<=", InterfacesStringRes.sAtMost, upper);
					// Exactly 1..1 becomes a notEmpty constraint; any other lower bound above zero
					// gets a ">=" size constraint.
					if (lower == 1 && upper == 1)
					  AddMandatoryConstraint(Role);
					else if (lower > 0)
					  AddMultiplicityConstraint(Role, ">=", InterfacesStringRes.sAtLeast, lower);
				} 
			 }
		   }

		}

		/// <summary>
		/// Add a feature to the class
		/// </summary>
		public void AddFeature(IFeature feature)
		{
			IFeature existing = m_Features.GetItemByName(feature.Name);
			if (existing == null)
				m_Features.Add(feature);
			else if (feature is Method && existing is Method) // Overloading
				(existing as Method).AddOverload(feature as Method);
			else
				InitializationError(true,InterfacesStringRes.sMultipleClassFeaturesSameName(Name, feature.Name));
		}

		/// <summary>
		/// Set inheritance relation
		/// </summary>
		public void SetSuperClass(UmlClass SuperClass)
		{
		  // The back-link is added to the super class's subclass list, so calling this twice with
		  // the same parent adds this class twice.
		  this.m_SuperClassImpl = (UmlClass)SuperClass;
		  if (SuperClass != null)
			SuperClass.m_SubClasses.Add(this);
		}

    /// <summary>
    /// Add the identity of the model to a stringbuilder
    /// This includes the name of the model and what ever configuration information preset
    /// </summary>
    public override void CollectCheckSumData(StringBuilder sb)
		{
			base.CollectCheckSumData(sb);
			// Features are sorted by name so the checksum does not depend on the order they were
			// declared in.
			foreach (Feature f in m_Features.OrderedByName())
			  f.CollectCheckSumData(sb);
			if (SuperClass != null)
			  sb.Append(" SuperClass="+ SuperClass.Name);
			sb.Append(" DefaultStringRepresentation="+ DefaultStringRepresentation);
			// Precondition: InitializeDerivationExpressions must have run, or this loop throws on
			// a null array.
			foreach (string deriv in m_DerivationExpressions)
			  sb.Append(" DerivExpr="+deriv);
      sb.Append(" GenerateDefaultRegion=" + GenerateDefaultRegion.ToString());
      sb.Append(" IsAbstract=" + IsAbstract.ToString());
			sb.Append(" OptimisticLockingMode=" + this.OptimisticLockingMode.ToString());
			sb.Append(" Persistent=" + Persistent.ToString());
			sb.Append(" Versioned=" + Versioned.ToString());
			sb.Append(" IsLinkClass=" + IsLinkClass.ToString());

		}
	}
}
