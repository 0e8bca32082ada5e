using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.UmlRt;

namespace Eco.Ocl.Support
{
	/// <summary>
	/// What operations are given when installed: the model and the basic OCL types, the making
	/// and reading of values, and the services of the EcoSpace.
	/// </summary>
	public interface IOclOperationSupport
	{
		/// <summary>
		/// The type system the expressions are over.
		/// </summary>
		IEcoTypeSystem Model { get; }

		/// <summary>
		/// The type every type conforms to.
		/// </summary>
		IOclType AnyType { get; }

		/// <summary>
		/// The type of type literals.
		/// </summary>
		IOclType TypeType { get; }

		/// <summary>Boolean.</summary>
		IOclType BooleanType { get; }

		/// <summary>Integer (System.Int32).</summary>
		IOclType IntegerType { get; }

		/// <summary>System.Int64.</summary>
		IOclType Int64Type { get; }

		/// <summary>Real (System.Double).</summary>
		IOclType RealType { get; }

		/// <summary>String.</summary>
		IOclType StringType { get; }

		/// <summary>System.DateTime.</summary>
		IOclType DateTimeType { get; }

		/// <summary>System.TimeSpan.</summary>
		IOclType TimeSpanType { get; }

		/// <summary>
		/// The type of an enumeration literal whose enumeration is not known yet.
		/// </summary>
		IOclType EnumLiteralType { get; }

		/// <summary>
		/// The type every class conforms to.
		/// </summary>
		IOclType ObjectType { get; }

		/// <summary>
		/// The collection every collection conforms to.
		/// </summary>
		IOclType ListType { get; }

		/// <summary>A collection of String.</summary>
		IOclType StringListType { get; }

		/// <summary>A collection of System.TimeSpan.</summary>
		IOclType TimeSpanListType { get; }

		/// <summary>
		/// The OCL type of a classifier of the model.
		/// </summary>
		IOclType GetOclTypeFor(IClassifier classifier);

		/// <summary>
		/// A new constant of the type holding the value.
		/// </summary>
		IElement CreateNewConstant(IOclType type, object value);

		/// <summary>
		/// A new variable of the type, with the type's default value (an empty list for a list).
		/// </summary>
		IElement CreateNewVariable(IOclType type);

		/// <summary>
		/// The value of the element as an object of the type (null for a null element).
		/// </summary>
		object ConvertElement(IOclType type, IElement element);

		/// <summary>
		/// Sets a new Boolean constant as the owned element of result.
		/// </summary>
		void MakeNewBoolean(IOclValue result, bool value);

		/// <summary>
		/// The value's element as a list; null when it holds none.
		/// </summary>
		IElementCollection GetAsList(IOclValue value);

		/// <summary>
		/// The value's element as an integer.
		/// </summary>
		int GetAsInteger(IOclValue value);

		/// <summary>
		/// The services of the EcoSpace; null when the expressions are over values only.
		/// </summary>
		IEcoServiceProvider ServiceProvider { get; }

		/// <summary>
		/// Makes the constants, variables and lists.
		/// </summary>
		IVariableFactoryService VariableFactory { get; }

		/// <summary>
		/// The OCL service of the EcoSpace.
		/// </summary>
		IOclService OclService { get; }

		/// <summary>
		/// The extent service of the EcoSpace.
		/// </summary>
		IExtentService ExtentService { get; }
	}
}
