/*
 * Lets a service be handed the device communication it works through.
 */
using CommonMxCommunication.Communications;

namespace CommonMxCommunication.Services
{
    public interface ICommunicationRequiredService
    {
        MxDeviceCommunication Communication { get; set; }
    }
}
