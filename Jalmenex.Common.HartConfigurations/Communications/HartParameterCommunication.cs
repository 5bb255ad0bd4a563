using Configurer.CommonObjects.CommunicationClasses;
using Jalmenex.CommonConfiguration.Communications;

namespace Jalmenex.Common.HartConfigurations.Communications
{
    /// <summary>
    /// How a parameter of a HART device is read: the read function (a <see cref="HartReadCommand"/>
    /// name) and the value of its reply.
    /// </summary>
    public class HartParameterCommunication : IParametersCommunication
    {
        public HartParameterCommunication(object id, string readFunctionName, HartParameter readParameter)
        {
            Id = id;
            ReadFunctionName = readFunctionName;
            ReadParameter = readParameter;
        }

        public object Id { get; }

        public string ReadFunctionName { get; }

        public HartParameter ReadParameter { get; }
    }
}
