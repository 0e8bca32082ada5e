using System;
using System.Globalization;
using Eco.Exceptions;

namespace Eco.FrameworkImpl.Ocl
{
    /// <summary>
    /// An error in an OCL expression, found while checking or evaluating it. The message starts
    /// with the position in the expression ("pos:text") where one is known.
    /// </summary>
    [Serializable]
    public class EBoldOCLError : EcoException
    {
        public EBoldOCLError(string message)
            : base(message)
        {
        }

        public EBoldOCLError(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// The message formatted with args in the invariant culture.
        /// </summary>
        protected static string Format(string fmt, object[] args)
        {
            return string.Format(CultureInfo.InvariantCulture, fmt, args);
        }
    }
}
