/*
 * Raw byte channel of a pooled connection: what a caller that holds a TcpConnection or a
 * SerialConnection from CommunicationPool reads and writes through.
 */
using System.Threading.Tasks;

namespace CommunicationManager
{
    public interface IConnection
    {
        Task WriteDataAsync(byte[] message);

        Task<byte[]> ReadDataAsync();

        Task<byte[]> ReadDataAsync(int count);
    }
}
