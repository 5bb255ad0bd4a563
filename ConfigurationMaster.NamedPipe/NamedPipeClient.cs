/*
 * The app's end of the configurator channel. Connect returns at once: connecting and reading run in
 * the background, and the events are raised on the synchronization context Connect was called on
 * (the UI thread), in the order the messages arrive.
 */
using System.IO.Pipes;
using ConfigurationMaster.Services.Extensions;
using Jalmenex.NamedPipe;

namespace ConfigurationMaster.NamedPipe;

public class NamedPipeClient(string channelName) : IClient
{
    private const string ClassName = nameof(NamedPipeClient);
    private readonly SemaphoreSlim _writeLock = new(1, 1);
    private NamedPipeClientStream? _pipe;
    private SynchronizationContext? _context;

    public event EventHandler? ClientStarted;
    public event EventHandler? ConnectedToServer;
    public event EventHandler<NamedPipeMessageReceivedEventArgs>? MessageReceived;
    public event EventHandler? Disconnected;

    public void Connect()
    {
        _context = SynchronizationContext.Current;
        _ = Task.Run(RunAsync);
    }

    public async Task Send(string message)
    {
        var pipe = _pipe ?? throw new InvalidOperationException("Not connected to " + channelName);
        await _writeLock.WaitAsync();
        try
        {
            await MessageFraming.WriteAsync(pipe, message);
        }
        finally
        {
            _writeLock.Release();
        }
    }

    private async Task RunAsync()
    {
        Raise(() => ClientStarted?.Invoke(this, EventArgs.Empty));
        var pipe = new NamedPipeClientStream(".", channelName, PipeDirection.InOut, PipeOptions.Asynchronous);
        // Waits as long as it takes for the configurator to open the channel.
        await pipe.ConnectAsync(Timeout.Infinite);
        _pipe = pipe;
        Raise(() => ConnectedToServer?.Invoke(this, EventArgs.Empty));
        try
        {
            while (await MessageFraming.ReadAsync(pipe) is { } message)
                Raise(() => MessageReceived?.Invoke(this, new NamedPipeMessageReceivedEventArgs(message)));
        }
        catch (IOException e)
        {
            e.LogException(ClassName, nameof(RunAsync));
        }
        _pipe = null;
        Raise(() => Disconnected?.Invoke(this, EventArgs.Empty));
    }

    /// <summary>
    /// A handler that throws is logged, so one bad message does not stop the ones after it.
    /// </summary>
    private void Raise(Action raise)
    {
        void Run(object? _)
        {
            try
            {
                raise();
            }
            catch (Exception e)
            {
                e.LogException(ClassName, nameof(Raise));
            }
        }

        if (_context == null)
            Run(null);
        else
            _context.Post(Run, null);
    }
}
