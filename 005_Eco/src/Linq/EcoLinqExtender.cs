using System;
using System.Linq;
using System.Linq.Expressions;
using System.Text.RegularExpressions;

using Eco.Handles; // Though not necessary added to provide extensions directly onto EcoSpace
using Eco.ObjectRepresentation;
using Eco.ObjectImplementation;
using Eco.FrameworkImpl.Ocl;

namespace Eco.Linq
{
    public static class EcoLinqExtender
    {
        #region Extensions for IPSQuery

        /// <summary>
        /// The returned query is marked for evaluation in the persistence layer rather than against
        /// objects already loaded in memory.
        /// </summary>
        public static EcoQuery<T> PSQuery<T>(this IEcoServiceProvider sp) where T : class, IEcoObject
        {
            return new EcoQuery<T>(sp) { InPS = true };
        }

        public static EcoQuery<T> PSQuery<T>(this IEcoServiceProvider sp, IEcoList<T> context) where T : class, IEcoObject
        {
            // This overload ignores the provider argument and scopes the query to the given list.
            return new EcoQuery<T>(context.AsIObjectList) { InPS = true };
        }


        #endregion Extensions for IPSQuery

        #region Extensions for MemQuery (IQueryable)

        /// <summary>
        /// Creates a in-memory queryable instance of a query - an EcoQuery instance
        /// </summary>
        public static EcoQuery<T> MemQuery<T>(this IEcoServiceProvider sp) where T:class, IEcoObject
        {
            // Evaluated against objects already in memory; the persistence layer is not consulted.
            return new EcoQuery<T>(sp) { InPS = false };
        }

        #endregion

        #region SQLLike implementation

        /// <summary>
        /// Implementation of SQL like operator - but you need to escape any regex characters
        /// first.
        /// </summary>
        public static bool SqlLike(this string s, string pattern)
        {
            // A new Regex is built on every call, so the pattern is converted and compiled each
            // time; cache it in the caller when matching many strings.
            Regex rx = new Regex(SymbolImplementationUtils.FixSQLRegExp(pattern));
            return rx.IsMatch(s);
        }

        /// <summary>
        /// Implementation of SQL like operator - but you need to escape any regex characters
        /// first.
        /// </summary>
        public static bool SqlLikeCaseInsensitive(this string s, string pattern)
        {
            // Same as SqlLike, except that letter case is ignored when matching.
            Regex rx = new Regex(SymbolImplementationUtils.FixSQLRegExp(pattern), RegexOptions.IgnoreCase);
            return rx.IsMatch(s);
        }

        #endregion SQLLike implementation
    }

    #region ProviderException (exception thrown by the linq provider)


    /// <summary>
    /// Exception thrown by EcoQueryProvider when exceptionHelper detects problems in the 
    /// processing of the linq query. Typically there is support is some places for
    /// operators that are not (yet) supported.
    /// </summary>
    public class ProviderException : Exception
    {
        /// <summary>
        /// Wraps the underlying failure as the inner exception so the original cause stays
        /// reachable.
        /// </summary>
        public ProviderException(string message, Exception ex) : base(message, ex)       { }
        public ProviderException(string message) : base(message)       { }
    }
    #endregion

}
