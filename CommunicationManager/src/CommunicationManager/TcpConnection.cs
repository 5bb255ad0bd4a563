/*
 * Pooled TCP connection keyed by the IP text plus the port. Its idle timer closes the TcpClient
 * after 1500 ms unused and raises Closed. Writes and counted reads race the stream operation against
 * a delay of WriteTimeout or ReadTimeout; the parameterless read uses the stream's ReadTimeout.
 * They never throw but write exceptions to the console, and
 * reads return a one-byte array whenever the read did not finish in time or failed.
 */
using System;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Timers;

namespace CommunicationManager
{
    public sealed class TcpConnection : Connection
    {
        private readonly string _ip;
        private readonly int _port;

        public TcpConnection(TcpClient transport, string ip, int port)
		{
            _ip = ip;
            _port = port;

		    CloseConnectionTimer.Interval = 1500;

			Transport = transport;


            ReadTimeout = TimeSpan.FromMilliseconds(1500);
            WriteTimeout = TimeSpan.FromMilliseconds(500);
        }

        public TcpClient Transport { get; }

        /// <summary>
        /// Address and port are joined without a separator, matching the key that CommunicationPool
        /// builds from the address and port.
        /// </summary>
        internal override string Name => $"{_ip}{_port}";

        protected sealed override void OnCloseConnectionTimerElapsed(object sender, ElapsedEventArgs elapsedEventArgs)
        {
            try
            {
                CloseConnectionTimer.Elapsed -= OnCloseConnectionTimerElapsed;
                CloseConnectionTimer.Stop();
                Transport.Close();
            }
            finally
            {
                OnClosed();
            }
        }

        public override async Task WriteDataAsync(byte[] message)
        {
            try
            {

                var stream = Transport.GetStream();
                if (stream.CanWrite)
                {
                    var count = message.Length;
                    var offset = 0;
                    var writeTask = stream.WriteAsync(message, offset, count);
                    // The delay uses the configured WriteTimeout. When the delay wins, the method
                    // returns without reporting anything.
                    var timeoutTask = Task.Delay(WriteTimeout);

                    if (await Task.WhenAny(writeTask, timeoutTask) == writeTask)
                        await writeTask;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }

        public override async Task<byte[]> ReadDataAsync()
        {
            try
            {
                var stream = Transport.GetStream();
                if (stream.CanRead)
                {
                    // Available counts bytes already received, so when none are pending the buffer
                    // has length zero.
                    var count = Transport.Available;
                    var buffer = new byte[count];
                    var offset = 0;
                    var readTask = stream.ReadAsync(buffer, offset, count);
                    var timeoutTask = Task.Delay(stream.ReadTimeout);

                    if (await Task.WhenAny(readTask, timeoutTask) == readTask)
                    {
                        await readTask;
                        return buffer;
                    }

                    // A timeout, an unreadable stream and any exception all return a one-byte
                    // array.
                    return new byte[1];
                }
                return new byte[1];
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                return new byte[1];
            }
        }

        public override async Task<byte[]> ReadDataAsync(int count)
        {
            try
            {
                var stream = Transport.GetStream();
                if (stream.CanRead)
                {
                    // A count of zero or less falls back to the bytes already available, as the
                    // parameterless overload does. Example: count 0 with 12 bytes waiting reads
                    // into a 12-byte buffer.
                    var trueCount = count > 0 ? count : Transport.Available;
                    var buffer = new byte[trueCount];
                    var offset = 0;
                    var read = 0;
                    var timeoutTask = Task.Delay(ReadTimeout);

                    while (read < trueCount)
                    {
                        var readTask = stream.ReadAsync(buffer, offset + read, trueCount - read);
                        if (await Task.WhenAny(readTask, timeoutTask) != readTask)
                            return new byte[1];

                        var received = await readTask;
                        if (received == 0)
                            return new byte[1];
                        read += received;
                    }

                    return buffer;
                }
                return new byte[1];
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                return new byte[1];
            }
        }
    }
}
