using System;

namespace Eco.FrameworkImpl.Ocl
{
    /// <summary>
    /// An expression that is wrong: a syntax error, an unknown name or a call that does not fit.
    /// Checking stops at the first one.
    /// </summary>
    [Serializable]
    public class EBoldOCLAbort : EBoldOCLError
    {
        public EBoldOCLAbort(string message)
            : base(message)
        {
        }

        /// <summary>
        /// The exception with the message formatted from fmt and args.
        /// </summary>
        public static EBoldOCLAbort CreateFmt(string fmt, params object[] args)
        {
            return new EBoldOCLAbort(Format(fmt, args));
        }
    }
}
