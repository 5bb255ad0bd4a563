/*
 * Runs the static CommunicationPool against real local peers: TCP listeners on loopback and a
 * POSIX pseudo-terminal on the serial side. The tests cover exchanging bytes, reuse of released
 * connections, replacement of discarded or idle ones, a connect timeout, and reuse of a serial
 * connection with new framing settings. Each test that borrows a connection hands it back with
 * ReleaseConnection or DiscardCorruptedConnection before asserting.
 */
using System.IO.Ports;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using CommunicationManager;
using Xunit;

namespace Libraries.Tests
{
    /// <summary>
    /// CommunicationPool is static, so all its tests share one class and run one after another.
    /// TCP peers are listeners on 127.0.0.1; the serial peer is a pseudo-terminal of this machine.
    /// </summary>
    public class CommunicationPoolTests
    {
        [Fact]
        public async Task BorrowedTcpConnectionExchangesBytes()
        {
            using var peer = new TcpPeer();
            // The pool connects before the test accepts; the listener backlog holds the connection
            // until Accept takes it.
            var connection = await CommunicationPool.GetTcpConnection(IPAddress.Loopback, peer.Port);
            var server = (await peer.Accept()).GetStream();

            await connection.WriteDataAsync(new byte[] { 1, 2, 3 });
            var request = new byte[3];
            await server.ReadExactlyAsync(request);
            // The 2-byte read starts before any reply and must wait across two writes 100 ms
            // apart, so ReadDataAsync has to collect bytes until the count is reached rather than
            // return the first chunk.
            var reading = connection.ReadDataAsync(2);
            await server.WriteAsync(new byte[] { 9 });
            await Task.Delay(100);
            await server.WriteAsync(new byte[] { 8 });
            var answer = await reading;
            CommunicationPool.ReleaseConnection(connection);

            Assert.Equal(new byte[] { 1, 2, 3 }, request);
            Assert.Equal(new byte[] { 9, 8 }, answer);
        }

        /// <summary>
        /// A released connection comes back as the same object on the same socket; a discarded one
        /// is replaced by a new object with a new transport.
        /// </summary>
        [Theory]
        [InlineData(false, true)]
        [InlineData(true, false)]
        public async Task ReleasedConnectionIsReusedAndDiscardedOneIsNot(bool discard, bool reused)
        {
            using var peer = new TcpPeer();
            var first = await CommunicationPool.GetTcpConnection(IPAddress.Loopback, peer.Port);
            if (discard)
                CommunicationPool.DiscardCorruptedConnection(first);
            else
                CommunicationPool.ReleaseConnection(first);

            var second = await CommunicationPool.GetTcpConnection(IPAddress.Loopback, peer.Port);
            CommunicationPool.ReleaseConnection(second);

            Assert.Equal(reused, ReferenceEquals(first, second));
            Assert.Equal(reused, ReferenceEquals(first.Transport, second.Transport));
        }

        [Fact]
        public async Task IdleReleasedConnectionIsClosedAndReplaced()
        {
            using var peer = new TcpPeer();
            var first = await CommunicationPool.GetTcpConnection(IPAddress.Loopback, peer.Port);
            CommunicationPool.ReleaseConnection(first);

            // The 2.5 s wait is expected to exceed the pool's idle limit, so the released
            // connection is closed and the next request gets a new, connected one.
            await Task.Delay(2500);
            var second = await CommunicationPool.GetTcpConnection(IPAddress.Loopback, peer.Port);
            CommunicationPool.ReleaseConnection(second);

            Assert.False(first.Transport.Connected);
            Assert.NotSame(first, second);
            Assert.True(second.Transport.Connected);
        }

        [Fact]
        public async Task ConnectToClosedPortThrowsTimeout()
        {
            int port;
            // The listener is started and stopped only to get a port that nothing listens on;
            // connecting to it must surface as TimeoutException.
            using (var peer = new TcpPeer())
                port = peer.Port;

            await Assert.ThrowsAsync<TimeoutException>(() => CommunicationPool.GetTcpConnection(IPAddress.Loopback, port));
        }

