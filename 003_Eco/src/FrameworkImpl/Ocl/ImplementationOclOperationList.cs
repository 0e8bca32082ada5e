/*
 * Implements OCL operations that edit lists in place, inspect an object's state machine, or return
 * the single instance of a singleton class. Each class registers its OCL name, parameter types and
 * result type in Init through InternalInit. Where present, SemanticCheck rejects bad arguments
 * before evaluation. Evaluate reads __Params.Values and writes the answer into __Params.Result.
 * The state-machine queries also attach the caller's value-change subscriber to the object's state
 * machine.
 */
using System;
using Eco.Ocl.Support;
using Eco.ObjectRepresentation;
using Eco.UmlRt;

namespace Eco.FrameworkImpl.Ocl
{
    [EcoOclOperationResourcedHelp("Eco.Internal.BoldOclConst:OclHelpListRemoveAt")]
    public class Ocl_ListRemoveAt : OclOperationBase
    {
        protected override void Init()
        {
            // Takes a list and an integer, and the result is typed like the first parameter, so
            // the call yields a list of the same kind.
            InternalInit("removeAt", new IOclType[] {
				Support.ListType, Support.IntegerType }, OclResultTypeDeduceMethod.FirstParameterType);
            // Marks that this operation mutates its first argument rather than producing a fresh
            // value.
            ModifiesSource = true;
        }

        public override void Evaluate(IOclOperationParameters __Params)
        {
            IElementCollection element = Support.GetAsList(__Params.Values[0]);
            Int32 IndexParameter = Support.GetAsInteger(__Params.Values[1]);
            // A null list or an index outside 0..Count-1 is a silent no-op. For example, on a
            // three-element list, index 3 or -1 removes nothing.
            if (element != null && IndexParameter >= 0 && IndexParameter < element.Count)
            {
                element.RemoveAt(IndexParameter);
            }
            // The result refers to the very collection that was changed, not to a copy, whether or
            // not anything was removed.
            __Params.Result.SetReferenceElement(element);
        }
    }
    [EcoOclOperationResourcedHelp("Eco.Internal.BoldOclConst:OclHelpListClear")]
    public class Ocl_ListClear : OclOperationBase
    {
        protected override void Init()
        {
            InternalInit("clear", new IOclType[] {
			Support.ListType}, OclResultTypeDeduceMethod.FirstParameterType);
            // Like removeAt, clear alters its source and returns that same collection as the
            // result.
            ModifiesSource = true;
        }
        public override void Evaluate(IOclOperationParameters __Params)
        {
            IElementCollection element = Support.GetAsList(__Params.Values[0]);
            if (element != null)
            {
                element.Clear();
            }
            __Params.Result.SetReferenceElement(element);
        }
    }
    [EcoOclOperationResourcedHelp("Eco.Internal.BoldOclConst:OclHelpoclIsInState")]
    public class Ocl_oclIsInState: OclOperationBase
    {
        protected override void Init()
        {
            InternalInit("oclIsInState", new IOclType[] {
			Support.ObjectType, Support.EnumLiteralType }, Support.BooleanType);
        }

        /// <summary>
        /// State names are resolved when the expression is checked, so an unknown name fails before
        /// any object is evaluated. It fails if the class has no state machine, or if the name
        /// matches no vertex or matches a vertex that is not an IState.
        /// </summary>
        public override void SemanticCheck(IOclOperationParameters __Params)
        {
            IClass cls = __Params.Values[0].OclType.UMLType as IClass;
            IOclNamedEnumLiteral enumLiteral = __Params.Values[1] as IOclNamedEnumLiteral;

            if (cls.StateMachine == null)
            {
                throw new EBoldOCLError(String.Format("{0}:Class {1} has no statemachine", -1, cls.Name));
            }
            IVertex vertex = cls.StateMachine.GetVertexByPartialName(enumLiteral.Name);
            if ((vertex == null) || !(vertex is IState))
            {
                throw new EBoldOCLError(String.Format("{0}:Unknown state: {1}", -1, enumLiteral.Name));
            }
        }


        public override void Evaluate(IOclOperationParameters __Params)
        {
            IObject obj = __Params.Values[0].Element as IObject;
            Boolean lResult;
            IOclNamedEnumLiteral enumLiteral = __Params.Values[1] as IOclNamedEnumLiteral;

            // The result stays false if the object or literal is missing, the object has no state
            // machine, or StateByName finds no state.
            lResult = false;
            if ((obj != null) && (enumLiteral != null))
            {
                IObjectStateMachine psm = obj.ObjectInstance.StateMachine;

                if (psm != null)
                {
                    IState state = psm.StateByName(enumLiteral.Name);

                    if (state != null)
                        lResult = psm.IsInState(state);
                    // Subscription happens whenever a state machine exists, even if the state
                    // lookup failed.
                    if (__Params.SubscriberBlock.ValueChangeSubscriber != null)
                        psm.SubscribeToState(__Params.SubscriberBlock.ValueChangeSubscriber);
                }
            }
            Support.MakeNewBoolean(__Params.Result, lResult);
        }
    }
    [EcoOclOperationResourcedHelp("Eco.Internal.BoldOclConst:OclHelpoclGetStates")]
    public class Ocl_oclGetStates: OclOperationBase
    {
        protected override void Init()
        {
            InternalInit("oclGetStates", new IOclType[] {
			Support.ObjectType}, Support.StringListType);
        }

