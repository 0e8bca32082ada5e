/*
 * Turns a comma-separated list of region expressions into a TBoldRegionDefinitions model for one
 * type system. Parse resets all state, then reads each expression with a cursor, m_Position,
 * through a small grammar: region name, class in brackets, colon, members, and after '|'
 * subregions reached through roles. Syntax errors are recorded and thrown to abandon only the
 * current expression. Semantic errors are recorded and parsing goes on. After all expressions are
 * read, definitions are expanded to subclasses, default regions are generated and undefined region
 * references are reported, in that order.
 */
using System;
using System.Text;
using System.Collections.Generic;
using Eco.UmlRt;
using Eco.FrameworkImpl.LockRegions.Units;
using Eco.Support;

namespace Eco.FrameworkImpl.LockRegions
{
    public class RegionParser 
    {
        private enum RegionDefinitionSymbolType {ClassName, MemberName, RegionName};
        private enum RegionParserErrorType {Syntax, Semantics};

        private string m_Expression = string.Empty;
        private int m_Position = 0;
        private TBoldRegionDefinitions m_RegionDefinitions = null;
        private IEcoTypeSystem m_SystemTypeInfo = null;
        private List<string> m_Errors = null;
        /// <summary>
        /// Start of the last symbol read, so semantic errors point at the offending name and not at
        /// the cursor after it.
        /// </summary>
        private int m_LastSymbolPosition = 0;
        
        public RegionParser(IEcoTypeSystem systemTypeInfo)
        {
            m_SystemTypeInfo = systemTypeInfo;
        }

        private bool EOS
        {
            get
            {
                return m_Position >= m_Expression.Length;
            }
        }

        /// <summary>
        /// No bounds check. Callers test EOS first or have already thrown a syntax error.
        /// </summary>
        private char NextToken
        {
            get
            {
                return m_Expression[m_Position];
            }
        }

        /// <summary>
        /// On the first mismatch, or at end of text, a syntax error is thrown, so the rest of the
        /// expression is skipped. After a match, trailing spaces and tabs are skipped.
        /// </summary>
        private void Eat(string s)
        {
            int fstartpos = m_Position; // just for error msg..

            for (int I = 1; I <= s.Length; I++)
            {
                if (EOS || (NextToken != s[I - 1]))
                    AddError(fstartpos, "Expected '{0}'", new string[] { s }, RegionParserErrorType.Syntax);
                else
                    m_Position++;
            }
            Skip();
        }

