/*
 * Exception raised when a named connection string entry cannot be found; its message is built by
 * inserting the entry name into a fixed template.
 */
using System;
using System.Runtime.Serialization;

namespace LDDC.Exceptions
{
    [Serializable]
    public class ConnectionEntryNotFoundException : Exception
    {
        /// <summary>
        /// Composite format with one slot, {0}, filled by the entry name, so for the name Main the
        /// message ends in "- Main".
        /// </summary>
        private const string ErrorMessage = @"Could not find the connection string with name - {0}";

        #region Constructors

        public ConnectionEntryNotFoundException() 
            : base()
        {

        }

        public ConnectionEntryNotFoundException(string entryName) 
            : base(string.Format(ErrorMessage, entryName))
        {

        }

        public ConnectionEntryNotFoundException(string entryName, Exception inner)
            : base(string.Format(ErrorMessage, entryName), inner)
        {

        }

        /// <summary>
        /// Serialization constructor that the base class uses when the exception is rebuilt from
        /// serialized data.
        /// </summary>
        protected ConnectionEntryNotFoundException(SerializationInfo info, StreamingContext context) 
            : base(info, context)
        {

        }

        #endregion
    }
}
