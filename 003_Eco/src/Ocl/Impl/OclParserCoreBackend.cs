/*
 * Builds the OCL syntax tree from OclStackElement values that the parser core passes in, with one
 * Make… method per grammar reduction. Intermediate results travel as stack elements that carry a
 * Name, a List of further elements, a range Start/Stop or a finished OclNode. Later calls unwrap
 * these elements and consume their lists through RetrieveNodeList, which empties them. Literals
 * are converted from the raw lexeme characters, and conversion failures surface as EBoldOCLAbort
 * messages prefixed with the offset. Binary chains of +, *, or and "and" are rebalanced as they
 * are built, and two-part names are checked against the type system's enumerations.
 */
using System;

namespace Eco.Ocl.Impl
{
    using System.Globalization;
    using System.Collections.Generic;
    using System.Text;
    using Eco.UmlRt;
    using Eco.Ocl.ParserCore;
    using Eco.FrameworkImpl.Ocl;
    using Eco.Support;

	public class OclParserCoreBackend
	{
        /// <summary>
        /// Counts the rotations that Balance performs over the life of this instance. It is only
        /// ever incremented.
        /// </summary>
        private int fRotations = 0;
        /// <summary>
        /// Type system that MakeMember uses to look up a classifier by name. It is set once by the
        /// constructor.
        /// </summary>
        private IEcoTypeSystem fTypeSystem = null;

        public OclParserCoreBackend(IEcoTypeSystem TypeSystem)
		{
            fTypeSystem = TypeSystem;
		}

		/// <summary>
		/// Wraps one argument in an OclOperation named OpName. The returned element takes its
		/// offset from the argument, while the node's Position is Offs.
		/// </summary>
		public OclStackElement Make1Operation(String OpName, OclStackElement arg1, int Offs)
		{
			OclStackElement result = new OclStackElement(arg1.Offset);
			OclOperation R = new OclOperation();
			R.Position = Offs;
			R.Args.Add(arg1.Node);
			R.OperationName = OpName;
			result.Node = R;
			return result;
		}

		/// <summary>
		/// Marks an operation node so that Balance_GetChild will not merge it into a parent with
		/// the same operator, which keeps an explicitly parenthesised group from being rotated
		/// apart. Nodes that are not operations pass through unchanged.
		/// </summary>
		public OclStackElement ForceParenthesis(OclStackElement arg)
		{
			if (arg.Node is OclOperation)
				((OclOperation) arg.Node).ForceParenthesis = true;

			return arg;
		}

        /// <summary>
        /// Returns argument i only when it is a binary operation with the same name as Root and is
        /// not forced into parentheses. Otherwise it returns null, which Balance treats as a leaf.
        /// Root must have at least i+1 arguments.
        /// </summary>
        public OclOperation Balance_GetChild(OclOperation Root, int i)
        {
            OclOperation result = null;
            if (Root.Args[i] is OclOperation)
            {
                OclOperation child = (OclOperation)Root.Args[i];
                if ((child.OperationName == Root.OperationName) && (child.Args.Count() == 2) && (!child.ForceParenthesis))
                    result = child;
            }
            return result;
        }

        private String Copy(char[] chars, int index, int length)
        {
            return new String(chars, index, length);
        }

