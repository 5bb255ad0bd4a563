using System.Collections.Generic;
using Configurer.CommonObjects.ConfigurationClasses;

namespace Configurer.CommonObjects.CommunicationClasses
{
    /// <summary>
    /// Outcome of a read or write: which parameters and attributes went through and which failed.
    /// </summary>
    public class ReadWriteResult
    {
        /// <summary>
        /// A result where nothing failed.
        /// </summary>
        public ReadWriteResult(List<Parameter> updatedParameters, string message)
            : this(updatedParameters, new List<Parameter>(), ReadWriteStatus.Success, message)
        {
        }

        public ReadWriteResult(List<Parameter> updatedParameters, List<Parameter> failedParameters, ReadWriteStatus status, string message)
        {
            UpdatedParameters = updatedParameters;
            FailedParameters = failedParameters;
            Status = status;
            Message = message;
        }

        public List<Parameter> UpdatedParameters { get; }

        public List<Parameter> FailedParameters { get; }

        public List<Attribute> UpdatedAttributes { get; set; } = new List<Attribute>();

        public List<Attribute> FailedAttributes { get; set; } = new List<Attribute>();

        public ReadWriteStatus Status { get; set; }

        public string Message { get; }
    }
}
