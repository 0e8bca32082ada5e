using System;
using System.Globalization;

namespace Eco.UmlRt.Impl
{
	/// <summary>
	/// Installs the standard conversions between the numeric simple types of a type system: an
	/// assignment conversion where C# converts implicitly (int to long or double, float to double,
	/// ...), and a cast conversion the other way. Only types that the model uses are joined.
	/// </summary>
	public static class StdTypeConverterInstaller
	{
		/// <summary>
		/// Converts a value with Convert.ChangeType in the invariant culture.
		/// </summary>
		sealed class ChangeTypeConverter : ITypeConverter
		{
			readonly Type m_ToType;

			public ChangeTypeConverter(Type toType)
			{
				m_ToType = toType;
			}

			public object Convert(object value)
			{
				if (value == null)
					return null;
				return System.Convert.ChangeType(value, m_ToType, CultureInfo.InvariantCulture);
			}
		}

		static readonly Type[] c_NumericTypes = new Type[] {
			typeof(sbyte), typeof(byte), typeof(short), typeof(ushort), typeof(int), typeof(uint),
			typeof(long), typeof(ulong), typeof(float), typeof(double), typeof(decimal) };

		/// <summary>
		/// Whether C# converts a value of one numeric type to the other implicitly.
		/// </summary>
		static bool IsImplicit(Type from, Type to)
		{
			switch (Type.GetTypeCode(from))
			{
				case TypeCode.SByte: return to == typeof(short) || to == typeof(int) || to == typeof(long) || to == typeof(float) || to == typeof(double) || to == typeof(decimal);
				case TypeCode.Byte: return to != typeof(sbyte);
				case TypeCode.Int16: return to == typeof(int) || to == typeof(long) || to == typeof(float) || to == typeof(double) || to == typeof(decimal);
				case TypeCode.UInt16: return to == typeof(int) || to == typeof(uint) || to == typeof(long) || to == typeof(ulong) || to == typeof(float) || to == typeof(double) || to == typeof(decimal);
				case TypeCode.Int32: return to == typeof(long) || to == typeof(float) || to == typeof(double) || to == typeof(decimal);
				case TypeCode.UInt32: return to == typeof(long) || to == typeof(ulong) || to == typeof(float) || to == typeof(double) || to == typeof(decimal);
				case TypeCode.Int64:
				case TypeCode.UInt64: return to == typeof(float) || to == typeof(double) || to == typeof(decimal);
				case TypeCode.Single: return to == typeof(double);
				default: return false;
			}
		}

		public static void Install(EcoTypeSystem typeSystem)
		{
			foreach (Type from in c_NumericTypes)
			{
				if (typeSystem.SimpleTypes[from] == null)
					continue;
				foreach (Type to in c_NumericTypes)
				{
					if (from == to || typeSystem.SimpleTypes[to] == null)
						continue;
					if (IsImplicit(from, to))
						typeSystem.InstallAssignConverter(from, to, new ChangeTypeConverter(to));
					else
						typeSystem.InstallConverter(from, to, new ChangeTypeConverter(to));
				}
			}
		}
	}
}