        /// <summary>
        /// Keeps same-operator chains shallow by rotating them. Weight is the right depth minus the
        /// left depth, and an operation whose children are both leaves has depth 0. Make2Operation
        /// calls this on every new node, so both children are already balanced. Example
        /// a+(b+(c+d)): c+d gets depth 0; b+(c+d) gets weight 1 and depth 1; a+… gets weight 2, so
        /// it rotates into (a+b)+(c+d) with weight 0 and depth 1.
        /// </summary>
        private OclOperation Balance(OclOperation Root)
        {
            OclOperation result;
            if (((Root.OperationName == "+") || (Root.OperationName == "*") || (Root.OperationName == "or") || ((Root.OperationName == "and") && (!Root.ForceParenthesis))))
            {
                OclOperation left = Balance_GetChild(Root, 0);
                OclOperation right = Balance_GetChild(Root, 1);

                // Children that are leaves, other operators or forced groups count as null here
                // and contribute no depth.
                if ((left == null) && (right == null))
                {
                    Root.Weight = 0;
                    Root.Depth = Root.Weight;
                }
                else if (left == null)
                {
                    Root.Weight = right.Depth + 1;
                    Root.Depth = Root.Weight;
                }
                else if (right == null)
                {
                    // A left-heavy node stores a negative weight, but its depth is kept positive.
                    Root.Weight = -(left.Depth + 1);
                    Root.Depth = Math.Abs(Root.Weight);
                }
                else
                {
                    Root.Weight = right.Depth - left.Depth;
                    Root.Depth = Math.Max(left.Depth, right.Depth) + 1;
                }

                OclNode tmpOperand;
                // Right-heavy case. Root takes right's left operand as its new right argument, and
                // the rebalanced Root becomes right's left argument. Right is then rebalanced and
                // becomes the new root. The recursive calls recompute weights after the operands
                // have moved.
                if (Root.Weight >= 2)
                {
                    tmpOperand = right.Args[0];
                    Root.Args[1] = tmpOperand;
                    right.Args[0] = Balance(Root);
                    Root = Balance(right);
                    fRotations++;
                }
                else if (Root.Weight <= -2)
                {
                    tmpOperand = left.Args[1];
                    Root.Args[0] = tmpOperand;
                    left.Args[1] = Balance(Root);
                    Root = Balance(left);
                    fRotations++;
                }
            }
            result = Root;
            return result;
        }

		/// <summary>
		/// Builds a binary operation and passes it through Balance. When a rotation happens, the
		/// node returned can be a former child rather than R.
		/// </summary>
		public OclStackElement Make2Operation(String OpName, OclStackElement arg1, OclStackElement arg2, int Offs)
		{
			OclStackElement result = new OclStackElement(Offs);
			OclOperation R = new OclOperation();
			R.Position = Offs;

			R.Args.Add(arg1.Node);
			R.Args.Add(arg2.Node);
			R.OperationName = OpName;
            R = Balance(R);
			result.Node = R;
			return result;
		}

		/// <summary>
		/// Three-argument operations are stored in argument order and are never rebalanced.
		/// </summary>
		public OclStackElement Make3Operation(String OpName, OclStackElement arg1, OclStackElement arg2, OclStackElement arg3, int Offs)
		{
			OclStackElement result = new OclStackElement(Offs);
			OclOperation R = new OclOperation();
			R.Position = Offs;

			R.Args.Add(arg1.Node);
			R.Args.Add(arg2.Node);
			R.Args.Add(arg3.Node);
			R.OperationName = OpName;
			result.Node = R;
			return result;
		}

		/// <summary>
		/// Builds a let node. The variable name comes from the declarator element, the bound value
		/// is held separately, and the body expression is the only entry in Args.
		/// </summary>
		public OclStackElement MakeLet(OclStackElement variable, OclStackElement value, OclStackElement expr, int Offs)
		{
			OclStackElement result = new OclStackElement(Offs);
			TBoldOclLetOperation R = new TBoldOclLetOperation();
			R.Position = Offs;
			R.variableBinding = new OclVariableBinding();
			R.variableBinding.VariableName = variable.Name;
			R.variableValue = value.Node;
			R.Args.Add(expr.Node);
			R.OperationName = "let";
			result.Node = R;
			return result;
		}

		/// <summary>
		/// Set and Bag map to their own kinds, and every other kind becomes a sequence. The node's
		/// contents are filled in later by MakeLiteralCollection.
		/// </summary>
		public OclStackElement MakeCollectionKind(CollectionKind Kind, int Offs)
		{
			OclStackElement result = new OclStackElement(Offs);
            TBoldOClCollectionLiteral R = new TBoldOClCollectionLiteral();
			R.Position = Offs;
			if (Kind == CollectionKind.Set)
				R.CollectionKind = TBOCollectionKind.OclSet;
			else if (Kind == CollectionKind.Bag)
				R.CollectionKind = TBOCollectionKind.OclBag;
			else
				R.CollectionKind = TBOCollectionKind.OclSequence;
			result.Node = R;
			return result;
		}

