using System.Collections.Generic;
using Configurer.CommonObjects.ConfigurationClasses;

namespace Configurer.CommonObjects.Interfaces
{
    /// <summary>
    /// Something that may be locked with a password.
    /// </summary>
    public interface IPasswordProtected
    {
        bool IsPasswordProtected { get; }

        bool VerifyPassword(string password);
    }

    /// <summary>
    /// Something that holds device parameters.
    /// </summary>
    public interface IParametersRepository
    {
        IReadOnlyList<Parameter> AllDeviceParameters { get; }
    }

    /// <summary>
    /// A connection timeout setting.
    /// </summary>
    public interface ITimeout
    {
    }
}
