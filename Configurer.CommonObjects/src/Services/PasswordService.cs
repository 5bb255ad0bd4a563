using Configurer.CommonObjects.CommunicationClasses;

namespace Configurer.CommonObjects.Services
{
    /// <summary>
    /// Keeps the password the user entered for the device in this session.
    /// </summary>
    public interface IPasswordService : IDeviceService
    {
        string CurrentSessionPassword { get; set; }
    }

    public class PasswordService : IPasswordService
    {
        public string CurrentSessionPassword { get; set; }
    }
}