        /// <summary>
        /// Either part may be null. The name is copied from the lexeme, and the type is carried as
        /// the type element's list together with its enum flag.
        /// </summary>
        public OclStackElement MakeDeclarator(OclStackElement VarName, OclStackElement VarType, int Offs)
        {
            OclStackElement result = new OclStackElement(Offs);
            if (VarName != null)
                result.Name = new String(VarName.lexeme().lexeme());

            if (VarType != null)
            {
                result.DeclaratorTypeList = VarType.List;
                result.SimpleTypeSpecifierIsEnum = VarType.SimpleTypeSpecifierIsEnum;
            }

            return result;
        }

        public OclStackElement MakeEmptyList()
		{
			// An empty list has no meaningful position, so its offset is 0.
			return new OclStackElement(0) {List = new List<OclStackElement>()};
		}

		/// <summary>
		/// Merges a declarator and an optional parameter list into one element. When DeclaratorName
		/// is null, DeclaratorType is ignored.
		/// </summary>
		public OclStackElement MakeFeatureCall(OclStackElement DeclaratorName, OclStackElement DeclaratorType, OclStackElement ParamList, int Offs)
		{
			OclStackElement result; 
			OclStackElement Declarator = null;
            
            if (DeclaratorName != null)
                Declarator = MakeDeclarator(DeclaratorName, DeclaratorType, DeclaratorName.Offset);

			result = new OclStackElement(Offs);
			if (Declarator != null)
			{
				result.Name = Declarator.Name;
                result.DeclaratorTypeList = Declarator.DeclaratorTypeList;
                result.SimpleTypeSpecifierIsEnum = Declarator.SimpleTypeSpecifierIsEnum;
			}

			if (ParamList != null)
				result.List = ParamList.List;

			return result;
		}

		/// <summary>
		/// Starts a list holding a clone of First. PushList later prepends further items to this
		/// list.
		/// </summary>
		public OclStackElement MakeList(OclStackElement First, int Offs)
		{
			OclStackElement result = new OclStackElement(Offs);
			List<OclStackElement> LongList = new List<OclStackElement>();
			LongList.Add(First.Clone());
			result.List = LongList;
			return result;
		}

		/// <summary>
		/// CollectionType must hold the TBoldOClCollectionLiteral made by MakeCollectionKind. That
		/// node is reused and given this offset. A non-null Start, which only MakeRange sets, marks
		/// a range. Otherwise the expression list is moved into Elements and emptied.
		/// </summary>
		public OclStackElement MakeLiteralCollection(OclStackElement CollectionType, OclStackElement ExprListOrRange, int Offs)
		{
			OclStackElement result = new OclStackElement(Offs);
			TBoldOClCollectionLiteral Collection =  (TBoldOClCollectionLiteral) CollectionType.Node;
			Collection.Position = Offs;
			if (ExprListOrRange.Start != null)
			{
				Collection.IsRange = true;
				Collection.RangeStart = ExprListOrRange.Start;
				Collection.RangeStop = ExprListOrRange.Stop;
			}
			else
			{
				Collection.IsRange = false;
				Collection.Elements = new TBoldOclNodeList();
				RetrieveNodeList(ExprListOrRange, Collection.Elements);
			}

			result.Node = Collection;
			return result;
		}

