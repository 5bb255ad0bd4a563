/*
 * Signals a version that cannot be handled; the container factories throw it for unknown versions.
 * AdditionalMessage stays null unless the two-string constructor or the setter fills it.
 */
using System;
using CommonMxCommunication.DeviceStructs;

namespace CommonMxCommunication.Exceptions
{
    public class VersionException : Exception
    {
        public string AdditionalMessage { get; set; }

        public VersionException(string message)
            : base(message)
        {

        }

        public VersionException(string message, string additionalMessage) 
            : base(message)
        {
            AdditionalMessage = additionalMessage;
        }
        
    }
}
