/*
 * Base class for pooled connections. Activate takes a per-connection semaphore and stops an idle
 * timer; Release frees the semaphore and restarts the timer. A connection left unused for one
 * timer interval therefore reaches the subclass's close handler. Closed and Corrupted let
 * CommunicationPool drop the connection from its dictionaries.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;

namespace CommunicationManager
{
    public abstract class Connection : IConnection
	{
        protected readonly System.Timers.Timer CloseConnectionTimer;

        internal abstract string Name { get; }
        
        protected abstract void OnCloseConnectionTimerElapsed(object sender, ElapsedEventArgs elapsedEventArgs);

        public abstract Task WriteDataAsync(byte[] message);

        public abstract Task<byte[]> ReadDataAsync();

        public abstract Task<byte[]> ReadDataAsync(int count);

        protected Connection()
        {
            // Defaults to 10000 ms; each subclass sets its own interval in its constructor.
            CloseConnectionTimer = new System.Timers.Timer(10000);
            CloseConnectionTimer.Elapsed += OnCloseConnectionTimerElapsed;
        }

        protected Semaphore Semaphore = new Semaphore(1, 1);

        internal void Activate()
        {
            try
            {
                // WaitOne returns false after 15 seconds; the caller then gets a TimeoutException
                // and does not hold the connection. Corrupted is raised only when the wait or Stop throws.
                if (!Semaphore.WaitOne(TimeSpan.FromSeconds(15)))
                {
                    throw new TimeoutException("Timed out waiting for connection " + Name);
                }

                //Stop close timer
                CloseConnectionTimer.Stop();
            }
            catch (TimeoutException)
            {
                throw;
            }
            catch(Exception)
            {
                OnCorrupted();
            }
        }

        internal void Release()
        {
            try
            {
                Semaphore.Release();

                //Activate close timer
                CloseConnectionTimer.Start();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        internal event EventHandler Closed;

        protected virtual void OnClosed()
        {
            Closed?.Invoke(this, EventArgs.Empty);
        }

        internal event EventHandler Corrupted;

        protected virtual void OnCorrupted()
        {
            Corrupted?.Invoke(this, EventArgs.Empty);
        }

        protected TimeSpan WriteTimeout { get; set; }

        protected TimeSpan ReadTimeout { get; set; }
    }
}
