namespace Configurer.CommonObjects.Options
{
    /// <summary>
    /// A mark on a parameter that tells what the parameter is for.
    /// </summary>
    public interface IOption
    {
    }

    /// <summary>
    /// The parameter's identifier in the device's configuration file, used instead of its
    /// communication id for devices described by a file.
    /// </summary>
    public class AdditionalIdOption : IOption
    {
        public AdditionalIdOption(object id)
        {
            Id = id;
        }

        public object Id { get; }
    }

    // Options known to the device serialization (Device.KnownTypes); they carry no data here.
    public class CommunicationOption : IOption { }
    public class NetworkCommunicationOption : IOption { }
    public class UARTCommunicationOption : IOption { }
    public class CurrentIpAddressOption : IOption { }
    public class CurrentTcpPortOption : IOption { }
    public class CommunicationConfigurationOption : IOption { }
    public class UniversalGatewayRoutesCountOption : IOption { }
    public class UniversalGatewayRouteOption : IOption { }
    public class UniversalGatewayModeOption : IOption { }
    public class NetworkCommunicationConfigurationOption : IOption { }
    public class TimeSettingsOption : IOption { }
    public class ArchivingPeriodOption : IOption { }
    public class ArchiveFilesAmountOption : IOption { }
    public class ArchiveVolumeOption : IOption { }
    public class ArchiveOption : IOption { }
}
