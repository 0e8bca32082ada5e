using System;

namespace Eco.FrameworkImpl.Ocl
{
    /// <summary>
    /// A state that the checker or evaluator should never reach, such as a variable missing from
    /// the environment.
    /// </summary>
    [Serializable]
    public class EBoldOCLInternalError : EBoldOCLError
    {
        public EBoldOCLInternalError(string message)
            : base(message)
        {
        }

        /// <summary>
        /// The exception with the message formatted from fmt and args.
        /// </summary>
        public static EBoldOCLInternalError CreateFmt(string fmt, params object[] args)
        {
            return new EBoldOCLInternalError(Format(fmt, args));
        }
    }
}
