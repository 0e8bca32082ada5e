/*
 * Walks a parsed OCL expression tree to give each node its OCL type and constant flag, pick the
 * operation overload that each operation node calls, and rewrite nodes where the expression needs
 * a different shape. Traverse and TraverseList drive the walk. They remove any list-coercion
 * wrapper, stamp the node with the current ReSubscribe value, call the node's Visit method through
 * AcceptVisitor, and then put in place any node that the visit left in replacementNode. The visit
 * methods share the OclEnvironment: let expressions and iterations push a variable binding before
 * their bodies are visited and pop it afterwards, and loop variables get generated names from it.
 * Operation and iteration visits first filter the symbol-table overloads by argument count and
 * then visit the arguments. They then choose an overload by conformance, mark the arguments that
 * need list coercion, replace named enum literals, and deduce the result type before the symbol
 * runs its own semantic check.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Eco.Support;
using System.Globalization;
using Eco.FrameworkImpl.Ocl;
using Eco.Ocl.Support;
using Eco.UmlRt;

namespace Eco.Ocl.Impl
{
	public class TBoldOclSemanticsVisitor : OclVisitor
	{
		/// <summary>
		/// Hand-off slot for a visit that must swap its node for another one. Traverse and
		/// TraverseList read it after each AcceptVisitor, even when the visit throws, and clear it,
		/// so it is only non-null between a visit and the return to its caller.
		/// </summary>
		OclNode replacementNode = null;

		/// <summary>
		/// OnlyPersistent makes member and type-name visits reject derived members, transient
		/// members and transient classes.
		/// </summary>
		public TBoldOclSemanticsVisitor(OclSupport Help, OclSymbolDictionary SymTab, OclEnvironment Env, bool OnlyPersistent)
		{
			fHelp = Help;
			fEnv = Env;
			SymbolTable = SymTab;
			fOnlyAllowPersistentSubset = OnlyPersistent;
		}

		/// <summary>
		/// Saves the caller's flag in OldReSubscribe and forces it to true; the caller must restore
		/// it itself, as VisitTBoldOclIteration does once the source argument is visited.
		/// </summary>
		public void PushResubscribe(ref bool ReSubscribe, out bool OldReSubscribe)
		{
			OldReSubscribe = ReSubscribe;
			ReSubscribe = true;
		}

		/// <summary>
		/// Returns PerfectMatch when the types are the same, or when TypeTestValue equals the
		/// formal's UML type. It returns Conforms for a conforming argument, a type literal passed
		/// to a Type parameter, or (with AllowImplicitCollect) a list whose element type conforms.
		/// Any other argument gets DoesntConform, or an abort exception when Force is set. A formal
		/// of type Any skips every check, so it accepts any argument.
		/// </summary>
		public ArgumentConformanceStatus CheckArgumentType(OclNode ActArg, IOclType FormArg, bool Force, bool AllowImplicitCollect, IClassifier TypeTestValue)
		{
			if (!FormArg.IsSameType(OclTypeImpl.AnyType()))
			{
				if (FormArg.IsSameType(OclTypeImpl.TypeType()) && ActArg.IsTypeNode)
				{
					// The argument is a typeliteral so we skip conformance check, else we allways get non conformance
					// since a type literal will always have the oclType Type
				}
				else
					if ((TypeTestValue != null) && (TypeTestValue == FormArg.UMLType))
					{
						// The argument type conforms and matches exactly
						return ArgumentConformanceStatus.PerfectMatch;
					}
					else if (!ActArg.OclType.ConformsTo(FormArg))
					{
						// Example: the actual type is a collection of Person and the formal is
						// Person. The element type conforms, so control falls through to the final
						// test and returns Conforms; the caller later turns the call into a
						// Collect.
						if (AllowImplicitCollect
							&& (ActArg.OclType.IsListType())
							&& ActArg.OclType.ElementType.ConformsTo(FormArg))
						{
							// If we "get here" we have an implicit collect...
						}
						else
						{
							if (Force)
							{
								throw EBoldOCLAbort.CreateFmt("{0}:{1} does not conform to {2}", ActArg.Position, ActArg.OclType.Name(), FormArg.Name());
							}

							return ArgumentConformanceStatus.DoesntConform;
						}
					}
			}
			// Reached for Any formals, type literals and implicit collects as well as ordinary
			// conforming arguments; only an identical type counts as a perfect match here.
			if (FormArg.IsSameType(ActArg.OclType))
			{
					return ArgumentConformanceStatus.PerfectMatch;
			}
			else
			{
				return ArgumentConformanceStatus.Conforms;
			}
		}

		/// <summary>
		/// Replaces each named enum literal argument whose formal parameter is an enumeration with
		/// a typed literal holding the matching enum value. Names are compared case-independently,
		/// and the first match wins. The formal index i wraps back by RepeatParameters once it runs
		/// past the end. Example: with 3 formals and RepeatParameters 2, arguments 0 to 4 use
		/// formals 0, 1, 2, 1, 2.
		/// </summary>
		public void ReplaceEnumLiterals(TBoldOclNodeList Args, IOclOperation Op)
		{
			IOclNamedEnumLiteral aVal;
			IEnumerationType enumType;
			int i = 0;
			for (int j = 0; j < Args.Count(); j++)
			{
				IOclType formArg = Op.FormalParameters[i];
				if (formArg.IsEnumType()
					&& formArg.HasUmlType() && (Args[j] is IOclNamedEnumLiteral))
				{
					aVal = (IOclNamedEnumLiteral)Args[j];
					enumType = (IEnumerationType)formArg.UMLType;
					TBoldOclTypedEnumLiteral replacement = null;
					for (int enumIx = 0; enumIx < enumType.Literals.Count; enumIx++)
					{
						if (EcoSupport.CaseIndependentEqual(((IModelElement)enumType.Literals[enumIx]).Name, aVal.Name))
						{
							replacement = new TBoldOclTypedEnumLiteral();
							replacement.EnumType = enumType;
							replacement.EnumValue = enumType.Literals[enumIx];
							Args[j] = replacement;
							break;
						}
					}
					// No literal of the enumeration carries the given name, so the argument cannot
					// be typed and resolution stops with an error.
					if (replacement == null)
					{
						throw new EBoldOCLError(string.Format("{0}:Enumeration {1} does not have a value called {2}", -1, "OclSortDirection", aVal.Name));
					}
				}
				i++;
				if (i >= Op.FormalParameters.Length)
				{
					i -= Op.RepeatParameters;
				}
			}
		}

		/// <summary>
		/// Visits one node and returns the node that should stand in its place, which is either the
		/// input node or the replacement its visit produced. An existing OclListCoercion wrapper is
		/// dropped and its child is visited instead with NeedsListCoercion cleared. The parent
		/// decides again whether coercion is needed, for example through AddListCoercionOnArgs.
		/// </summary>
		public OclNode Traverse(OclNode InNode)
		{
			OclNode result;
			OclListCoercion lc;
			bool reSub;

			OclNode aNode = InNode;

			if (aNode is OclListCoercion)
			{
				lc = (OclListCoercion)aNode;
				aNode = lc.Child;
				aNode.NeedsListCoercion = false;
				lc.Child = null;
			}
			// The node records the resubscribe mode in force when it is reached. Its visit may
			// change ReSubscribe (VisitTBoldOclMember sets it to true), so the old value is put
			// back only after a successful visit.
			aNode.Resubscribe = ReSubscribe;
			aNode.SetReferenceElement(null);
			reSub = ReSubscribe;
			try
			{
				aNode.AcceptVisitor(this);
				ReSubscribe = reSub;
			}
			finally
			{
				// The replacement is applied in the finally block, so it happens even when the
				// visit throws.
				if (replacementNode != null)
				{
					aNode = replacementNode;
					replacementNode = null;
				}
			}
			result = aNode;
			return result;
		}

		/// <summary>
		/// Same steps as Traverse, but the nodes are visited and replaced in place in List from
		/// Start to Stop inclusive. When Stop is below Start nothing is visited, for example Start
		/// 1 and Stop Count-1 on a list with one argument.
		/// </summary>
		public void TraverseList(TBoldOclNodeList List, int Start, int Stop)
		{
			OclListCoercion lc;
			for (int i = Start; i <= Stop; i++)
			{
				if (List[i] is OclListCoercion)
				{
					lc = (OclListCoercion)List[i];
					List[i] = lc.Child;
					List[i].NeedsListCoercion = false;
					lc.Child = null;
				}
				List[i].Resubscribe = ReSubscribe;
				List[i].SetReferenceElement(null);
				bool reSub = ReSubscribe;
				try
				{
					List[i].AcceptVisitor(this);
					ReSubscribe = reSub;
				}
				finally
				{
					if (replacementNode != null)
					{
						List[i] = replacementNode;
						replacementNode = null;
					}
				}
			}
		}

		/// <summary>
		/// Returns every overload registered under the name; an empty array means the name is
		/// unknown.
		/// </summary>
		public IOclOperation[] FindSymbol(string name)
		{
			IOclOperation[] syms = SymbolTable.GetSymbols(name);
			return syms;
		}

		/// <summary>
		/// Wraps each argument flagged NeedsListCoercion in an OclListCoercion node typed as the
		/// argument type's collection type, so that later steps see the argument as a collection.
		/// </summary>
		public void AddListCoercionOnArgs(OclOperation N)
		{
			OclListCoercion Lc;
			for (int i = 0; i < N.Args.Count(); i++)
			{
				if (N.Args[i].NeedsListCoercion)
				{
					Lc = new OclListCoercion(N.Args[i]);
					Lc.OclType = N.Args[i].OclType.CollectionType;
					N.Args[i] = Lc;
				}
			}
		}

		/// <summary>
		/// Rewrites op(src, a, b), where src is a collection but op takes a single object, into
		/// Collect(src, op(v, a, b)) with a freshly generated loop variable v. The reference to v
		/// has no binding yet; VisitTBoldOclVariableReference looks it up once the iteration has
		/// pushed its LoopVar. N is left with no arguments. The new iteration is visited, which
		/// resolves op again against the element type, and is then handed to the caller through
		/// replacementNode.
		/// </summary>
		public void VisitTBoldOclOperation_FixImplicitCollect(OclOperation N)
		{
			OclOperation op = new OclOperation();
			OclNode srcNode = N.Args[0];
			N.Args.Delete(0);
			string lv = fEnv.MakeGenSymName();
			TBoldOclVariableReference lvRef = new TBoldOclVariableReference();
			lvRef.VariableName = lv;
			lvRef.Position = N.Position;
			op.OperationName = N.OperationName;
			op.Position = N.Position;
			op.Args.Add(lvRef);
			for (int i = 0; i < N.Args.Count(); i++)
			{
				op.Args.Add(N.Args[i]);
			}
			N.Args.Clear();
			TBoldOclIteration Iter = new TBoldOclIteration();
			Iter.IteratorSpecifier = TBoldOCLIteratorSpecifier.OclCollect;
			Iter.OperationName = "Collect";
			Iter.Position = N.Position;
			Iter.Args.Add(srcNode);
			Iter.Args.Add(op);
			OclVariableBinding vb = new OclVariableBinding();
			vb.VariableName = lv;
			Iter.LoopVar = vb;
			TBoldOclNodeList lst = new TBoldOclNodeList();
			lst.Add(Iter);


			try
			{
				TraverseList(lst, 0, 0);
			}
			finally
			{
				// Set in the finally block so the caller swaps N for the Collect node even when
				// visiting it fails; the earlier TraverseList call has already consumed and
				// cleared replacementNode.
				replacementNode = lst[0];
				lst[0] = null;
			}
		}

		/// <summary>
		/// True when each formal parameter of op1 conforms to the parameter at the same position in
		/// op2, meaning op1 is at least as specific. Only op1's parameter count is iterated.
		/// </summary>
		public bool VisitTBoldOclOperation_OperationParamsConform(IOclOperation op1, IOclOperation op2)
		{
			bool Result = true;
			for (int i = 0; i < op1.FormalParameters.Length; i++)
			{
				Result = Result && op1.FormalParameters[i].ConformsTo(op2.FormalParameters[i]);
			}
			return Result;
		}

		/// <summary>
		/// Resolves an operation call. The steps are: fill in an implicit source, filter overloads
		/// by count, bind a let variable, visit the arguments, then choose the overload. Exact
		/// matches win, then the single most specific conforming overload, then an overload flagged
		/// for ambiguity. After that it either rewrites into an implicit collect or deduces the
		/// result type.
		/// </summary>
		public override void VisitTBoldOclOperation(OclOperation N)
		{
			// A null first argument is an implicit source, so it is replaced by a reference to the
			// environment's current implicit variable.
			if (N.Args.Count() > 0 && N.Args[0] == null)
			{
				TBoldOclVariableReference varRef = new TBoldOclVariableReference();
				varRef.VariableBinding = fEnv.CurrentImplicitVariable();
				varRef.VariableName = varRef.VariableBinding.VariableName;
				varRef.OclType = varRef.VariableBinding.OclType;
				varRef.Position = N.Position;
				N.Args[0] = varRef;
			}
			IOclOperation[] ops = FindSymbol(N.OperationName);
			if (ops.Length == 0)
			{
				throw EBoldOCLAbort.CreateFmt("{0}:Undefined operation: {1}", N.Position, N.OperationName);
			}
			// Get the Syms taking the right number of parameters passed
			List<IOclOperation> candidateOps = new List<IOclOperation>();
			for (int i = 0; i < ops.Length; i++)
			{
				IOclOperation anOp = ops[i];
				if (CheckParamCount(anOp, N))
				{
					candidateOps.Add(anOp);
				}
			}
			if (candidateOps.Count == 0)
			{
				// Args[0] is the source, so the count reported to the user leaves it out.
				throw EBoldOCLAbort.CreateFmt("{0}:There is no version of {1} that takes {2} parameters", N.Position, N.OperationName, N.Args.Count() - 1);;
			}
			// Starts as true and is ANDed with each argument's flag later on; the catch block
			// resets it to false on any failure.
			N.IsConstant = true;
			try
			{
				// The let value is visited before the body so that its type is known; the binding
				// is then pushed for the rest of the arguments and popped in the inner finally
				// block.
				if (N is TBoldOclLetOperation)
				{
					TBoldOclLetOperation letOp = (TBoldOclLetOperation)N;
					letOp.variableValue = Traverse(letOp.variableValue);
					letOp.variableBinding.OclType = letOp.variableValue.OclType;
					fEnv.PushBinding(letOp.variableBinding);
				}
				try
				{
					string lowerName = N.OperationName.ToLower(CultureInfo.InvariantCulture);
					// For if, or and and, only the first argument (the condition or left operand)
					// is visited with ReSubscribe forced to true; the rest use the caller's value.
					if ((lowerName == "if") || (lowerName == "or") || (lowerName == "and"))
					{
						bool reSub = ReSubscribe;
						ReSubscribe = true;
						TraverseList(N.Args, 0, 0);
						ReSubscribe = reSub;
						TraverseList(N.Args, 1, N.Args.Count() - 1);
					}
					else
					{
						TraverseList(N.Args, 0, N.Args.Count() - 1);
					}
					// With a single candidate, CheckArgumentType throws a precise conformance
					// error instead of returning DoesntConform.
					bool forcingResolution = candidateOps.Count == 1;
					IOclOperation exactMatch = null;
					ops = new IOclOperation[candidateOps.Count];
					candidateOps.CopyTo(ops);
					List<IOclOperation> conformOps = new List<IOclOperation>();
					candidateOps = null;
					// There will be AT LEAST one operation of the right name and with the right number of
					// parameters
					IOclOperation AmbiguityIncase = null; 
					for (int i = 0; i < ops.Length; i++)
					{
						bool conformed = true;
						bool exactMatched = true;
						IOclOperation aOp = ops[i];
						for (int j = 0; j < N.Args.Count(); j++)
						{
							IOclType formArg = aOp.FormalParameters[BoldOclSemantics.Units.BoldOclSemantics.GetFormArgIndex(j,aOp)];
							ArgumentConformanceStatus matchStatus;
							// A type operation only matches when its first argument is a type
							// literal; passing that literal's classifier lets an exact classifier
							// match count as PerfectMatch.
							if (j == 0 && aOp.IsTypeOperation)
							{
								if (N.Args[j] is OclTypeNode)
									matchStatus = CheckArgumentType(N.Args[j],formArg,forcingResolution,j==0,((OclTypeNode)N.Args[j]).ClassifierValue);
								else
									matchStatus = ArgumentConformanceStatus.DoesntConform;
							}
							else
								matchStatus = CheckArgumentType(N.Args[j],formArg,forcingResolution,j==0,null);
							conformed = conformed && ((matchStatus == ArgumentConformanceStatus.Conforms) || (matchStatus == ArgumentConformanceStatus.PerfectMatch));
							exactMatched = exactMatched && (matchStatus == ArgumentConformanceStatus.PerfectMatch);
						}
						// Two overloads that both match every argument exactly cannot be told
						// apart, so the second one found aborts resolution.
						if (exactMatched)
						{
							if (exactMatch != null)
							{
								throw EBoldOCLAbort.CreateFmt("{0}:Duplicate overload for method \"{1}\"", N.Position, N.OperationName);
							}
							exactMatch =  aOp;
						}
						else if (conformed)
						{
							// The ambiguity fallback is recorded before pruning, so a later, more
							// specific overload does not clear it.
							if (aOp.UseIncaseOfAmbiguity)
								AmbiguityIncase = aOp;
							// Keeps only the most specific conforming overloads. Example:
							// conformOps holds f(Real) and the new candidate is f(Integer), with
							// Integer conforming to Real. Then f(Real) is removed and f(Integer)
							// is added; in the reverse order the new, less specific one is
							// dropped.
							for (int j = conformOps.Count - 1; j >= 0; --j)
							{
								if (VisitTBoldOclOperation_OperationParamsConform(aOp,conformOps[j]))
								{
									// we did conform so remove this one
									conformOps.RemoveAt(j);
								}
								else if (VisitTBoldOclOperation_OperationParamsConform(conformOps[j],aOp))
								{
									// The new conformed to the old so don't add the new one
									aOp = null;
									break;
								}
							}
							if(aOp != null)
							{
								conformOps.Add(aOp);
							}
						}
					}
					if (exactMatch != null)
					{
						N.Symbol = exactMatch;
					}
					else if (conformOps.Count == 1)
					{
						N.Symbol = conformOps[0];
					}
					else if (conformOps.Count > 1 && AmbiguityIncase != null)
					{
						N.Symbol = AmbiguityIncase;
					}
					else
					{
						// The error text shows the call's argument types. A postfix operation is
						// shown as "Type.name(A, B)" and any other operation as "Type name A, B".
						// The text first lists the signatures when several overloads remain.
						IOclOperation oper = null;
						if (conformOps.Count > 0)
							oper = conformOps[0];
						else if (ops.Length > 0)
							oper = ops[0];
						StringBuilder argument = new StringBuilder();
						if ((oper != null) && oper.IsPostFix)
						{
							argument.Append(N.Args[0].OclType.Name() + '.' + N.OperationName + '(');
						}
						else
						{
							argument.Append(N.Args[0].OclType.Name() + ' ' + N.OperationName + ' ');
						}
						for (int j = 1; j < N.Args.Count(); j++)
						{
							if (j != 1)
							{
								argument.Append(", ");
							}
							argument.Append(N.Args[j].OclType.Name());
						}
						if ((oper != null) && oper.IsPostFix)
						{
							argument.Append(')');
						}
						if (conformOps.Count > 1)
						{
							StringBuilder ambigousSigns = new StringBuilder();
							ambigousSigns.Append(Environment.NewLine);
							foreach (IOclOperation aOp in conformOps)
							{
								ambigousSigns.Append(Eco.Ocl.Support.OclTypeMethodInstaller.GetOpSignature(aOp));
								ambigousSigns.Append(Environment.NewLine);
							}
							throw EBoldOCLAbort.CreateFmt("{0}:Ambigous overload for method \"{1}\". Signatures: {2} Current call: {3}", N.Position, N.OperationName, ambigousSigns.ToString(), argument.ToString());
						}
						throw EBoldOCLAbort.CreateFmt("{0}:There is no version of {1} that takes these parameter types ({2})", N.Position, N.OperationName, argument.ToString());
					}
					// An argument that is not a list but is passed where the chosen overload
					// expects a list is flagged; AddListCoercionOnArgs wraps it later.
					for (int j = 0; j < N.Args.Count(); j++)
					{
						if (!N.Args[j].OclType.IsListType()
							&& N.Symbol.FormalParameters[BoldOclSemantics.Units.BoldOclSemantics.GetFormArgIndex(j,N.Symbol)].IsListType())
						{
							N.Args[j].NeedsListCoercion = true;
						}
					}
					ReplaceEnumLiterals(N.Args, N.Symbol);
					// Ok, we know which operation (symbol, and actual parameters but we don't know
					// if we can resolve overloading and implicit collect to each other...
					// Args[0].OclType.IsListType and not symbol.FormalParameters[0].IsListType
					//	is a hint...
					if (!(N is TBoldOclLetOperation)
						&& N.Args[0].OclType.IsListType()
						&& !N.Symbol.FormalParameters[0].IsListType()
						&& N.Symbol.Name != ";")
					{
						VisitTBoldOclOperation_FixImplicitCollect(N);
					}
					else
					{
						for (int i = 0; i < N.Args.Count(); i++)
						{
							N.IsConstant = N.IsConstant && N.Args[i].IsConstant;
						}
						// The wrapping comes before type deduction, so the deduction and the
						// symbol's check see coerced arguments with collection types.
						AddListCoercionOnArgs(N);
						DeduceBoldType(N);
						SymbolValidation(N);
						// For symbols that need a common type, the element types of the first two
						// arguments are compared, and one must conform to the other in either
						// direction.
						if (N.Symbol.ArgsNeedCommonType)
						{
							IOclType argType = N.Args[0].OclType;
							if(argType.IsListType())
								argType = argType.ElementType;
							IOclType argType2 = N.Args[1].OclType;
							if(argType2.IsListType())
								argType2 = argType2.ElementType;
							
							if (!argType2.ConformsTo(argType) && !argType.ConformsTo(argType2))
								throw EBoldOCLAbort.CreateFmt("{0}: In \"{1}\", one of the arguments must conform to the other ({2} and {3} does not)", N.Position, N.Symbol.Name, argType.Name(), argType2.Name());
						}
					}
				}
				finally
				{
					if (N is TBoldOclLetOperation)
					{
						fEnv.popBinding();
					}
				}
			}
			catch (Exception)
			{
				N.IsConstant = false;
				throw;
			}
		}

		/// <summary>
		/// Accepts an exact count, or, when the operation has repeat parameters, a count that
		/// differs from the formal count by a multiple of RepeatParameters. Example: 3 formals with
		/// RepeatParameters 2 accept 5 arguments and reject 4.
		/// </summary>
		public bool CheckParamCount(IOclOperation Op, OclOperation N)
		{
			int opParams = Op.FormalParameters.Length;
			bool standardOp = (N.Args.Count() == opParams);
			bool repeatedOp = (Op.RepeatParameters > 0)
						&& ((N.Args.Count() - opParams) % Op.RepeatParameters == 0);
			bool OpOK = standardOp || repeatedOp;
			return OpOK;
		}

		/// <summary>
		/// Resolves an iterator. Overloads are told apart by argument count only. The source is
		/// visited with ReSubscribe forced to true and checked strictly, and the loop variable gets
		/// its name and type. The body arguments are then visited with the loop variable bound, and
		/// the result type is deduced.
		/// </summary>
		public override void VisitTBoldOclIteration(TBoldOclIteration N)
		{
			int i;
			IOclOperation[] ops = FindSymbol(N.OperationName);
			if (ops.Length == 0)
			{
				throw EBoldOCLAbort.CreateFmt("{0}:Undefined operation: {1}", N.Position, N.OperationName);
			}
			// When several overloads share a name, exactly one of them may accept the argument
			// count; two matches abort with an error.
			if (ops.Length > 1)
			{
				N.Symbol = null;
				for (i = 0; i < ops.Length; i++)
				{
					if (CheckParamCount(ops[i], N))
					{
						if (N.Symbol != null)
						{
							throw EBoldOCLAbort.CreateFmt("{0}:Overloaded operations with the same number of parameters not supported for iterators ({1})", N.Position, N.OperationName);
						}
						N.Symbol = ops[i];
					}
				}
				if (N.Symbol == null)
				{
					throw EBoldOCLAbort.CreateFmt("{0}:No overloaded operator for {1} with {2} parameters", N.Position, N.OperationName, N.Args.Count() - 1);
				}
			}
			else
			{
				N.Symbol = ops[0];
				if (!CheckParamCount(ops[0],N))
				{
					throw EBoldOCLAbort.CreateFmt("{0}:{1} parameters expected, {2} found...", N.Position, N.Symbol.FormalParameters.Length - 1, N.Args.Count() - 1);
				}
			}
			bool reSub;
			PushResubscribe(ref ReSubscribe,out reSub);
			TraverseList(N.Args, 0, 0);
			// A strict check with no implicit collect: an iterator's source must itself fit the
			// first formal parameter.
			CheckArgumentType(N.Args[0],N.Symbol.FormalParameters[0],true,false,null);
			if (!N.Args[0].OclType.IsListType() && N.Symbol.FormalParameters[0].IsListType())
			{
				N.Args[0].NeedsListCoercion = true;
			}
			N.IsConstant = N.Args[0].IsConstant;
			try
			{
				ReSubscribe = reSub;
				if (N.LoopVar == null)
				{
					N.LoopVar = new OclVariableBinding();
				}
				if (string.IsNullOrEmpty(N.LoopVar.VariableName))
				{
					N.LoopVar.VariableName = fEnv.MakeGenSymName();
				}
				AddListCoercionOnArgs(N);
				N.LoopVar.SetReferenceElement(null);
				// A loop variable still typed Any takes the element type of the source collection;
				// a non-collection source has no element type to give it.
				if (N.LoopVar.OclType.IsSameType(OclTypeImpl.AnyType()))
				{
					if (N.Args[0].OclType.IsListType())
					{
						N.LoopVar.OclType = N.Args[0].OclType.ElementType;
					}
					else
					{
						throw EBoldOCLInternalError.CreateFmt("{0}:Unknown type ({1}) of loop variable", N.Position, N.Args[0].OclType.Name());
					}
				}
				// The binding is visible only while the body arguments are visited; it is popped
				// in the finally block even on errors.
				fEnv.PushBinding(N.LoopVar);
				try
				{
					TraverseList(N.Args, 1, N.Args.Count() - 1);
					for (i = 1; i < N.Args.Count(); i++)
					{
						N.IsConstant = N.IsConstant && N.Args[i].IsConstant;
						CheckArgumentType(N.Args[i],N.Symbol.FormalParameters[BoldOclSemantics.Units.BoldOclSemantics.GetFormArgIndex(i, N.Symbol)],true,false,null);
					}
				}
				finally
				{
					fEnv.popBinding();
				}
				ReplaceEnumLiterals(N.Args, N.Symbol);
				AddListCoercionOnArgs(N);
				DeduceBoldType(N);
				SymbolValidation(N);
			}
			catch (Exception)
			{
				N.IsConstant = false;
				throw;
			}
		}

		/// <summary>
		/// Tries to read a member name as a one-parameter operation applied to MemberOf, with
		/// implicit collect allowed. When several overloads conform, a strictly more specific one
		/// replaces the current choice. Only a dot-notation operation is used. It is built as an
		/// OclOperation, visited, and left in replacementNode, and the method then returns true.
		/// </summary>
		public bool TestForOperation(TBoldOclMember N)
		{
			bool Result = false;
			IOclOperation[] ops = FindSymbol(N.MemberName);
			ArgumentConformanceStatus matchStatus;
			IOclOperation method = null;
			for (int i = 0; i < ops.Length; i++)
			{
				if (ops[i].FormalParameters.Length == 1)
				{
					if (ops[i].IsTypeOperation
						&& N.MemberOf is OclTypeNode)
						matchStatus = CheckArgumentType(N.MemberOf,ops[i].FormalParameters[0],false,true,((OclTypeNode)N.MemberOf).ClassifierValue);
					else
						matchStatus = CheckArgumentType(N.MemberOf,ops[i].FormalParameters[0],false,true,null);
					if (matchStatus != ArgumentConformanceStatus.DoesntConform)
					{
						if (method == null)
						{
							method = ops[i];
						}
						else
						{
							// Strictly more specific: the new formal conforms to the chosen one
							// but not the other way round.
							if (ops[i].FormalParameters[0].ConformsTo(method.FormalParameters[0]) && !method.FormalParameters[0].ConformsTo(ops[i].FormalParameters[0]))
							{
								method = ops[i];
							}
						}
					}
				}
			}
			if ((method != null) && method.IsDotNotation)
			{
				if ((N.Qualifier != null) && (N.Qualifier.Count() > 0))
				{
					throw EBoldOCLAbort.CreateFmt("{0}: Operations can not have qualifiers ({1})", N.Position, N.MemberName);
				}
				OclOperation op = new OclOperation();
				op.Symbol = method;
				op.Resubscribe = ReSubscribe;
				op.OperationName = N.MemberName;
				op.Args.Add(N.MemberOf);
				ReplaceEnumLiterals(op.Args, op.Symbol);
				// MemberOf now belongs to the new operation node, so it is detached from the
				// member node being replaced.
				N.MemberOf = null;
				op.Position = N.Position;
				try
				{
					op.AcceptVisitor(this);
				}
				finally
				{
					// When visiting the new operation already produced its own replacement (for
					// example an implicit Collect), that one is kept.
					if (replacementNode == null)
					{
						replacementNode = op;
					}
				}
				Result = true;
			}
			return Result;
		}

		/// <summary>
		/// Resolves a name. With no MemberOf, the name is a bound variable, and the node becomes a
		/// variable reference; otherwise the current implicit variable becomes MemberOf. The name
		/// is then tried as an operation, a model class (when the source type is Any), a structural
		/// feature, or an operation on a primitive, enum or type source.
		/// </summary>
		public override void VisitTBoldOclMember(TBoldOclMember N)
		{
			// Member access turns resubscription on for this node's subtree; Traverse restores the
			// caller's value afterwards.
			ReSubscribe = true;
			if (fHelp.Model == null)
			{
				throw EBoldOCLAbort.CreateFmt("{0}:This expression needs a context/model", N.Position);
			}

			if (N.MemberOf == null)
			{
				// membername is a variablename
				OclVariableBinding newBind = fEnv.Lookup(N.MemberName);
				if (newBind == null)
				{
					// get implicite var
					TBoldOclVariableReference varRef0 = new TBoldOclVariableReference();
					varRef0.VariableBinding = fEnv.CurrentImplicitVariable();
					varRef0.VariableName = varRef0.VariableBinding.VariableName;
					varRef0.OclType = varRef0.VariableBinding.OclType;
					varRef0.Resubscribe = true;
					varRef0.Position = N.Position;
					N.MemberOf = varRef0;
					
				}
				else
				{
					TBoldOclVariableReference varRef0 = new TBoldOclVariableReference();
					varRef0.VariableBinding = newBind;
					varRef0.VariableName = N.MemberName;
					varRef0.Resubscribe = N.Resubscribe;
					varRef0.Position = N.Position;
					varRef0.OclType = newBind.OclType;
					if (varRef0.OclType.IsSameType(OclTypeImpl.AnyType()))
					{
						throw EBoldOCLInternalError.CreateFmt("{0}:This variable ({1}) has no value or type", N.Position, varRef0.VariableName);
					}
					replacementNode = varRef0;
					return;
				}
			}
			else
			{
				N.MemberOf = Traverse(N.MemberOf);
			}

			IOclType ofType = N.MemberOf.OclType;
			// A source typed Any gives no features to look up, so the name must be an operation or
			// a class name.
			if (ofType.IsSameType(OclTypeImpl.AnyType()))
			{
				// Check if function
				if (!TestForOperation(N))
				{
					// Check for class name
					IClass classnode = (IClass)fHelp.Model.GetClassifierByName(N.MemberName);
					if (classnode == null)
					{
						throw EBoldOCLAbort.CreateFmt("{0}:\"{1}\" is not a class name in the model", N.Position, N.MemberName);
					}
					else
					{
						// A bare class name gets the collection type of that class.
						N.OclType = new OclTypeImpl((IClassifier)classnode.CollectionType);
						N.MemberType = null;
					}
				}
			}
			else
			{
				IOclType forType;
				if (ofType.IsListType())
				{
					forType = ofType.ElementType;
				}
				else
				{
					forType = ofType;
				}
				if (forType.IsFeaturedType())
				{
					IFeaturedType mtype = (IFeaturedType)forType.UMLType;
					N.MemberMeta = mtype.AllStructuralFeatures.GetItemByName(N.MemberName);
					if (N.MemberMeta != null)
					{
						IClassifier ttype;
						// A feature that can hold more than one value (unbounded, or upper bound
						// above 1) is typed as a collection of its type.
						if ((N.MemberMeta.Multiplicity.IsUnbounded) || (N.MemberMeta.Multiplicity.Upper > 1))
						{
							ttype = N.MemberMeta.Type_.CollectionType;
						}
						else
						{
							ttype = N.MemberMeta.Type_;
						}
						N.MemberType = new OclTypeImpl(ttype);
						if (fOnlyAllowPersistentSubset)
						{
							if (N.MemberMeta.IsDerived)
							{
								throw EBoldOCLAbort.CreateFmt("{0}:Derived members can not be used here ({1})", N.Position, N.MemberName);
							}
							// For association ends, the persistence of the association is checked
							// rather than the end's own flag.
							if(N.MemberMeta is IAssociationEnd )
							{
								if(!((IAssociationEnd)N.MemberMeta).Association[0].Persistent)
								{
									throw EBoldOCLAbort.CreateFmt("{0}:Transient members can not be used here ({1})", N.Position, N.MemberName);
								}
							}
							else if (!N.MemberMeta.Persistent)
							{
								throw EBoldOCLAbort.CreateFmt("{0}:Transient members can not be used here ({1})", N.Position, N.MemberName);
							}
						}
					}
					else
					{
						// Set to Any before trying an operation, so that MemberType is never left
						// unset on that path.
						N.MemberType = OclTypeImpl.AnyType();
						if (!TestForOperation(N))
						{
							throw EBoldOCLAbort.CreateFmt("{0}:\"{1}\" is not a member of \"{2}\"", N.Position, N.MemberName, forType.Name());
						}
					}
					// A single-valued member read through a collection source yields a collection.
					// Example: a name attribute read on a collection of Person gives a collection
					// of String.
					if (!N.MemberType.IsListType() && ofType.IsListType())
					{
						N.OclType = N.MemberType.CollectionType;
					}
					else
					{
						N.OclType = N.MemberType;
					}
				}
				else if (forType.IsPrimitiveType() || forType.IsEnumType())
				{
					if (!TestForOperation(N))
					{
						throw EBoldOCLAbort.CreateFmt("{0}:Attributes can not have members (tried {1}.{2})", N.Position, forType.Name(), N.MemberName);
					}
				}
				else if (forType.IsSameType(OclTypeImpl.TypeType()))
				{
					if (!TestForOperation(N))
					{
						throw EBoldOCLAbort.CreateFmt("{0}:Types can not have members (tried {1}.{2})", N.Position, forType.Name(), N.MemberName);
					}
				}
			}
			// A member read depends on object state, so it is never constant.
			N.IsConstant = false;
		}

		/// <summary>
		/// The binding is looked up lazily when the reference was created with a name only, as in
		/// the implicit-collect rewrite.
		/// </summary>
		public override void VisitTBoldOclVariableReference(TBoldOclVariableReference N)
		{
			if (N.VariableBinding == null)
			{
				N.VariableBinding = fEnv.Lookup(N.VariableName);
				if (N.VariableBinding == null)
				{
					throw EBoldOCLInternalError.CreateFmt("{0}:Can't find variable \"{1}\" in environment", N.Position, N.VariableName);
				}
			}
			N.OclType = N.VariableBinding.OclType;
			if (N.OclType.IsSameType(OclTypeImpl.AnyType()))
			{
				throw EBoldOCLAbort.CreateFmt("{0}:This variable ({1}) has no value or type", N.Position, N.VariableName);
			}
		}

		/// <summary>
		/// Resolves a type name. A model classifier wins outright. If there is none, a variable
		/// binding with that name takes over, and then a feature of the implicit variable's class
		/// (or of its element class) does. Otherwise the name is an error. A resolved type node is
		/// typed as Type and keeps its classifier.
		/// </summary>
		public override void VisitTBoldOclTypeNode(OclTypeNode N)
		{
			IClassifier ClassNode = fHelp.Model.GetClassifierByName(N.TypeName);
			// Used only when the name is not a classifier, to find the class whose feature the
			// name might denote.
			Eco.Ocl.Support.IOclType ofType = fEnv.CurrentImplicitVariable().OclType;
			if (ClassNode == null)
			{
				// First: test if there is a binding with this name, since "bindings" hides classnames
				OclVariableBinding Bind = fEnv.Lookup(N.TypeName);
				if (Bind != null)
				{
					TBoldOclVariableReference varRef0 = new TBoldOclVariableReference();
					varRef0.VariableBinding = Bind;
					varRef0.VariableName = N.TypeName;
					varRef0.Position = N.Position;
					varRef0.Resubscribe = N.Resubscribe;
					varRef0.OclType = Bind.OclType;
					if (varRef0.OclType.IsSameType(OclTypeImpl.AnyType()))
					{
						throw EBoldOCLInternalError.CreateFmt("{0}:This variable ({1}) has no value or type", N.Position,varRef0.VariableName);
					}
					replacementNode = varRef0;
					return;
				}
				else
				{
					// Second , try to transfomr to member... (if context is class and has that memeber...
					IClass curVarType = null;
					if (ofType.IsObjectType())
					{
						curVarType = (IClass)ofType.UMLType;
					}
					if ((ofType.IsListType() && ofType.ElementType.IsObjectType()))
					{
						curVarType = (IClass)ofType.ElementType.UMLType;
					}
					if ((curVarType != null) && (curVarType.AllStructuralFeatures.GetItemByName(N.TypeName) != null))
					{
						OclNode memberNodeForType = new TBoldOclMember();
						((TBoldOclMember)memberNodeForType).MemberName = N.TypeName;
						((TBoldOclMember)memberNodeForType).Position = N.Position;
						// The new member node is visited at once, so the replacement handed back
						// is already typed.
						memberNodeForType = Traverse(memberNodeForType);
						replacementNode = memberNodeForType;
						return;
					}

					if (ClassNode == null)
					{
						throw EBoldOCLAbort.CreateFmt("{0}:\"{1}\" is not a type name", N.Position, N.TypeName);
					}
				}

			}
			if (fOnlyAllowPersistentSubset)
			{
				if (ClassNode is IClass)
				{
					IClass abs = (IClass)ClassNode;
					if (!abs.Persistent)
					{
						throw EBoldOCLAbort.CreateFmt("{0}:Transient classes can not be used here ({1})", N.Position, ClassNode.Name);
					}
				}
			}
			N.OclType = OclTypeImpl.TypeType();
			N.SetReferenceClassifier(ClassNode);
		}

		public override void VisitTBoldOclStrLiteral(TBoldOclStrLiteral N)
		{
			N.OclType = fHelp.StringType;
			N.IsConstant = true;
		}

		public override void VisitTBoldOclCollectionLiteral(TBoldOClCollectionLiteral N)
		{
			int i;
			// A range needs integer bounds on both ends and yields a collection of Integer; it is
			// constant when both bounds are.
			if (N.IsRange)
			{
				N.RangeStart = Traverse(N.RangeStart);
				N.RangeStop = Traverse(N.RangeStop);
				IOclType integerType = fHelp.IntegerType;
				if (!N.RangeStart.OclType.ConformsTo(integerType))
				{
					throw EBoldOCLAbort.CreateFmt("{0}:Ranges can only consist of integers", N.RangeStart.Position);
				}
				if (!N.RangeStop.OclType.ConformsTo(integerType))
				{
					throw EBoldOCLAbort.CreateFmt("{0}:Ranges can only consist of integers", N.RangeStop.Position);
				}
				N.OclType = integerType.CollectionType;
				N.IsConstant = N.RangeStop.IsConstant && N.RangeStart.IsConstant;
			}
			else if (N.Elements.Count() == 0)
			{
				// Empty
				N.OclType = OclTypeImpl.AnyType();
			}
			else
			{
				TraverseList(N.Elements, 0, N.Elements.Count() - 1);
				N.IsConstant = N.Elements[0].IsConstant;
				IOclType elementType = N.Elements[0].OclType;
				for (i = 1; i < N.Elements.Count(); i++)
				{
					N.IsConstant = N.IsConstant && N.Elements[i].IsConstant;
					// The element type narrows to the least common type of all elements; a result
					// without a UML type means the elements share no common type.
					elementType = elementType.LeastCommonType(N.Elements[i].OclType);
					if (!elementType.HasUmlType())
					{
						throw EBoldOCLAbort.CreateFmt("{0}:All elements in a collection literal must conform to a common type, this one doesn't", N.Elements[i].Position);
					}
				}
				N.OclType = elementType.CollectionType;
			}
		}

		public override void VisitTBoldOclNumericLiteral(TBoldOclNumericLiteral N)
		{
			// Numeric literals handled here are typed as Real, while integer literals are typed
			// separately as Integer.
			N.OclType = fHelp.RealType;
			N.IsConstant = true;
		}

		public override void VisitTBoldOclNamedEnumLiteral(TBoldOclNamedEnumLiteral N)
		{
			N.OclType = fHelp.EnumLiteralType;
			N.IsConstant = true;
		}

		public override void VisitTBoldOclTypedEnumLiteral(TBoldOclTypedEnumLiteral N)
		{
			N.OclType = fHelp.GetOclTypeFor(N.EnumType);
			N.IsConstant = true;
		}

		public override void VisitTBoldOclIntLiteral(TBoldOclIntLiteral N)
		{
			N.OclType = fHelp.IntegerType;
			N.IsConstant = true;
		}

		/// <summary>
		/// Packs the node's position, its arguments in order, their count and the node itself into
		/// the structure that symbols use for semantic checks and return-type calculation.
		/// </summary>
		private TBoldOclSymbolParameters PrepareSymbolParameters(OclOperation N)
		{
			TBoldOclSymbolParameters symbolParameters = new TBoldOclSymbolParameters();
			symbolParameters.Pos = N.Position;
			Units.BoldOclClasses.BoldClearOclSymbolParameters(ref symbolParameters);
			for (int i = 0; i < N.Args.Count(); i++)
			{
				symbolParameters.Values[i] = N.Args[i];
			}
			symbolParameters.ParamCount = N.Args.Count();
			symbolParameters.Result = N;
			return symbolParameters;
		}

		/// <summary>
		/// Runs the chosen symbol's own semantic check; this is called after the type has been
		/// deduced, so the check sees the final argument and result types.
		/// </summary>
		public void SymbolValidation(OclOperation N)
		{
			TBoldOclSymbolParameters symbolParameters = PrepareSymbolParameters(N);
			N.Symbol.SemanticCheck(symbolParameters);
		}

		/// <summary>
		/// Sets the node's type from the symbol's deduce method. Most methods copy the type of an
		/// argument or a collection form of it. The Common cases choose the narrowest of Integer,
		/// Int64 and Real to which both operands conform, and fall back to their least common type.
		/// Afterwards it applies source-modification rules and rejects a result that is missing or
		/// Any.
		/// </summary>
		public void DeduceBoldType(OclOperation N)
		{
			switch (N.Symbol.DeduceMethod)
			{
				case OclResultTypeDeduceMethod.Standard:
					N.OclType = N.Symbol.ResultType;
					break;
				case OclResultTypeDeduceMethod.LargestTypeOfFirstTwo:
					N.OclType = N.Args[0].OclType;
					break;
				case OclResultTypeDeduceMethod.LargestTypeOfLast2:
					N.OclType = N.Args[1].OclType;
					break;
				case OclResultTypeDeduceMethod.LargestTypeOfLast3:
					N.OclType = N.Args[2].OclType;
					break;
				case OclResultTypeDeduceMethod.CollectionB:
					if (N.Args[0].OclType.IsListType())
					{
						N.OclType = N.Args[0].OclType.BagType();
					}
					else
					{
						N.OclType = N.Args[0].OclType.CollectionType.BagType();
					}
					break;


				case OclResultTypeDeduceMethod.CollectionS:
					if (N.Args[0].OclType.IsListType())
					{
						N.OclType = N.Args[0].OclType.SetType();
					}
					else
					{
						N.OclType = N.Args[0].OclType.CollectionType.SetType();
					}
					break;
				case OclResultTypeDeduceMethod.Sequence:
					if (N.Args[0].OclType.IsListType())
					{
						N.OclType = N.Args[0].OclType.SequenceType();
					}
					else
					{
						N.OclType = N.Args[0].OclType.CollectionType.SequenceType();
					}
					break;
				case OclResultTypeDeduceMethod.OrderedSet:
					if (N.Args[0].OclType.IsListType())
					{
						N.OclType = N.Args[0].OclType.OrderedSetType();
					}
					else
					{
						N.OclType = N.Args[0].OclType.CollectionType.OrderedSetType();
					}
					break;
				case OclResultTypeDeduceMethod.SequenceArg2:
					if (N.Args[1].OclType.IsListType())
					{
						N.OclType = N.Args[1].OclType.SequenceType();
					}
					else
					{
						N.OclType = N.Args[1].OclType.CollectionType.SequenceType();
					}
					break;
				case OclResultTypeDeduceMethod.ListElementType:
					if (!N.Args[0].OclType.IsListType())
					{
						throw EBoldOCLAbort.CreateFmt("{0}:Can't take ListElement-type of a non-list", N.Position);
					}
					N.OclType = N.Args[0].OclType.ElementType;
					break;
				case OclResultTypeDeduceMethod.CopyLoopVar:
					if (!(N is TBoldOclIteration))
					{
						throw EBoldOCLInternalError.CreateFmt("{0}:Only iterations may use CopyLoopVar-semantics! (tried with {1})", N.Position, N.Symbol.Name);
					}
					N.OclType = ((TBoldOclIteration)N).LoopVar.OclType;
					break;
				case OclResultTypeDeduceMethod.Common1MinesForPoints:
				case OclResultTypeDeduceMethod.Common2MinesForPoints:
					int i1;
					if (N.Symbol.DeduceMethod == OclResultTypeDeduceMethod.Common1MinesForPoints)
					{
						i1 = 0;
					}
					else
					{
						i1 = 1;
					}
					int i2 = i1 + 1;
					IOclType ct = N.Args[i1].OclType;
					IOclType ct2 = N.Args[i2].OclType;
					bool collection = false;
					// When exactly one operand is a collection, element types are compared, the
					// scalar operand is flagged for list coercion, and the result becomes a
					// collection.
					if (ct.IsListType())
					{
						ct = ct.ElementType;
						if (ct2.IsListType())
						{
							ct2 = ct2.ElementType;
						}
						else
						{
							N.Args[i2].NeedsListCoercion = true;
						}
						collection = true;
					}
					else if (ct2.IsListType())
					{
						N.Args[i1].NeedsListCoercion = true;
						ct2 = ct2.ElementType;
						collection = true;
					}
					if (ct.ConformsTo(fHelp.IntegerType) && ct2.ConformsTo(fHelp.IntegerType))
					{
						N.OclType = fHelp.IntegerType;
					}
					else if (ct.ConformsTo(fHelp.Int64Type) && ct2.ConformsTo(fHelp.Int64Type))
					{
						N.OclType = fHelp.Int64Type;
					}
					else if (ct.ConformsTo(fHelp.RealType) && ct2.ConformsTo(fHelp.RealType))
					{
						N.OclType = fHelp.RealType;
					}
					else
					{
						N.OclType = ct.LeastCommonType(ct2);
					}
					if (!N.OclType.HasUmlType())
					{
						throw EBoldOCLAbort.CreateFmt("{0}:The parameters of this operation have no common super class ({1} and {2})", N.Position, ct.Name(), ct2.Name());
					}
					if (collection)
					{
						N.OclType = N.OclType.CollectionType;
					}
					break;
				case OclResultTypeDeduceMethod.TypeOfFirstArg:
					N.OclType = N.Args[0].OclType;
					break;
				case OclResultTypeDeduceMethod.CopyClassifierArgB:
					N.OclType = new OclTypeImpl(N.Args[1].ClassifierValue);
					break;
				case OclResultTypeDeduceMethod.CollectionClassifier:
					if (N.Args[0].ClassifierValue != null)
					{
						N.OclType = new OclTypeImpl((IClassifier)N.Args[0].ClassifierValue.CollectionType);
					}
					break;
				case OclResultTypeDeduceMethod.ClassifierAArgsClass:
					if (N.Args[0].ClassifierValue != null && N.Args[0].ClassifierValue is IClass)
					{
						N.OclType = new OclTypeImpl(N.Args[0].ClassifierValue);
					}
					break;
				case OclResultTypeDeduceMethod.ClassifierAArgsStructured:
					if (N.Args[0].ClassifierValue != null)
					{
						N.OclType = new OclTypeImpl(N.Args[0].ClassifierValue);
					}
					break;
				case OclResultTypeDeduceMethod.ClassifierArgB:
					N.OclType = new OclTypeImpl((IClassifier)N.Args[1].ClassifierValue.CollectionType);
					break;
				// The result is Boolean only for pairs of types, pairs of objects, pairs of simple
				// types, or a nullable type paired with the null type. Any other pair leaves the
				// type unset for the final check to report.
				case OclResultTypeDeduceMethod.CommonMatch:
					{
						ct = N.Args[0].OclType;
						ct2 = N.Args[1].OclType;
						if (ct.IsSameType(OclTypeImpl.TypeType()) && ct2.IsSameType(OclTypeImpl.TypeType()))
						{
							N.OclType = fHelp.BooleanType;
						}
						else if (ct.IsObjectType() && ct2.IsObjectType())
						{
							N.OclType = fHelp.BooleanType;
						}
						else if (ct.IsSimpleType() && ct2.IsSimpleType())
						{
							N.OclType = fHelp.BooleanType;
						}
						else if (ct.HasUmlType() && TypeSupport.IsNullable(ct.UMLType.ObjectType) 
							&& ct2.HasUmlType() && ct2.UMLType == fHelp.Model.PredefinedTypes.NullType)
							N.OclType = fHelp.BooleanType;
						else if (ct2.HasUmlType() && TypeSupport.IsNullable(ct2.UMLType.ObjectType) 
							&& ct.HasUmlType() && ct.UMLType == fHelp.Model.PredefinedTypes.NullType)
							N.OclType = fHelp.BooleanType;
						break;
					}
				case OclResultTypeDeduceMethod.RunTimeCalculatedForTypeOps:
					TBoldOclSymbolParameters symbolParameters = PrepareSymbolParameters(N);
					N.OclType = N.Symbol.CalculateReturnType(symbolParameters);
					break;
			}
			// An operation that modifies its source needs a writable target: a member that is not
			// derived (unless it is reverse-derived), or a variable that is neither a loop
			// variable nor a constant.
			if (N.Symbol.ModifiesSource)
			{
				if (N.Args[0] is TBoldOclVariableReference)
				{
					if ((N.Args[0] as TBoldOclVariableReference).VariableBinding.IsLoopVar)
						throw new EBoldOCLError(string.Format("{0}:Operation {1} not allowed on loop-variables", N.Position, N.OperationName));
					else
						if ((N.Args[0] as TBoldOclVariableReference).VariableBinding.IsConstant)
							throw new EBoldOCLError(string.Format("{0}:Operation {1} not allowed on constants", N.Position, N.OperationName));
				}
				else if (N.Args[0] is TBoldOclMember)
				{
					TBoldOclMember aMembher=(TBoldOclMember)N.Args[0];
					if (aMembher.MemberMeta.IsDerived && !aMembher.MemberMeta.IsReverseDerived)
					{
						throw new EBoldOCLError(string.Format("{0}:Operation {1} not allowed on derived members", N.Position, N.OperationName));
					}
				}
				else
					throw new EBoldOCLError(string.Format("{0}:Operation {1} only allowed on members", N.Position, N.OperationName));
			}

			// A case that assigns no type leaves whatever type the node already had; when that is
			// null or Any, this check reports the argument types and the name of the deduce
			// method.
			if (N.OclType == null || N.OclType.IsSameType(OclTypeImpl.AnyType()))
			{
				List <string> argStrings = new List<string> ();
				for (int i = 0; i < N.Args.Count(); i++)
				{
					argStrings.Add (string.Format (CultureInfo.InvariantCulture, "Arg {0}: {1}", i+1,N.Args[i].OclType.Name()));
				}
				string allStrings = EcoSupport.SeparateStringCollection(argStrings, ", ", "", "");
				throw new EBoldOCLError(string.Format("{0}:Unable to deduce type of expression\r\n Operation: {1} \r\n{2}\r\n Using deduce method: {3}", N.Position, N.OperationName , allStrings, BoldOclSemantics.Units.BoldOclSemantics.BoldOclDeduceMethodName[(int)N.Symbol.DeduceMethod]));
			}
		}

		/// <summary>
		/// Date literals are typed DateTime and time literals TimeSpan, and both are constant.
		/// </summary>
		public override void VisitTBoldOclDateLiteral(TBoldOclDateLiteral N)
		{
			N.OclType = fHelp.DateTimeType;
			N.IsConstant = true;
		}

		public override void VisitTBoldOclTimeLiteral(TBoldOclTimeLiteral N)
		{
			N.OclType = fHelp.TimeSpanType;
			N.IsConstant = true;
		}

		#region Fields

		/// <summary>
		/// The current resubscribe mode stamped on each visited node; Traverse, TraverseList,
		/// PushResubscribe and the if/or/and branch save and restore it around child visits.
		/// </summary>
		private bool ReSubscribe = false;
		/// <summary>
		/// When true, derived and transient members and transient classes are rejected.
		/// </summary>
		private bool fOnlyAllowPersistentSubset = false;
		/// <summary>
		/// Source of the overloads found by name in FindSymbol.
		/// </summary>
		private OclSymbolDictionary SymbolTable = null;
		/// <summary>
		/// Holds the variable bindings and the implicit variable, and generates names for loop
		/// variables.
		/// </summary>
		private OclEnvironment fEnv = null;
		/// <summary>
		/// Gives access to the model and to the predefined OCL types used for literals and type
		/// deduction.
		/// </summary>
		private OclSupport fHelp = null;
		#endregion Fields
	}
}
