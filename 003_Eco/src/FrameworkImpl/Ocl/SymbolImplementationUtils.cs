/*
 * Shared helpers for OCL operations. CompareNodes orders two operation parameters after converting
 * them to a common type. FixSQLRegExp turns an SQL LIKE pattern into an anchored .NET regular
 * expression.
 */
using System;
using Eco.Ocl.Support;
using Eco.ObjectRepresentation;

namespace Eco.FrameworkImpl.Ocl
{
    public class SymbolImplementationUtils
    {
        public static Int32 CompareNodes(IOclOperationParameters __Params, IOclOperationSupport Support)
        {
            Object Elem1, Elem2;
            Eco.Ocl.Support.IOclType type1 = __Params.Values[0].OclType;
            Eco.Ocl.Support.IOclType type2 = __Params.Values[1].OclType;

            // If the types differ, the value whose type conforms to the other's is converted to
            // that other type. If neither conforms, an error is thrown.
            if (type1 == type2)
            {
                Elem1 = __Params.Values[0].Element.AsObject;
                Elem2 = __Params.Values[1].Element.AsObject;
            }
            else if (type1.ConformsTo(type2))
            {
                Elem1 = Support.ConvertElement(type2, __Params.Values[0].Element);
                Elem2 = __Params.Values[1].Element.AsObject;
            }
            else if (type2.ConformsTo(type1))
            {
                Elem1 = __Params.Values[0].Element.AsObject;
                Elem2 = Support.ConvertElement(type1, __Params.Values[1].Element);
            }
            else
            {
                throw new EBoldOCLError(String.Format("Types {0} and {1} do not conform", type1.Name(), type2.Name()));
            }
            // A null first value sorts before any non-null, and two nulls compare equal. A null
            // second value is left to CompareTo.
            if (Elem1 == null)
                return ((Elem2 == null) ? (0) : (-1));
            IComparable lComparable = Elem1 as IComparable;

            if (lComparable == null)
                throw new EBoldOCLError(String.Format("OCL evaluator tried to compare values not implementing IComparable ({0})", Elem1.GetType().Name));
            return lComparable.CompareTo(Elem2);
        }

        public static String FixSQLRegExp(String S)
        {
            // Escaping first keeps regex metacharacters literal. Then % becomes .* and _ becomes a
            // single-character dot. For example, "5.0_%" becomes "^5\.0..*$", so the whole string
            // must match.
            String lResult = System.Text.RegularExpressions.Regex.Escape(S).Replace("%", ".*");
            lResult = "^" + lResult.Replace('_', '.') + "$";
            return lResult;
        }
    }
}
