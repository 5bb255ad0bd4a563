/*
 * Pooled serial-port connection. Name is the port name, and the idle timer uses the saved serial
 * timeout, or 1500 ms when the setting is unset; when the timer fires, the port is closed and
 * disposed and Closed is raised. Reads and writes run the blocking SerialPort calls on a worker
 * task. They shrink the port's own timeout by the time already spent, so the whole operation stays
 * within the 500 ms write budget or the 1500 ms read budget.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Timers;

namespace CommunicationManager
{
    public sealed class SerialConnection : Connection
    {

        private static int ComConnectionTimeout
        {
            get
            {
                if (string.IsNullOrEmpty(Properties.Settings.Default.ComConnectionTimeout))
                {
                    return 1500;
                }

                return
                    int.Parse(Properties.Settings.Default.ComConnectionTimeout);
            }
        }
        public SerialConnection(ConcurrentSerialPort transport)
		{
			Transport = transport;

            CloseConnectionTimer.Interval = ComConnectionTimeout;
            ReadTimeout = TimeSpan.FromMilliseconds(1500);
            WriteTimeout = TimeSpan.FromMilliseconds(500);
		}

        public ConcurrentSerialPort Transport { get; }

        internal override string Name => (Transport.SerialPort.PortName ?? "");

        protected sealed override void OnCloseConnectionTimerElapsed(object sender, ElapsedEventArgs elapsedEventArgs)
        {
            try
            {
                // Unsubscribing first stops a repeating timer from closing the already disposed
                // transport again.
                CloseConnectionTimer.Elapsed -= OnCloseConnectionTimerElapsed;
                Transport.Close();
                Transport.Dispose();
            }
            finally
            {
                OnClosed();
            }
        }

        public override async Task WriteDataAsync(byte[] message)
        {
            var sendTask = Task.Run(() => WriteMessage(message));

            try
            {
                // WhenAny only waits until either task ends; the await of sendTask that follows
                // still waits for the write itself, which is bounded by the port WriteTimeout that
                // WriteMessage sets.
                await Task.WhenAny(sendTask, Task.Delay(WriteTimeout));
            }
            catch (TaskCanceledException)
            {
                throw new TimeoutException();
            }

            await sendTask;
        }

        private void WriteMessage(byte[] message)
        {
            var stopwatch = Stopwatch.StartNew();
            lock (new object())
            {
                var timeout = Transport.SerialPort.WriteTimeout;
                try
                {
                    // Example: if 120 ms have passed before this line, the port timeout becomes
                    // 500 - 120 = 380 ms; it is clamped at 0 and restored in the finally block.
                    Transport.SerialPort.WriteTimeout = (int)Math.Max((WriteTimeout - stopwatch.Elapsed).TotalMilliseconds, 0);
                    Transport.SerialPort.Write(message, 0, message.Length);
                }
                finally
                {
                    Transport.SerialPort.WriteTimeout = timeout;
                }
            }
        }

        public override async Task<byte[]> ReadDataAsync()
        {
            var sendTask = Task.Run(() => ReadMessage());

            try
            {
                await Task.WhenAny(sendTask, Task.Delay(ReadTimeout));
            }
            catch (TaskCanceledException)
            {
                throw new TimeoutException();
            }
            
            return await sendTask;
        }

        public override async Task<byte[]> ReadDataAsync(int count)
        {
            var sendTask = Task.Run(() => ReadMessage(count));

            try
            {
                await Task.WhenAny(sendTask, Task.Delay(ReadTimeout));
            }
            catch (TaskCanceledException)
            {
                throw new TimeoutException();
            }

            return await sendTask;
        }

        private byte[] ReadMessage(int bytesCount = 0)
        {
            var stopwatch = Stopwatch.StartNew();
            lock (new object())
            {
                var timeout = Transport.SerialPort.ReadTimeout;
                try
                {
                    // With bytesCount of zero, the read size is whatever is already buffered, so
                    // an empty buffer returns a zero-length array without reading.
                    var count = bytesCount > 0 ? bytesCount : Transport.SerialPort.BytesToRead;
                    var buffer = new byte[count];
                    var offset = 0;
                    while (count > 0)
                    {
                        // Each pass gives Read only the time left of ReadTimeout. Read can return
                        // fewer bytes than asked, so offset and count advance until all bytes
                        // arrive or Read throws TimeoutException. Example: asking for 10 and
                        // receiving 4 leaves offset 4 and count 6.
                        Transport.SerialPort.ReadTimeout = (int)Math.Max((ReadTimeout - stopwatch.Elapsed).TotalMilliseconds, 0);
                        var received = Transport.SerialPort.Read(buffer, offset, count);
                        offset += received;
                        count -= received;
                    }
                    return buffer;
                }
                finally
                {
                    Transport.SerialPort.ReadTimeout = timeout;
                }
            }
        }
    }
}
