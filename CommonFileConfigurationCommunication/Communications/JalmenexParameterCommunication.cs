using CommonFileConfigurationCommunication.Communications.JalmenexConverters;
using Configurer.CommonObjects.CommunicationClasses;

namespace CommonFileConfigurationCommunication.Communications
{
    /// <summary>
    /// How a parameter of a Jalmenex-protocol device is reached: by the hash of its name, on a
    /// channel and, for an indexed parameter, at an index. The hash identifies the parameter.
    /// </summary>
    public class JalmenexParameterCommunication : IParametersCommunication
    {
        public JalmenexParameterCommunication(string hash, int channelIndex, ushort? index, JalmenexConverter converter)
        {
            Hash = hash;
            ChannelIndex = channelIndex;
            Index = index;
            Converter = converter;
        }

        public object Id => Hash;

        public string Hash { get; }

        public int ChannelIndex { get; }

        public ushort? Index { get; }

        public JalmenexConverter Converter { get; }
    }
}