        public override void Evaluate(IOclOperationParameters __Params)
        {
            IObject obj = __Params.Values[0].Element as IObject;
            IObjectStateMachine psm;
            // The list is created before any checks, so a null object or a missing state machine
            // yields an empty string list rather than null.
            IElementCollection result = Support.CreateNewVariable(Support.StringListType) as IElementCollection;

            if (obj != null)
            {
                psm = obj.ObjectInstance.StateMachine;
                if (psm != null)
                {
                    // Lists the names of the states returned by GetStates(StateFilter.All), in the
                    // order they come back.
                    foreach (IState state in psm.GetStates(StateFilter.All))
                    { 
                        result.Add(Support.CreateNewConstant(Support.StringType, state.Name));
                    }
                    if (__Params.SubscriberBlock.ValueChangeSubscriber != null)
                        psm.SubscribeToState(__Params.SubscriberBlock.ValueChangeSubscriber);
                }
            }

            // The list is built here and given to the result as owned, unlike removeAt and clear,
            // which refer to an existing collection.
            __Params.Result.SetOwnedElement(result);
        }
    }
    public class Ocl_oclSingleton: OclOperationBase, IOclOperation
    {
		protected override void Init()
		{
			// The argument is a type literal, and the result type is deduced from that classifier,
			// so the call yields an object of the named class.
			InternalInit("oclSingleton", new IOclType[] {Support.TypeType}, OclResultTypeDeduceMethod.ClassifierLiteral);
		}

		public override void SemanticCheck(IOclOperationParameters oclParameters)
		{
			base.SemanticCheck(oclParameters);
			IClass cls = oclParameters.Values[0].ClassifierValue as IClass;
			if (cls == null)
			{
				IModelElement classifier = oclParameters.Values[0].ClassifierValue as IModelElement;
				throw new EBoldOCLError(String.Format("{0}: Singleton-operation only applicable to classes, tried {1}"
					, -1, classifier != null ? classifier.Name : String.Empty));
			}
			// A missing Eco.IsSingleton tag counts as "false". The value is lower-cased before
			// comparison, so "True" or "TRUE" is accepted.
			if (cls.TaggedValues.ValueForTag("Eco.IsSingleton", "false").ToLower() != "true")
				throw new EBoldOCLError(String.Format("{0}: Class {1} is not marked as a singleton in the model"
					, -1, cls.Name));
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			Eco.Services.IExtentService extentService = Support.ExtentService;
			IClass cls = oclParameters.Values[0].ClassifierValue as IClass;
			IObjectList objectList = extentService.AllInstances(cls);
			IObject obj = null;
			// One instance is returned as is, and none triggers creation. With two or more
			// instances obj stays null, and the result is a null reference.
			if (objectList.Count == 1)
				obj = objectList[0];
			if (objectList.Count == 0)
			{
				Eco.Services.IObjectFactoryService objectFactoryService = Eco.Services.EcoServiceHelper.GetObjectFactoryService(Support.ServiceProvider);
				Eco.Services.IVariableFactoryService variableFactoryService = Eco.Services.EcoServiceHelper.GetVariableFactoryService(Support.ServiceProvider);

				// The new object is placed in a one-element untyped list and saved through the
				// persistence service at once, not left pending.
				obj = objectFactoryService.CreateNewObject(cls);
				IObjectList list = variableFactoryService.CreateUntypedObjectList(false);
				list.Add(obj);
				Eco.Services.EcoServiceHelper.GetPersistenceService(Support.ServiceProvider).UpdateDatabaseWithList(list);
			}

			oclParameters.Result.SetReferenceElement(obj);
		}
    }
    [EcoOclOperationResourcedHelp("Eco.Internal.BoldOclConst:OclHelpoclGetTriggers")]
    public class Ocl_oclGetTriggers: OclOperationBase
    {
        protected override void Init()
        {
            InternalInit("oclGetTriggers", new IOclType[] {
			Support.ObjectType}, Support.StringListType);
        }

        public override void Evaluate(IOclOperationParameters __Params)
        {
            IObject obj = __Params.Values[0].Element as IObject;
            IObjectStateMachine psm;
            IElementCollection result = Support.CreateNewVariable(Support.StringListType) as IElementCollection;

            if (obj != null)
            {
                psm = obj.ObjectInstance.StateMachine;
                if (psm != null)
                {
                    foreach (IMethodTrigger Trigg in psm.GetTriggers())
                    { 
                        result.Add(Support.CreateNewConstant(Support.StringType, Trigg.Name));
                    }
                    // As with oclGetStates, the subscriber is attached to the state machine, not
                    // to its trigger list.
                    if (__Params.SubscriberBlock.ValueChangeSubscriber != null)
                        psm.SubscribeToState(__Params.SubscriberBlock.ValueChangeSubscriber);
                }
            }

            __Params.Result.SetOwnedElement(result);
        }
    }
}
