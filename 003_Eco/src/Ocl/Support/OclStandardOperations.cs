/*
 * Adds further OCL helper operations as static methods: string concatenation, decimal/double
 * conversion, TimeSpan totals, inclusive range tests and two ways of joining strings. The two
 * range tests carry attributes that point at help text held in resources. Each method works only
 * on its arguments.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Eco.Interfaces;
using Eco.UmlCodeAttributes;

namespace Eco.Ocl.Support
{
  public class OclStandardOperations
  {
    public static string op_Addition(string a, string b)
    {
      return a + b;
    }

    public static decimal toDecimal(double a)
    {
      // Convert.ToDecimal throws OverflowException for NaN, for infinity, or for a double outside
      // the decimal range.
      return Convert.ToDecimal(a);
    }

    public static double toDouble(decimal a)
    {
      return Convert.ToDouble(a);
    }

    public static TimeSpan sumTime(IList<TimeSpan> list)
    {
      TimeSpan result = TimeSpan.Zero;
      foreach(TimeSpan ts in list)
      {
        result += ts;
      }
      return result;
    }

    [EcoOclOperationResourcedHelpAttribute("Eco.Internal.BoldOclConst:OclHelpInDateRange")]
    public static bool inDateRange(DateTime dt, DateTime start, DateTime stop)
    {
      // Both bounds are inclusive. When start is later than stop, no value can pass both tests, so
      // the result is false.
      return (dt >= start) && (dt <= stop);
    }

    [EcoOclOperationResourcedHelpAttribute("Eco.Internal.BoldOclConst:OclHelpInTimeRange")]
    public static bool inTimeRange(TimeSpan ts, TimeSpan start, TimeSpan stop)
    {
      return (ts >= start) && (ts <= stop);
    }

    public static string asCommaList(IList<string> list)
    {
      StringBuilder sb = new StringBuilder();
      bool first = true;
      foreach(string str in list)
      {
        if(!first)
          sb.Append(", ");
        string result = str;
        first = false;
        bool quote = false;
        // An embedded quote is doubled and the item is quoted, so a"b becomes "a""b". Otherwise, a
        // comma, a line break or a leading or trailing space alone triggers quoting, in CSV style.
        if(result.Contains("\""))
        {
          result = result.Replace("\"", "\"\"");
          quote = true;
        }
        else if(result.Contains(",") || result.Contains(Environment.NewLine) || (result.StartsWith(" ")) || (result.EndsWith(" ")))
        {
          quote = true;
        }
        if(quote)
          sb.Append('\"');
        sb.Append(result);
        if(quote)
          sb.Append('\"');
      }
      return sb.ToString();
    }

    public static string asSeparatedList(IList<string> list, string separator)
    {
      StringBuilder sb = new StringBuilder();
      bool first = true;
      foreach(string str in list)
      {
        // The separator goes only between items, so [a, b, c] with "; " gives "a; b; c", and an
        // empty list gives an empty string.
        if(!first)
          sb.Append(separator);
        first = false;
        sb.Append(str);
      }
      return sb.ToString();
    }
  }
}
