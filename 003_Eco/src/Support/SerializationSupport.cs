using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Eco.Support
{
	/// <summary>
	/// Writes and reads attribute values in a stream. The common .NET types are written in their
	/// own binary form, enums as their underlying value, and any other serializable value with the
	/// binary formatter. When null is allowed a flag comes first, so Read must be given the same
	/// type and allowNull as Write was.
	/// </summary>
	public static class SerializationSupport
	{
		/// <summary>
		/// Writes value, of the attribute type or null. Null for an attribute that does not allow
		/// it is read back as the type's default value.
		/// </summary>
		public static void Write(Stream target, object value, bool allowNull)
		{
			BinaryWriter writer = new BinaryWriter(target);
			if (allowNull)
			{
				writer.Write(value != null);
				if (value == null)
				{
					writer.Flush();
					return;
				}
			}
			if (value == null)
			{
				// No flag was written, so something must follow; the formatter writes null.
				writer.Write((byte)0);
				new BinaryFormatter().Serialize(target, new NullMarker());
				return;
			}
			Type type = value.GetType();
			if (type.IsEnum)
			{
				writer.Write((byte)1);
				writer.Write(Convert.ToInt64(value));
			}
			else if (value is string)
			{
				writer.Write((byte)2);
				writer.Write((string)value);
			}
			else if (value is int)
			{
				writer.Write((byte)3);
				writer.Write((int)value);
			}
			else if (value is bool)
			{
				writer.Write((byte)4);
				writer.Write((bool)value);
			}
			else if (value is double)
			{
				writer.Write((byte)5);
				writer.Write((double)value);
			}
			else if (value is decimal)
			{
				writer.Write((byte)6);
				writer.Write((decimal)value);
			}
			else if (value is DateTime)
			{
				writer.Write((byte)7);
				writer.Write(((DateTime)value).ToBinary());
			}
			else if (value is long)
			{
				writer.Write((byte)8);
				writer.Write((long)value);
			}
			else if (value is TimeSpan)
			{
				writer.Write((byte)9);
				writer.Write(((TimeSpan)value).Ticks);
			}
			else if (value is Guid)
			{
				writer.Write((byte)10);
				writer.Write(((Guid)value).ToByteArray());
			}
			else if (value is byte[])
			{
				writer.Write((byte)11);
				writer.Write(((byte[])value).Length);
				writer.Write((byte[])value);
			}
			else
			{
				writer.Write((byte)0);
				writer.Flush();
				new BinaryFormatter().Serialize(target, value);
				return;
			}
			writer.Flush();
		}

		/// <summary>
		/// Reads a value written by Write for an attribute of the given type.
		/// </summary>
		public static object Read(Stream source, Type type, bool allowNull)
		{
			BinaryReader reader = new BinaryReader(source);
			if (allowNull && !reader.ReadBoolean())
				return null;
			byte kind = reader.ReadByte();
			switch (kind)
			{
				case 1:
					{
						long raw = reader.ReadInt64();
						Type enumType = TypeSupport.StripNullable(type);
						return enumType != null && enumType.IsEnum ? Enum.ToObject(enumType, raw) : (object)raw;
					}
				case 2: return reader.ReadString();
				case 3: return reader.ReadInt32();
				case 4: return reader.ReadBoolean();
				case 5: return reader.ReadDouble();
				case 6: return reader.ReadDecimal();
				case 7: return DateTime.FromBinary(reader.ReadInt64());
				case 8: return reader.ReadInt64();
				case 9: return new TimeSpan(reader.ReadInt64());
				case 10: return new Guid(reader.ReadBytes(16));
				case 11: return reader.ReadBytes(reader.ReadInt32());
				default:
					{
						object value = new BinaryFormatter().Deserialize(source);
						if (value is NullMarker)
							return DefaultOf(type);
						return value;
					}
			}
		}

		private static object DefaultOf(Type type)
		{
			if (type != null && type.IsValueType)
				return Activator.CreateInstance(type);
			return null;
		}

		/// <summary>
		/// Stands for null written where no null flag is.
		/// </summary>
		[Serializable]
		private sealed class NullMarker
		{
		}
	}
}
