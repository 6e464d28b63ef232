/*
 * Defines a serializable exception whose message-taking constructors wrap the caller's text
 * between two strings from App.StringTable.
 */
using System;
using System.Runtime.Serialization;

namespace App.Shared
{
    [Serializable]
    public class PortException : Exception
    {
        /// <summary>
        /// No wrapping happens here, so Message is the base Exception default.
        /// </summary>
        public PortException()
        {
        }

        /// <summary>
        /// Message is CachedText156(), then the argument, then CachedText157(). The inner-exception
        /// overload below builds it the same way.
        /// </summary>
        public PortException(string message) : base(App.StringTable.CachedText156() + message + App.StringTable.CachedText157())
        {
        }

        public PortException(string message, Exception innerException) : base(App.StringTable.CachedText156() + message + App.StringTable.CachedText157(), innerException)
        {
        }

        /// <summary>
        /// Used during deserialization to restore the already-wrapped message from
        /// SerializationInfo.
        /// </summary>
        protected PortException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