		public OclStackElement MakeLiteralDate(OclStackElement Date, int Offs)
		{
			OclStackElement result = new OclStackElement(Offs);
			TBoldOclDateLiteral Literal = new TBoldOclDateLiteral();
			// The lexeme is read at fixed positions: year from characters 1–4, month from 6–7 and
			// day from 9–10, with character 0 skipped.
			int Year = int.Parse(Copy(Date.lexeme().lexeme(), 1, 4), CultureInfo.InvariantCulture);
			int Month = int.Parse(Copy(Date.lexeme().lexeme(), 6, 2), CultureInfo.InvariantCulture);
			int Day = int.Parse(Copy(Date.lexeme().lexeme(), 9, 2), CultureInfo.InvariantCulture);
			// Only the DateTime construction is inside the try, so an impossible month or day is
			// reported as a conversion error with the offset and the lexeme.
			try
			{
				Literal.DateValue = new System.DateTime(Year, Month, Day);
			}
			catch (ArgumentException)
			{
				throw EBoldOCLAbort.CreateFmt("{0}:Conversion failed in OCL parser (tried to convert \"{1}\" to {2})", 
					new object[] {Offs, new String(Date.lexeme().lexeme()), "System.DateTime"});
			}
			Literal.Position = Offs;
			result.Node = Literal;
			return result;
		}

		public OclStackElement MakeLiteralDateTime(OclStackElement DateTime, int Offs)
		{
			OclStackElement result = new OclStackElement(Offs);
			TBoldOclDateLiteral Literal = new TBoldOclDateLiteral();
			String S = new String(DateTime.lexeme().lexeme());
			// Uses the same layout as a date literal, followed by the hour at 12–13 and the minute
			// at 15–16.
			int Year = int.Parse(S.Substring(1, 4), CultureInfo.InvariantCulture);
			int Month = int.Parse(S.Substring(6, 2), CultureInfo.InvariantCulture);
			int Day = int.Parse(S.Substring(9, 2), CultureInfo.InvariantCulture);
			int Hour = int.Parse(S.Substring(12, 2), CultureInfo.InvariantCulture);
			int Minute = int.Parse(S.Substring(15, 2), CultureInfo.InvariantCulture);
			int Second = 0;
            // Seconds at 18–19 are read only when the lexeme is exactly 20 characters long, and
            // they fall back to 0 if those characters are not a number.
            if (S.Length == 20) Second = EcoSupport.StrToIntDef(S.Substring(18, 2), 0);
			try
			{
				Literal.DateValue = new System.DateTime(Year, Month, Day, Hour, Minute, Second);
			}
			catch (ArgumentException)
			{
				throw EBoldOCLAbort.CreateFmt("{0}:Conversion failed in OCL parser (tried to convert \"{1}\" to {2})", 
					new object[] {Offs, new String(DateTime.lexeme().lexeme()), "System.DateTime"});
			}
			Literal.Position = Offs;
			result.Node = Literal;
			return result;
		}

		public OclStackElement MakeLiteralFloat(OclStackElement __Float, int Offs)
		{
            // The lexeme always uses '.', so it is rewritten to the current culture's currency
            // decimal separator and then parsed with that culture's number format. With ',' as the
            // separator, "2.5" becomes "2,5" before parsing.
            string fSepDec = EcoSupport.CurrentCultureInfo.NumberFormat.CurrencyDecimalSeparator;
			OclStackElement result = new OclStackElement(Offs);
			TBoldOclNumericLiteral Literal = new TBoldOclNumericLiteral();
            String NewStr;
			try
			{
				NewStr = new String(__Float.lexeme().lexeme());
                if (fSepDec != ".")
                    NewStr = NewStr.Replace(".", fSepDec);
                Literal.FloatValue = Double.Parse(NewStr,
                    System.Globalization.NumberStyles.Any,
                    EcoSupport.CurrentCultureInfo.NumberFormat);
			}
			catch (System.FormatException)
			{
				throw EBoldOCLAbort.CreateFmt("{0}:Conversion failed in OCL parser (tried to convert \"{1}\" to {2})", 
					new object[] {Offs, new String(__Float.lexeme().lexeme()), "System.Double"});
			}
			catch (System.ArgumentNullException)
			{
				throw EBoldOCLAbort.CreateFmt("{0}:Conversion failed in OCL parser (tried to convert \"{1}\" to {2})",
                    new object[] {Offs, new String(__Float.lexeme().lexeme()), "System.Double"});
			}
			catch (System.OverflowException)
			{
				throw EBoldOCLAbort.CreateFmt("{0}:Conversion failed in OCL parser (tried to convert \"{1}\" to {2})", 
					new object[] {Offs, new String(__Float.lexeme().lexeme()), "System.Double"});
			}
			Literal.Position = Offs;
			result.Node = Literal;
			return result;
		}

