/*
 * Runs one named-pipe server loop per channel name, with the channels kept in a concurrent
 * dictionary keyed by that name. OpenChannel registers the channel, raises ServerStarted and then
 * starts the serve loop on the thread pool. Each loop accepts a client, raises an event for each
 * length-prefixed frame until the client leaves, then waits for the next client. SendMessage looks
 * up the channel and writes to whichever client is connected at that moment, one frame at a time.
 */
using System.Collections.Concurrent;
using System.IO.Pipes;
using Jalmenex.NamedPipe.Models;
using Jalmenex.NamedPipe.Models.EventArgs;

namespace Jalmenex.NamedPipe;

/// <summary>
/// A pipe server per channel, one client at a time. After a client leaves, the channel waits for
/// the next one, so a closed and restarted client connects again.
/// </summary>
public class NamedPipeMessagingService : INamedPipeMessagingService
{
    private readonly ConcurrentDictionary<string, Channel> _channels = new();

    public void OpenChannel(OpenChannelSettings settings)
    {
        var channel = new Channel(settings);
        // TryAdd runs before any callback or serve task, so a duplicate name throws without
        // raising ServerStarted and without starting a second server on the same pipe name.
        if (!_channels.TryAdd(settings.ChannelName, channel))
            throw new InvalidOperationException($"Channel {settings.ChannelName} is already open");
        settings.ServerStarted(this, System.EventArgs.Empty);
        // The serve task is not awaited, so OpenChannel returns as soon as the loop is scheduled.
        _ = Task.Run(() => channel.ServeAsync(this));
    }

    public Task SendMessage(MessageToChannel message)
    {
        // Throws only if no channel was opened under this name; a channel with no client fails
        // later, in SendAsync.
        if (!_channels.TryGetValue(message.ChannelName, out var channel))
            throw new InvalidOperationException($"Channel {message.ChannelName} is not open");
        return channel.SendAsync(message.Message);
    }

    private sealed class Channel(OpenChannelSettings settings)
    {
        private readonly SemaphoreSlim _writeLock = new(1, 1);
        /// <summary>
        /// Set while a client is connected and cleared when it leaves; SendAsync reads it to find
        /// where to write.
        /// </summary>
        private NamedPipeServerStream? _connected;

        public async Task ServeAsync(object sender)
        {
            while (true)
            {
                // One server instance is allowed, and await using disposes it at the end of each
                // pass, so the next instance with the same name is created only after the previous
                // one is closed.
                await using var pipe = new NamedPipeServerStream(settings.ChannelName, PipeDirection.InOut, 1,
                    PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
                await pipe.WaitForConnectionAsync();
                _connected = pipe;
                settings.ClientConnected(sender, System.EventArgs.Empty);
                try
                {
                    // A null from ReadAsync means the client closed the pipe; messages are raised
                    // on this loop one at a time, in arrival order.
                    while (await MessageFraming.ReadAsync(pipe) is { } message)
                        settings.MessageReceived(sender, new MessageReceivedEventArgs(message));
                }
                catch (IOException)
                {
                    // The client went away in the middle of a message.
                }
                _connected = null;
                settings.Disconnected(sender, System.EventArgs.Empty);
            }
        }

        public async Task SendAsync(string message)
        {
            // The pipe is read before the lock is taken, so a sender waiting on the lock writes to
            // the pipe that was connected when it called.
            var pipe = _connected ?? throw new InvalidOperationException($"No client on channel {settings.ChannelName}");
            // Without the lock, concurrent sends could interleave bytes; holding it keeps each
            // length header next to its own body.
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
    }
}
