/*
 * Supplies three WPF conversion helpers. BindingConvertor turns a BindingExpression into the
 * Binding that produced it whenever a MarkupExtension is requested. EditorHelper attaches a type
 * converter to any type at run time, without changing that type's declaration. FlowTextConverter
 * builds a read-only, unpadded FlowDocument from a stored string.
 */
using System;
using System.Text;
using System.IO;
using System.ComponentModel;
using Eco.Report;
using System.Windows.Documents;

namespace Eco.Report
{
	class BindingConvertor : System.Windows.ExpressionConverter
	{
		/// <summary>
		/// Only MarkupExtension counts as a convertible target here; every other destination
		/// returns false without consulting the base converter.
		/// </summary>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(System.Windows.Markup.MarkupExtension))
				return true;
			else
				return false;
		}

		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(System.Windows.Markup.MarkupExtension))
			{
				// A value that is not a BindingExpression, including null, ends the conversion
				// with an exception.
				System.Windows.Data.BindingExpression be = value as System.Windows.Data.BindingExpression;
				if (be == null)
				{
					throw new Exception();
				}
				else
				{
					return be.ParentBinding;
				}
			}
			else
			{
				return base.ConvertTo(context, culture, value, destinationType);
			}
		}
	}

	static class EditorHelper
	{
		public static void Register<T, TConverter>()
		{
			// After this call, TypeDescriptor.GetConverter(typeof(T)) yields TConverter; nothing
			// here checks that TConverter derives from TypeConverter.
			TypeDescriptor.AddAttributes(typeof(T), new Attribute[] { new TypeConverterAttribute(typeof(TConverter)) });
		}
	}


	/// <summary>
	/// One-way converter from a stored string to a read-only FlowDocument that is loaded as
	/// XamlPackage from Base64 text, or as Xaml otherwise.
	/// </summary>
	public class FlowTextConverter : System.Windows.Data.IValueConverter
	{

		public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			FlowDocument fd = new FlowDocument();
			fd.PagePadding = new System.Windows.Thickness(0);
			fd.Focusable = false;
			fd.IsEnabled = false;

			// The range spans the whole empty document, so Load fills the entire document.
			TextRange range = new TextRange(fd.ContentStart, fd.ContentEnd);
			System.IO.MemoryStream stream = new System.IO.MemoryStream();

			bool done = false;
			string format = System.Windows.DataFormats.XamlPackage;
			byte[] theBytes;
			try
			{
				// Any failure here, such as text that is not valid Base64, leaves done false and
				// the bytes are read as UTF-8 Xaml instead.
				theBytes = System.Convert.FromBase64String(((string)value));
				stream.Write(theBytes, 0, theBytes.Length);
				done = true;
			}
			catch { }

			if (!done)
			{
				UTF8Encoding encoding = new UTF8Encoding();
				theBytes = encoding.GetBytes(((string)value));
				format = System.Windows.DataFormats.Xaml;
				stream.Write(theBytes, 0, theBytes.Length);
				done = true;
			}

			stream.Flush();
			// Rewinding is needed because the writes left the position at the end, where Load
			// would find nothing.
			stream.Position = 0;
			// Decoded bytes that are not a valid XamlPackage throw here rather than falling back
			// to Xaml.
			range.Load(stream, format);
			return fd;
		}

		public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new System.NotImplementedException();
		}

	}

}