		public OclStackElement MakeLiteralInt(OclStackElement __Int, int Offs)
		{
			OclStackElement result = new OclStackElement(Offs);
			TBoldOclIntLiteral Literal = new TBoldOclIntLiteral();
			try
			{
				// Parsed with the invariant culture. A value beyond the Int32 range raises
				// OverflowException, which becomes the same EBoldOCLAbort as a format error.
				Literal.IntValue = int.Parse(new String(__Int.lexeme().lexeme()), CultureInfo.InvariantCulture);
			}
			catch (System.FormatException)
			{
				throw EBoldOCLAbort.CreateFmt("{0}:Conversion failed in OCL parser (tried to convert \"{1}\" to {2})",
					new object[] {Offs, new String(__Int.lexeme().lexeme()), "System.Int32"});
			}
			catch (System.ArgumentNullException)
			{
				throw EBoldOCLAbort.CreateFmt("{0}:Conversion failed in OCL parser (tried to convert \"{1}\" to {2})",                                                        
					new object[] {Offs, new String(__Int.lexeme().lexeme()), "System.Int32"});
			}
			catch (System.OverflowException)
			{
				throw EBoldOCLAbort.CreateFmt("{0}:Conversion failed in OCL parser (tried to convert \"{1}\" to {2})", 
					new object[] {Offs, new String(__Int.lexeme().lexeme()), "System.Int32"});
			}
			Literal.Position = Offs;
			result.Node = Literal;
			return result;
		}

		public OclStackElement MakeLiteralName(OclStackElement Name, int Offs)
		{
			OclStackElement result = new OclStackElement(Offs);
			TBoldOclNamedEnumLiteral Literal = new TBoldOclNamedEnumLiteral();
			Literal.Position = Offs;
		    String s = new String(Name.lexeme().lexeme());
		    // A leading '#' is stripped, so "#abc" and "abc" give the same literal name.
		    if (s.StartsWith("#")) s = s.Remove(0, 1);
		    Literal.Name = s;
			result.Node = Literal;
			return result;
		}

		/// <summary>
		/// Decodes backslash escapes from the lexeme into the literal's value. A null Str yields an
		/// empty string.
		/// </summary>
		public OclStackElement MakeLiteralString(OclStackElement Str, int Offs)
		{
			OclStackElement result = new OclStackElement(Offs);
			TBoldOclStrLiteral Literal = new TBoldOclStrLiteral();
			if (Str != null)
			{
				int i;
				String S;
				StringBuilder tmp;
                S = new String(Str.lexeme().lexeme());
				i = 0;
				tmp = new StringBuilder();
				while (i < S.Length)
				{
					char ch = S[i];
					// A backslash followed by another character consumes both and appends the
					// decoded character. A backslash as the final character is copied literally.
					if ((ch == '\\') && (i + 1 < S.Length))
					{
						char ch2 = S[i+1];
						switch (ch2)
						{
							case '0':
								tmp.Append('\0');
								break;
							case 'a':
								tmp.Append('\a');
								break;
							case 'b':
								tmp.Append('\b');
								break;
							case 'f':
								tmp.Append('\f');
								break;
							case 'n':
								tmp.Append('\n');
								break;
							case 't':
								tmp.Append('\t');
								break;
							case 'r':
								tmp.Append('\r');
								break;
							case 'v':
								tmp.Append('\v');
								break;
							case '\'':
								tmp.Append('\'');
								break;
							case '\\':
								tmp.Append('\\');
								break;
							case 'u':
							case 's':
							default:
								tmp.Append(ch2);
								break;
						}
						// Skips the escape character, so together with the increment below, i
						// advances by two.
						++i;
					}
					else
					{
						tmp.Append(ch);
					}
					++i;
				}
				Literal.StrValue = tmp.ToString();
			}
			else
			{
				Literal.StrValue = "";
			}
			Literal.Position = Offs;
			result.Node = Literal;
			return result;
		}