        /// <summary>
        /// Runs only when the type system asks for it. Every class gets an Exist definition, which
        /// this method never fills. Classes flagged GenerateDefaultRegion get a Default definition
        /// only when none existed. Because this runs after ExpandDefinitions, an explicit Default
        /// for a superclass also stops generation for its subclasses.
        /// </summary>
        private void GenerateDefaultRegions()
        {
            if (this.m_SystemTypeInfo.GenerateDefaultRegions)
            {
                TBoldRegionCoreDefinition DefaultRegionDef = RegionDefinitions.EnsuredCoreDefinition(BoldRegionDefinitionParser.BOLDDEFAULTREGIONNAME);
                TBoldRegionCoreDefinition ExistRegionDef = RegionDefinitions.EnsuredCoreDefinition(BoldRegionDefinitionParser.BOLDDEFAULTEMPTYREGIONNAME);
                for (int C = 0; C < m_SystemTypeInfo.AllClasses.Count; C++)
                {
                    IClass aClass = m_SystemTypeInfo.AllClasses[C];
                    bool Existed;
                    ExistRegionDef.EnsuredConcreteDefinition(aClass, out Existed);
                    if (aClass.GenerateDefaultRegion)
                    {
                        var RegionDef = DefaultRegionDef.EnsuredConcreteDefinition(aClass, out Existed);
                        if (!Existed)
                        {
                            for (int F = 0; F < aClass.AllStructuralFeatures.Count; F++)
                            {
                                var aFeature = aClass.AllStructuralFeatures[F];
                                // Attributes are always included. Every other feature is handled
                                // as a role, and only non-derived roles take part.
                                if (aFeature.FeatureType == FeatureType.BOA_ATTRIBUTE)
                                    new TBoldRegionElementInclusion(RegionDef, aFeature);
                                else
                                {
                                    var Role = aFeature as IAssociationEnd;
                                    if (!Role.IsDerived)
                                    {
                                        // The role is included as a member in each listed mode,
                                        // but the links differ: attach-to-source links to the
                                        // Exist region, set-null to Default. A role with any other
                                        // mode is left out entirely.
                                        switch (Role.DefaultRegionMode)
                                        {
                                            case AssociationEndDefaultRegionMode.dmAttachToSourceRegion:
                                                new TBoldRegionElementInclusion(RegionDef, aFeature);
                                                new TBoldSubregionReference(RegionDef, ExistRegionDef, Role, true);
                                                break;
                                            case AssociationEndDefaultRegionMode.dmSetNULL:
                                                new TBoldRegionElementInclusion(RegionDef, aFeature);
                                                new TBoldSubregionReference(RegionDef, DefaultRegionDef, Role as IAssociationEnd, true);
                                                break;
                                            // Cascade mode also makes a separate core region named
                                            // IC_ plus the role name, for example IC_Items for
                                            // role Items. Its definition for this class holds just
                                            // the role and a dependent link to Default.
                                            case AssociationEndDefaultRegionMode.dmCascadeDependentDeleteAndAttach:
                                                new TBoldRegionElementInclusion(RegionDef, aFeature);
                                                TBoldRegionCoreDefinition CascadingRegionDef = RegionDefinitions.EnsuredCoreDefinition(BoldRegionDefinitionParser.BOLDINDEPENDENTCASCADECOREREGIONPREFIX + Role.Name);
                                                var CRegionDef = CascadingRegionDef.EnsuredConcreteDefinition(aClass, out Existed);
                                                if (!Existed)
                                                {
                                                    new TBoldRegionElementInclusion(CRegionDef, aFeature);
                                                    new TBoldSubregionReference(CRegionDef, DefaultRegionDef, Role as IAssociationEnd, true);
                                                }
                                                break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads an identifier: a letter or underscore followed by letters, digits and underscores.
        /// For example, "Name_2 ]" yields Name_2 and leaves the cursor on ']'. Anything else at the
        /// start, including end of text, throws a syntax error naming the kind of symbol expected.
        /// </summary>
        private string GetSymbol(RegionDefinitionSymbolType Symboltype)
        {
            m_LastSymbolPosition = m_Position;
            if (EOS
                || (!(BoldRegionDefinitionParser.CharIsAlfaChar(NextToken) || NextToken == '_')))
                switch (Symboltype)
                {
                    case RegionDefinitionSymbolType.ClassName:
                        AddError(m_Position, "Class name expected", new object[] { }, RegionParserErrorType.Syntax);
                        break;
                    case RegionDefinitionSymbolType.MemberName:
                        AddError(m_Position, "Member name expected", new object[] { }, RegionParserErrorType.Syntax);
                        break;
                    case RegionDefinitionSymbolType.RegionName:
                        AddError(m_Position, "Region name expected", new object[] { }, RegionParserErrorType.Syntax);
                        break;
                }
            StringBuilder sb = new StringBuilder(NextToken.ToString());
            
            m_Position++;
            while (!EOS
                && ((BoldRegionDefinitionParser.CharIsAlfaChar(NextToken)
                     || BoldRegionDefinitionParser.CharIsDigit(NextToken)
                     || (NextToken == '_'))))
            {
                sb.Append(NextToken);
                m_Position++;
            }
            Skip();
            return sb.ToString();
        }

        /// <summary>
        /// Returns true only if no error of either kind was recorded. Each call starts a new
        /// definitions object and error list, so earlier results are dropped.
        /// </summary>
        public bool Parse(string RegionDefinitionListAsString)
        {
            IList<string> definitions = CommaTextSupport.CommaTextToStringCollection(RegionDefinitionListAsString);
            
            this.m_RegionDefinitions = new TBoldRegionDefinitions();
            this.m_Errors = new List<string>();
            for (int J = 0; J < definitions.Count; J++)
            {
                this.m_Expression = definitions[J];
                m_Position = 0;
                Skip();
                try        // syntax errors are accumulated and we go on with next expression
                {
                    ParseCurrentExpression();
                }
                catch(RegionExpressionSyntaxErrorException)
                {
                }
            }
            // Expansion runs before default generation, so inherited explicit definitions count as
            // existing. References are checked last, so regions made by the defaults count as
            // defined.
            this.RegionDefinitions.ExpandDefinitions();
            GenerateDefaultRegions();
            this.CheckRegionReferences();
            return this.m_Errors.Count == 0;
        }
         
        /// <summary>
        /// Reads member names up to '|' or end of text. The comma is optional, so "a b" and "a, b"
        /// read the same. An unknown member is recorded as a semantic error and reading goes on.
        /// </summary>
        private void ParseMembers(TBoldConcreteRegionDefinition ConcreteRegionDefinition)
        {
            while (!EOS
                   && (NextToken != '|'))
            {
                string aMemberName = GetSymbol(RegionDefinitionSymbolType.MemberName);
                IStructuralFeature aStructuralFeature = ConcreteRegionDefinition.RootClass.AllStructuralFeatures.GetItemByName(aMemberName);
                if (aStructuralFeature != null)
                    new TBoldRegionElementInclusion(ConcreteRegionDefinition, aStructuralFeature);
                else
                    AddError(m_LastSymbolPosition, "{0} is not a member of {1}", new object[] { aMemberName, ConcreteRegionDefinition.RootClass.Name}, RegionParserErrorType.Semantics);
                TryToEat(",");
            }   
        }
         
        /// <summary>
        /// Reads Region[role] items to end of text, each optionally followed by '-' to make the
        /// link not dependent. The role must be a member of the root class and an association end.
        /// The target core is created on demand, so it may be defined in a later expression. The
        /// role itself also becomes a member of this region.
        /// </summary>
        private void ParseSubregions(TBoldConcreteRegionDefinition ConcreteRegionDefinition)
        {
            while (!EOS)
            {
                string regionName = GetSymbol(RegionDefinitionSymbolType.RegionName);
                Eat("[");
                string memberName = GetSymbol(RegionDefinitionSymbolType.MemberName);
                Eat("]");
                bool IsDependent = !TryToEat("-");
                IStructuralFeature feature = ConcreteRegionDefinition.RootClass.AllStructuralFeatures.GetItemByName(memberName);
                IAssociationEnd aEnd = feature as IAssociationEnd;
                if (feature == null)
                {
                    AddError(m_LastSymbolPosition, "{0} is not a member of {1}", new object[] { memberName, ConcreteRegionDefinition.RootClass.Name }, RegionParserErrorType.Semantics);
                }
                else if (feature.FeatureType != FeatureType.BOA_ASSOCIATIONEND)
                {
                    AddError(m_LastSymbolPosition, "Member {0}.{1} is not a role, unable to navigate", new string[] { ConcreteRegionDefinition.RootClass.Name, memberName }, RegionParserErrorType.Semantics);
                }
                else
                {
                    TBoldRegionCoreDefinition toRegionCoreDef = RegionDefinitions.EnsuredCoreDefinition(regionName);
                    new TBoldSubregionReference(ConcreteRegionDefinition, toRegionCoreDef, aEnd, IsDependent);
                    new TBoldRegionElementInclusion(ConcreteRegionDefinition, feature);
                }
                TryToEat(",");
            }
        }
         
        /// <summary>
        /// A second definition of the same region for the same class is a semantic error reported
        /// at position 1, and the body of that expression is not parsed.
        /// </summary>
        private void ParseMembersAndSubregions(TBoldRegionCoreDefinition CoreDefinition, IClass ClassTypeInfo)
        {
            bool existed;
            TBoldConcreteRegionDefinition concreteDefintion = CoreDefinition.EnsuredConcreteDefinition(ClassTypeInfo, out existed);
            if (existed)
                AddError(1, "Multiple definitions of {0}[{1}]", new object[] { CoreDefinition.Name, ClassTypeInfo.Name }, RegionParserErrorType.Semantics);
            else
            {
                ParseMembers(concreteDefintion);
                if (TryToEat("|"))
                    ParseSubregions(concreteDefintion);
            }
        }

        public TBoldRegionDefinitions RegionDefinitions { get { return m_RegionDefinitions; } }
        public IList<string> Errors { get { return m_Errors; } }

        /// <summary>
        /// Only spaces and tabs count as whitespace.
        /// </summary>
        protected void Skip()
        {
            while (!EOS
                   && ((NextToken == BoldRegionDefinitionParser.SPACE)
                       || (NextToken == BoldRegionDefinitionParser.TAB)))
                m_Position++;
        }

        /// <summary>
        /// Unlike Eat, a mismatch leaves the cursor unchanged and returns false. A match consumes s
        /// and the whitespace after it.
        /// </summary>
        protected bool TryToEat(string s)
        {
            for (int I = 1; I <= s.Length; I++)
                if (m_Position + I - 1 >= m_Expression.Length
                    || (m_Expression[m_Position + I - 1] != s[I - 1]))
                    return false;

            m_Position+= s.Length;
            Skip();
            return true;
        }

        private void ParseCurrentExpression()
        {
            // <currentexpression> = <regionname> '[' <Class> ']' ':' <regiondescription>
            IClass aClass;
            // The core region is created before the class is checked, so it remains even if the
            // rest of this expression fails.
            string className = GetSymbol(RegionDefinitionSymbolType.RegionName);
            TBoldRegionCoreDefinition coreRegionDef = RegionDefinitions.EnsuredCoreDefinition(className);
            Eat("[");
            className = GetSymbol(RegionDefinitionSymbolType.ClassName);
            Eat("]");
            Eat(":");
            aClass = m_SystemTypeInfo.AllClasses.GetItemByName(className);
            if (aClass != null)
                ParseMembersAndSubregions(coreRegionDef, aClass);
            else
                AddError(m_LastSymbolPosition, "Unknown class name: \'{0}\'", new string[] { className }, RegionParserErrorType.Semantics);
        }

        /// <summary>
        /// Position -1 drops the prefix that quotes the expression and position. Syntax errors
        /// throw after being recorded. Only Parse catches that exception, so CheckRegionReferences,
        /// which runs outside that try, passes Semantics.
        /// </summary>
        private void AddError(int pos, string msg, object[] args, RegionParserErrorType ErrorType)
        {
            string prefix = "";
            if (pos != -1)
                prefix = string.Format("\"{0}\" ({1}): ", m_Expression, pos);
            string s = prefix + string.Format(msg, args);
            m_Errors.Add(s);
            if (ErrorType == RegionParserErrorType.Syntax)
            {
                // Syntax error -- abort this definition
                throw new RegionExpressionSyntaxErrorException(s);
            }
        }

        /// <summary>
        /// Reports every core region that was named in a Region[role] item but never given a
        /// concrete definition, once per link that refers to it.
        /// </summary>
        private void CheckRegionReferences()
        {
            for (int I = 0; I < m_RegionDefinitions.CoreDefinitions.Count; I++)
            {
                var CoreDefinition = m_RegionDefinitions.CoreDefinitions[I];
                if (CoreDefinition.ConcreteDefinitions.Count == 0)
                {
                    for (int J = 0; J < CoreDefinition.UsedBy.Count; J++)
                        AddError(-1, "Referenced region ({0}) not defined. Used by {1}[{2}], role {3}",
                                 new string[]{ CoreDefinition.Name,
                                             CoreDefinition.UsedBy[J].ParentRegion.CoreDefinition.Name,
									  		 CoreDefinition.UsedBy[J].ParentRegion.RootClass.Name,
											 CoreDefinition.UsedBy[J].SubregionRootNavigation.Name},
                                 RegionParserErrorType.Semantics);
                }
            }
        }
    }

    /// <summary>
    /// Thrown by AddError for syntax errors and swallowed by Parse; by then the message is already
    /// in Errors.
    /// </summary>
    public class RegionExpressionSyntaxErrorException : Exception
    {
        public RegionExpressionSyntaxErrorException(string s) : base(s)
        { }
    }
}
