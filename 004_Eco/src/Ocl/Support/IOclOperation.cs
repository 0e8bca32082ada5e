namespace Eco.Ocl.Support
{
	/// <summary>
	/// An operation of OCL, as the checker and the evaluator see it: its name, its formal
	/// parameters (the receiver first), how its result type is found, its check and its evaluation.
	/// </summary>
	public interface IOclOperation
	{
		/// <summary>
		/// Gives the operation the support it is installed with, and sets up its name, formal
		/// parameters and result.
		/// </summary>
		void Initialize(IOclOperationSupport support);

		/// <summary>
		/// The name the operation is called by.
		/// </summary>
		string Name { get; }

		/// <summary>
		/// The types of the formal parameters, the receiver at index 0.
		/// </summary>
		IOclType[] FormalParameters { get; }

		/// <summary>
		/// How many trailing formals may be repeated; 0 when the count is fixed.
		/// </summary>
		int RepeatParameters { get; }

		/// <summary>
		/// The declared result type, used when DeduceMethod is Standard.
		/// </summary>
		IOclType ResultType { get; }

		/// <summary>
		/// How the checker finds the result type.
		/// </summary>
		OclResultTypeDeduceMethod DeduceMethod { get; }

		/// <summary>
		/// Whether the receiver is a type literal rather than a value (as in Person.allInstances).
		/// </summary>
		bool IsTypeOperation { get; }

		/// <summary>
		/// Whether the operation is written after its receiver, receiver.name(args).
		/// </summary>
		bool IsPostFix { get; }

		/// <summary>
		/// Whether a one-argument call may be written as a member, receiver.name.
		/// </summary>
		bool IsDotNotation { get; }

		/// <summary>
		/// Whether the operation is an infix operator.
		/// </summary>
		bool IsInfix { get; }

		/// <summary>
		/// Whether this overload is chosen when several conform equally.
		/// </summary>
		bool UseIncaseOfAmbiguity { get; }

		/// <summary>
		/// Whether the first two arguments must be of types one of which conforms to the other.
		/// </summary>
		bool ArgsNeedCommonType { get; }

		/// <summary>
		/// Whether the operation changes its receiver.
		/// </summary>
		bool ModifiesSource { get; }

		/// <summary>
		/// Checks a call once its types are known; throws when the call is not allowed.
		/// </summary>
		void SemanticCheck(IOclOperationParameters oclParameters);

		/// <summary>
		/// The result type of a call, for DeduceMethod RunTimeCalculatedForTypeOps.
		/// </summary>
		IOclType CalculateReturnType(IOclOperationParameters oclParameters);

		/// <summary>
		/// Evaluates a call, setting the result on oclParameters.Result.
		/// </summary>
		void Evaluate(IOclOperationParameters oclParameters);
	}
}