		public OclStackElement MakeLiteralTime(OclStackElement Time, int Offs)
		{
			OclStackElement result = new OclStackElement(Offs);
			TBoldOclTimeLiteral Literal = new TBoldOclTimeLiteral();
			String S = new String(Time.lexeme().lexeme());
            // Reads the hour from characters 1–2 and the minute from 4–5. Seconds at 7–8 are read
            // only when the lexeme is exactly 9 characters long, and they default to 0.
            int Hour = int.Parse(S.Substring(1, 2), CultureInfo.InvariantCulture);
            int Minute = int.Parse(S.Substring(4, 2), CultureInfo.InvariantCulture);
            int Second = 0;
            if (S.Length == 9) Second = EcoSupport.StrToIntDef(S.Substring(7, 2), 0);
            
			// Values that the TimeSpan constructor rejects become an EBoldOCLAbort carrying the
			// offset and the lexeme.
			try
			{
				Literal.TimeValue = new System.TimeSpan(Hour, Minute, Second);
			}
			catch (ArgumentOutOfRangeException)
			{
				throw EBoldOCLAbort.CreateFmt("{0}:Conversion failed in OCL parser (tried to convert \"{1}\" to {2})",
					new object[] {Offs, new String(Time.lexeme().lexeme()), "System.TimeSpan"});
			}
			Literal.Position = Offs;
			result.Node = Literal;
			return result;
		}

		/// <summary>
		/// A null __Params gives a binding with no name. A loop variable that carries an explicit
		/// type list aborts parsing.
		/// </summary>
		private OclVariableBinding MakeLoopVar(OclStackElement __Params)
		{
			OclVariableBinding Result = new OclVariableBinding();
			if (__Params != null)
			{
				Result.Position = __Params.Offset;
				Result.VariableName = __Params.Name;
				Result.IsLoopVar = true;

				if ((__Params.DeclaratorTypeList != null) && (__Params.DeclaratorTypeList.Count > 0))
				{
                    throw EBoldOCLAbort.CreateFmt("{0}:Explicit types not allowed (or necessary!)", __Params.Offset);
				}
			}
			return Result;
		}

        /// <summary>
        /// Tries three outcomes in order. A two-part name whose first part names an enumeration
        /// becomes a typed enum literal. With no context and a first name other than "self", a
        /// single name becomes a type node. Otherwise the name becomes a member access on Context,
        /// or on no explicit receiver when Context is null. Time is not read.
        /// </summary>
        public OclStackElement MakeMember(OclStackElement Context, OclStackElement Name, OclStackElement Time, OclStackElement Qual, int Offs)
        {
            OclStackElement result = new OclStackElement(Offs);
            List<OclStackElement> TmpList = Name.List;
            OclTypeNode tn;
            TBoldOclMember member;
            if ((TmpList.Count == 2))
            {
                // ".." in the type name is collapsed to "." before lookup. If the classifier is
                // not an enumeration, the name falls through to the cases below.
                String TypeName = TmpList[0].Name.Replace("..", ".");
                String LitName = TmpList[1].Name;
                IClassifier S = fTypeSystem.GetClassifierByName(TypeName);
                if (S is IEnumerationType)
                {
                    IEnumerationType T = (IEnumerationType)S;
                    for (int i = 0; i < T.Literals.Count; ++i)
                        if (((IModelElement)T.Literals[i]).Name.Equals(LitName))
                        {
                            TBoldOclTypedEnumLiteral ty = new TBoldOclTypedEnumLiteral();
                            ty.EnumType = T;
                            ty.EnumValue = T.Literals[i];
                            ty.Position = Offs;
                            result.Node = ty;
                            return result;
                        }

                    // Reached only when no literal's name matches LitName exactly, compared
                    // case-sensitively.
                    throw EBoldOCLAbort.CreateFmt("{0}:Enumeration {1} does not have a value called {2}", new object[] { Offs, TypeName, LitName });
                }
            }
            if ((Context == null) && (TmpList[0].Name != "self"))
            {
                if (TmpList.Count == 1)
                {
                    tn = new OclTypeNode(TmpList[0].Name.Replace("..", "."));
                    tn.Position = Offs;
                    // Clearing Name.List stops the name list from being consumed again by a later
                    // reduction.
                    Name.List = null;
                    result.Node = tn;
                }
                else
                    throw EBoldOCLAbort.CreateFmt("{0}:This Multiple parts in type names are not implemented", new object[] { Offs });
            }
            else
            {
                member = new TBoldOclMember();
                member.Position = Offs;
                // A qualifier list, when present, is moved into the member node and emptied.
                if ((Qual != null) && (Qual.List != null))
                {
                    member.Qualifier = new TBoldOclNodeList();
                    RetrieveNodeList(Qual, member.Qualifier);
                }
                TmpList = Name.List;
                if (TmpList.Count == 1)
                {
                    member.MemberName = TmpList[0].Name;
                    Name.List = null;
                    if (Context != null)
                        member.MemberOf = Context.Node;
                    result.Node = member;
                }
                else
                {
                    Name.List = null;
                    throw EBoldOCLAbort.CreateFmt("{0}:Member names may not be type path-names, only single names", new object[] { Offs });
                }

            }
            return result;
        }

