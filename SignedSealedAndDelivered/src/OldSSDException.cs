using System;

namespace SignedSealedAndDelivered
{
    /// <summary>
    /// Thrown for a vault file written by an older version of the software. The message is also
    /// kept in Data["Message"].
    /// </summary>
    internal class OldSSDException : Exception
    {
        internal OldSSDException(string message)
            : base(message)
        {
            this.Data["Message"] = message;
        }
    }
}