        [Fact]
        public async Task SerialConnectionExchangesBytesAndIsReusedWithNewFraming()
        {
            using var terminal = new PseudoTerminal();
            var first = CommunicationPool.GetSerialPortConnection(terminal.PortName, 9600, Parity.None, 8, StopBits.One);
            await first.WriteDataAsync(new byte[] { 1, 2, 3 });
            var request = terminal.Read(3);
            terminal.Write(new byte[] { 7, 6 });
            var answer = await first.ReadDataAsync(2);
            // With no more bytes sent, a 1-byte read fails with TimeoutException instead of
            // blocking.
            await Assert.ThrowsAsync<TimeoutException>(() => first.ReadDataAsync(1));
            CommunicationPool.ReleaseConnection(first);

            // Asking for the same port name with another baud rate and parity returns the same
            // released connection, reconfigured.
            var second = CommunicationPool.GetSerialPortConnection(terminal.PortName, 19200, Parity.Even, 8, StopBits.One);
            // Checked while second is held; after release and a 2.5 s wait, the port must no
            // longer report busy.
            var busyWhileHeld = CommunicationPool.IsBusySerialPortConnection(terminal.PortName);
            CommunicationPool.ReleaseConnection(second);
            await Task.Delay(2500);

            Assert.Equal(new byte[] { 1, 2, 3 }, request);
            Assert.Equal(new byte[] { 7, 6 }, answer);
            Assert.Same(first, second);
            Assert.Equal(19200, second.Transport.SerialPort.BaudRate);
            Assert.Equal(Parity.Even, second.Transport.SerialPort.Parity);
            Assert.True(busyWhileHeld);
            Assert.False(CommunicationPool.IsBusySerialPortConnection(terminal.PortName));
        }

        private sealed class TcpPeer : IDisposable
        {
            /// <summary>
            /// Port 0 lets the system pick a free port, which the constructor reads back.
            /// </summary>
            private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
            private readonly List<TcpClient> _clients = new List<TcpClient>();

            public TcpPeer()
            {
                _listener.Start();
                Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            }

            public int Port { get; }

            public async Task<TcpClient> Accept()
            {
                // WaitAsync bounds the accept to 5 seconds, so a connection that never arrives
                // fails the test instead of hanging it.
                var client = await _listener.AcceptTcpClientAsync().WaitAsync(TimeSpan.FromSeconds(5));
                _clients.Add(client);
                return client;
            }

            public void Dispose()
            {
                // Accepted clients are disposed before the listener stops.
                _clients.ForEach(client => client.Dispose());
                _listener.Stop();
            }
        }

        /// <summary>
        /// A pseudo-terminal pair: the library opens the terminal end as a serial port, the test
        /// reads and writes the controlling end.
        /// </summary>
        private sealed class PseudoTerminal : IDisposable
        {
            /// <summary>
            /// These are the Linux values of O_RDWR and O_NOCTTY; the second keeps the
            /// pseudo-terminal from becoming this process's controlling terminal.
            /// </summary>
            private const int ReadWrite = 2;
            private const int NoControllingTerminal = 0x100;
            private readonly int _fd;

            public PseudoTerminal()
            {
                _fd = posix_openpt(ReadWrite | NoControllingTerminal);
                // grantpt and unlockpt must both succeed before the terminal end can be opened;
                // any failure throws.
                if (_fd < 0 || grantpt(_fd) != 0 || unlockpt(_fd) != 0)
                    throw new IOException("No pseudo-terminal");
                // ptsname gives the device path of the terminal end, which the pool opens as the
                // serial port name.
                PortName = Marshal.PtrToStringAnsi(ptsname(_fd));
            }

            public string PortName { get; }

            public byte[] Read(int count)
            {
                var buffer = new byte[count];
                var received = 0;
                // read may return fewer bytes than asked for, so the loop repeats until count
                // bytes have arrived; a zero or negative result throws.
                while (received < count)
                {
                    var chunk = new byte[count - received];
                    var n = (int)read(_fd, chunk, chunk.Length);
                    if (n <= 0)
                        throw new IOException("Pseudo-terminal read failed");
                    Array.Copy(chunk, 0, buffer, received, n);
                    received += n;
                }

                return buffer;
            }

            public void Write(byte[] data) => write(_fd, data, data.Length);

            public void Dispose() => close(_fd);

            /// <summary>
            /// The calls go straight to libc, so these tests need a system with the POSIX
            /// pseudo-terminal API.
            /// </summary>
            [DllImport("libc")] private static extern int posix_openpt(int flags);
            [DllImport("libc")] private static extern int grantpt(int fd);
            [DllImport("libc")] private static extern int unlockpt(int fd);
            [DllImport("libc")] private static extern IntPtr ptsname(int fd);
            [DllImport("libc")] private static extern nint read(int fd, byte[] buffer, nint count);
            [DllImport("libc")] private static extern nint write(int fd, byte[] buffer, nint count);
            [DllImport("libc")] private static extern int close(int fd);
        }
    }
}