		public OclStackElement MakeName(OclStackElement Name, int Offs)
		{
			OclStackElement result = new OclStackElement(Offs);
			result.Name = new String(Name.lexeme().lexeme());
			return result;
		}

		/// <summary>
		/// Chooses between an iteration node and a plain operation by the upper-cased first name,
		/// so "select" and "Select" both map to OclSelect. Qual and Time must be non-null elements
		/// here, with an empty qualifier list and an empty time name.
		/// </summary>
		public OclStackElement MakeOperation(OclStackElement Context, OclStackElement Name, OclStackElement Time, OclStackElement Qual, OclStackElement __Params, int Offs)
		{
			OclStackElement result = new OclStackElement(Offs);
			String TmpName;
		    List<OclStackElement> TmpList;
			TBoldOCLIteratorSpecifier IterSpec = TBoldOCLIteratorSpecifier.OclNoIterator;
		    TmpList = Name.List;
		    TmpName = TmpList[0].Name.ToUpper(CultureInfo.InvariantCulture);
			if (TmpName == "SELECT")
				IterSpec = TBoldOCLIteratorSpecifier.OclSelect;
			else if (TmpName == "REJECT")
				IterSpec = TBoldOCLIteratorSpecifier.OclReject;
			else if (TmpName == "COLLECT")
				IterSpec = TBoldOCLIteratorSpecifier.OclCollect;
			else if (TmpName == "FORALL")
				IterSpec = TBoldOCLIteratorSpecifier.OclForAll;
			else if (TmpName == "EXISTS")
				IterSpec = TBoldOCLIteratorSpecifier.OclExists;
			else if (TmpName == "ITERATE")
				IterSpec = TBoldOCLIteratorSpecifier.OclIterate;
			else if (TmpName == "ORDERBY")
				IterSpec = TBoldOCLIteratorSpecifier.OclOrderBy;
			else if (TmpName == "ORDERGENERIC")
				IterSpec = TBoldOCLIteratorSpecifier.OclOrderGeneric;
			else if (TmpName == "ORDERDESCENDING")
				IterSpec = TBoldOCLIteratorSpecifier.OclOrderDescending;
			else if (TmpName == "UNIQUE")
				IterSpec = TBoldOCLIteratorSpecifier.OclUnique;
			else if (TmpName == "GROUPBY")
				IterSpec = TBoldOCLIteratorSpecifier.OclGroupBy;

			OclOperation Op;
			// Iterator operations get a loop variable built from __Params. Non-iterator operations
			// reject a named parameter.
			if (IterSpec != TBoldOCLIteratorSpecifier.OclNoIterator)
			{
				TBoldOclIteration iter = new TBoldOclIteration();
				iter.LoopVar = MakeLoopVar(__Params);
				iter.IteratorSpecifier = IterSpec;
				iter.Position = Offs;
				result.Node = iter;
				Op = iter;
			}
			else
			{
				Op = new OclOperation();
				Op.IteratorSpecifier = IterSpec;
				if (__Params != null && !String.IsNullOrEmpty(__Params.Name))
					throw EBoldOCLAbort.CreateFmt("{0}:This function ({1}) may not define a loop variable", new object[] {Offs, TmpList[0].Name});

				Op.Position = Offs;
				result.Node = Op;
			}

			// Qualifiers and time specifiers are checked only after the node is built, and either
			// one aborts the whole parse.
			if (Qual.List != null)
				throw EBoldOCLAbort.CreateFmt("{0}:Qualifiers aren't legal here", new object[] {Offs});

			if (!String.IsNullOrEmpty(Time.Name))
				throw EBoldOCLAbort.CreateFmt("{0}:Timespecifiers aren't legal here", new object[] {Offs});

			if (TmpList.Count != 1)
			{
				Name.List = null;
				throw EBoldOCLAbort.CreateFmt("{0}:Member names may not be type path-names, only single names", new object[] {Offs});
			}

			Op.OperationName = TmpList[0].Name;
			Name.List = null;
			// Argument 0 is always the receiver, or null when there is none, so explicit
			// parameters start at index 1.
			if (Context != null)
				Op.Args.Add(Context.Node);
			else
				Op.Args.Add(null);
				
			RetrieveNodeList(__Params, Op.Args);
			return result;
		}

