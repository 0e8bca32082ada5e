/*
 * Supplies the arithmetic and list aggregation routines behind OCL expressions, as static
 * overloads for int, long, double, decimal, DateTime and TimeSpan so that a caller can pick one by
 * operand type. The op_ names match the names C# gives its operator methods. Binary arithmetic
 * keeps the operand type, except division, whose overloads all return double. The aggregates walk
 * an IList once, and for an empty list they return zero, 1 January of year 1 or a zero TimeSpan
 * instead of failing. No state is shared between calls.
 */
using System;
using System.Collections.Generic;

namespace Eco.Ocl.Support
{
  public class OclPsStandardOperations
  {
    public static int op_Addition(int a, int b)
    {
      return a + b;
    }

    public static long op_Addition(long a, long b)
    {
      return a + b;
    }

    public static double op_Addition(double a, double b)
    {
      return a + b;
    }

    public static int op_Subtraction(int a, int b)
    {
      return a - b;
    }

    public static long op_Subtraction(long a, long b)
    {
      return a - b;
    }

    public static double op_Subtraction(double a, double b)
    {
      return a - b;
    }

    public static int op_Multiply(int a, int b)
    {
      return a * b;
    }

    public static long op_Multiply(long a, long b)
    {
      return a * b;
    }

    public static double op_Multiply(double a, double b)
    {
      return a * b;
    }

    /// <summary>
    /// Both operands are widened to double before dividing, so 7 / 2 gives 3.5 rather than the
    /// integer 3. A zero divisor gives infinity or NaN instead of a DivideByZeroException.
    /// </summary>
    public static double op_Division(int a, int b)
    {
      return ((double)a) / ((double)b);
    }

    public static double op_Division(long a, long b)
    {
      return ((double)a) / ((double)b);
    }

    public static double op_Division(double a, double b)
    {
      return a / b;
    }

    public static int op_UnaryNegation(int b)
    {
      return -b;
    }

    public static long op_UnaryNegation(long b)
    {
      return -b;
    }

    public static double op_UnaryNegation(double b)
    {
      return -b;
    }

    public static int minValue(IList<int> list)
    {
      // Seeding with the first element rather than int.MaxValue lets a list like [5, 3, 8] start
      // at 5 and fall to 3. That element is compared with itself once on the first pass, which
      // changes nothing. An empty list skips the loop and yields 0.
      int result = list.Count > 0? list[0] : 0;
      foreach (int i in list)
      {
        result = Math.Min(i, result);
      }
      return result;
    }

    public static long minValue(IList<long> list)
    {
      long result = list.Count > 0 ? list[0] : 0;
      foreach(long l in list)
      {
        result = Math.Min(l, result);
      }
      return result;
    }

    public static double minValue(IList<double> list)
    {
      double result = list.Count > 0 ? list[0] : 0;
      foreach(double d in list)
      {
        result = Math.Min(d, result);
      }
      return result;
    }

    public static decimal minValue(IList<decimal> list)
    {
      decimal result = list.Count > 0 ? list[0] : 0;
      foreach(decimal d in list)
      {
        result = Math.Min(d, result);
      }
      return result;
    }

    public static DateTime minValue(IList<DateTime> list)
    {
      // DateTime is not passed to Math.Min here, so the loop compares with < directly. An empty
      // list yields 1 January of year 1, which equals DateTime.MinValue.
      DateTime result = list.Count > 0 ? list[0] : new DateTime(1, 1, 1);
      foreach(DateTime d in list)
      {
        if(d < result)
        {
          result = d;
        }
      }
      return result;
    }

    public static TimeSpan minValue(IList<TimeSpan> list)
    {
      TimeSpan result = list.Count > 0 ? list[0] : new TimeSpan();
      foreach(TimeSpan ts in list)
      {
        if(ts < result)
        {
          result = ts;
        }
      }
      return result;
    }

    public static int maxValue(IList<int> list)
    {
      // Uses the same seeding as minValue, so [5, 3, 8] starts at 5 and rises to 8.
      int result = list.Count > 0 ? list[0] : 0;
      foreach(int i in list)
      {
        result = Math.Max(i, result);
      }
      return result;
    }

    public static long maxValue(IList<long> list)
    {
      long result = list.Count > 0 ? list[0] : 0;
      foreach(long l in list)
      {
        result = Math.Max(l, result);
      }
      return result;
    }

    public static double maxValue(IList<double> list)
    {
      double result = list.Count > 0 ? list[0] : 0;
      foreach(double d in list)
      {
        result = Math.Max(d, result);
      }
      return result;
    }

    public static decimal maxValue(IList<decimal> list)
    {
      decimal result = list.Count > 0 ? list[0] : 0;
      foreach(decimal d in list)
      {
        result = Math.Max(d, result);
      }
      return result;
    }

    public static DateTime maxValue(IList<DateTime> list)
    {
      DateTime result = list.Count > 0 ? list[0] : new DateTime(1, 1, 1);
      foreach(DateTime d in list)
      {
        if(d > result)
        {
          result = d;
        }
      }
      return result;
    }

    public static TimeSpan maxValue(IList<TimeSpan> list)
    {
      TimeSpan result = list.Count > 0 ? list[0] : new TimeSpan();
      foreach(TimeSpan ts in list)
      {
        if(ts > result)
        {
          result = ts;
        }
      }
      return result;
    }

    public static decimal average(IList<decimal> list)
    {
      // Returns 0 for an empty list rather than dividing by a zero count.
      if(list.Count == 0)
      {
        return 0;
      }
      decimal average = 0;
      foreach(decimal d in list)
      {
        average += d;
      }
      return average / (decimal)list.Count;
    }

    public static double average(IList<double> list)
    {
      if(list.Count == 0)
      {
        return 0;
      }
      double average = 0;
      foreach(double d in list)
      {
        average += d;
      }
      return average / list.Count;
    }

    public static double average(IList<int> list)
    {
      if(list.Count == 0)
      {
        return 0;
      }
      // Summing into a double means a large total does not overflow int. [1, 2] gives 3.0 / 2 =
      // 1.5, where integer division would give 1.
      double average = 0;
      foreach(int d in list)
      {
        average += d;
      }
      return average / list.Count;
    }

    public static double average(IList<long> list)
    {
      if(list.Count == 0)
      {
        return 0;
      }
      // The total is kept as a long, and only the final quotient is taken in double.
      long average = 0;
      foreach(long d in list)
      {
        average += d;
      }
      return ((double)average) / ((double)list.Count);
    }

    public static int sum(IList<int> list)
    {
      // An empty list returns the initial 0.
      int sum = 0;
      foreach(int i in list)
      {
        sum += i;
      }
      return sum;
    }

    public static double sum(IList<double> list)
    {
      double sum = 0;
      foreach(double d in list)
      {
        sum += d;
      }
      return sum;
    }

    public static long sum(IList<long> list)
    {
      long sum = 0;
      foreach(long l in list)
      {
        sum += l;
      }
      return sum;
    }

    public static decimal sum(IList<decimal> list)
    {
      decimal sum = 0;
      foreach(decimal d in list)
      {
        sum += d;
      }
      return sum;
    }
  }
}
