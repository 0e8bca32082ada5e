namespace Eco.Ocl.Support
{
	/// <summary>
	/// How the checker works out the result type of an operation call. The names that the
	/// operations use (DeduceElementType, DeduceSame, DeduceLeft, FirstParameterType,
	/// ClassifierLiteral) share the values of the checker's names that do the same.
	/// </summary>
	public enum OclResultTypeDeduceMethod
	{
		/// <summary>The operation's declared result type.</summary>
		Standard = 0,
		/// <summary>The type of the first argument.</summary>
		LargestTypeOfFirstTwo = 1,
		/// <summary>The type of the second argument.</summary>
		LargestTypeOfLast2 = 2,
		/// <summary>The type of the third argument.</summary>
		LargestTypeOfLast3 = 3,
		/// <summary>The bag of the first argument's elements.</summary>
		CollectionB = 4,
		/// <summary>The set of the first argument's elements.</summary>
		CollectionS = 5,
		/// <summary>The sequence of the first argument's elements.</summary>
		Sequence = 6,
		/// <summary>The ordered set of the first argument's elements.</summary>
		OrderedSet = 7,
		/// <summary>The sequence of the second argument's elements.</summary>
		SequenceArg2 = 8,
		/// <summary>The element type of the first argument, a list.</summary>
		ListElementType = 9,
		/// <summary>The type of an iteration's loop variable.</summary>
		CopyLoopVar = 10,
		/// <summary>The common numeric type of the first two arguments.</summary>
		Common1MinesForPoints = 11,
		/// <summary>The common numeric type of the second and third arguments.</summary>
		Common2MinesForPoints = 12,
		/// <summary>The type of the first argument.</summary>
		TypeOfFirstArg = 13,
		/// <summary>The classifier named by the second argument, a type literal.</summary>
		CopyClassifierArgB = 14,
		/// <summary>The collection of the classifier named by the first argument.</summary>
		CollectionClassifier = 15,
		/// <summary>The class named by the first argument.</summary>
		ClassifierAArgsClass = 16,
		/// <summary>The classifier named by the first argument.</summary>
		ClassifierAArgsStructured = 17,
		/// <summary>The collection of the classifier named by the second argument.</summary>
		ClassifierArgB = 18,
		/// <summary>Boolean, for two values that can be compared.</summary>
		CommonMatch = 19,
		/// <summary>Asked of the operation itself (CalculateReturnType).</summary>
		RunTimeCalculatedForTypeOps = 20,

		/// <summary>Same as ListElementType.</summary>
		DeduceElementType = ListElementType,
		/// <summary>Same as LargestTypeOfFirstTwo: the type of the left side.</summary>
		DeduceSame = LargestTypeOfFirstTwo,
		/// <summary>Same as TypeOfFirstArg.</summary>
		DeduceLeft = TypeOfFirstArg,
		/// <summary>Same as TypeOfFirstArg.</summary>
		FirstParameterType = TypeOfFirstArg,
		/// <summary>Same as ClassifierAArgsClass: an object of the class named by the type literal.</summary>
		ClassifierLiteral = ClassifierAArgsClass
	}
}