		/// <summary>
		/// Range element: Start and Stop hold the bound nodes, and a non-null Start is what
		/// MakeLiteralCollection tests for.
		/// </summary>
		public OclStackElement MakeRange(OclStackElement Start, OclStackElement Stop, int Offs)
		{
			return new OclStackElement(Offs) {Start = Start.Node, Stop = Stop.Node};
		}

		public OclStackElement MakeSimpleEnumType(OclStackElement Enumeration, int Offs)
		{
			throw EBoldOCLAbort.CreateFmt("{0}:User specified enumerations aren't implemented", new object[] {Offs});
		}

		/// <summary>
		/// Accepts only a single-part path and passes the same list object on in a new element.
		/// </summary>
		public OclStackElement MakeSimplePath(OclStackElement Path, int Offs)
		{
		    List<OclStackElement> TmpList = Path.List;
			if (TmpList.Count != 1)
			{
				throw EBoldOCLAbort.CreateFmt("{0}:Package specification in types aren't implemented", new object[] {Offs});
			}
		    return new OclStackElement(Offs){List = TmpList};
		}

		public OclStackElement MakeTimeExpression(OclStackElement Kind, int Offs)
		{
			throw EBoldOCLAbort.CreateFmt("{0}:Timeexpressions aren't implemented", new object[] {Offs});
		}

		/// <summary>
		/// OpName is ignored, and the node is always named "unary-".
		/// </summary>
		public OclStackElement MakeUnaryMinus(String OpName, OclStackElement arg1, int Offs)
		{
			return Make1Operation("unary-", arg1, Offs);
		}

		/// <summary>
		/// Prepends a clone of First to List's own list object, so the returned element shares that
		/// list with the input element.
		/// </summary>
		public OclStackElement PushList(OclStackElement First, OclStackElement List, int Offs)
		{
			OclStackElement result = new OclStackElement(Offs);
			List<OclStackElement> TmpList = List.List;
			TmpList.Insert(0, First.Clone());
			result.List = TmpList;
			return result;
		}

		/// <summary>
		/// Appends each element's Node to NodeList in order and then sets ParseList.List to null,
		/// so a list can be retrieved only once. A null element or a null list adds nothing.
		/// </summary>
		private void RetrieveNodeList(OclStackElement ParseList, TBoldOclNodeList NodeList)
		{
			if (ParseList == null)
				return;

			if (ParseList.List != null)
			{
				int i;
				List<OclStackElement> TmpList = ParseList.List;
				for (i = 0; i < TmpList.Count; i++)
				{
					NodeList.Add(TmpList[i].Node);
				}
				ParseList.List = null;
			}
		}
	}
}
