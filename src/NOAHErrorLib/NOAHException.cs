/*
 * Defines the NOAH error codes and an exception that carries one. Its message is the code's enum
 * name, for example LICENSE_EXPIRED.
 */
using System;

namespace NOAHErrorLib
{
    /// <summary>
    /// OK is the first member, so it has value 0 and is the default.
    /// </summary>
    public enum NOAHErrorType
    {
        OK,
        CANT_VALIDATE_LIC_FILE,
        NOAH_SYSTEM_NOT_DETECTED,
        LICENSE_EXPIRED,
        LICENSE_BLACKLISTED,
        NO_FREE_LICENSE
    }

    /// <summary>
    /// A failed NOAH check, carrying its error type
    /// </summary>
    [Serializable]
    public class NOAHException : Exception
    {
        public NOAHErrorType ErrorType { get; private set; }

        public NOAHException(NOAHErrorType errorType)
            : base(errorType.ToString())
        {
            ErrorType = errorType;
        }
    }
}
