namespace Jalmenex.Common.HartConfigurations.Auxiliary
{
    /// <summary>
    /// Whether the parameters of a HART device that are read with the same command share one
    /// reply, so that the command is sent once per poll.
    /// </summary>
    public class SharedReadBuffer
    {
        public SharedReadBuffer(bool isShared)
        {
            IsShared = isShared;
        }

        public bool IsShared { get; }
    }
}
