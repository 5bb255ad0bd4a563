using System.Buffers.Binary;
using System.Text;

namespace Jalmenex.NamedPipe;

/// <summary>
/// One message on a channel: a 4-byte little-endian length, then that many bytes of UTF-8 text.
/// The messages are multi-line JSON, so they cannot be split on line ends.
/// </summary>
public static class MessageFraming
{
    public static async Task WriteAsync(Stream stream, string message)
    {
        var body = Encoding.UTF8.GetBytes(message);
        var frame = new byte[4 + body.Length];
        BinaryPrimitives.WriteInt32LittleEndian(frame, body.Length);
        body.CopyTo(frame, 4);
        await stream.WriteAsync(frame);
        await stream.FlushAsync();
    }

    /// <summary>Returns null when the other end has closed the pipe.</summary>
    public static async Task<string?> ReadAsync(Stream stream, CancellationToken token = default)
    {
        var header = new byte[4];
        if (!await ReadExactlyAsync(stream, header, token))
            return null;
        var body = new byte[BinaryPrimitives.ReadInt32LittleEndian(header)];
        if (!await ReadExactlyAsync(stream, body, token))
            return null;
        return Encoding.UTF8.GetString(body);
    }

    private static async Task<bool> ReadExactlyAsync(Stream stream, byte[] buffer, CancellationToken token)
    {
        try
        {
            await stream.ReadExactlyAsync(buffer, token);
            return true;
        }
        catch (EndOfStreamException)
        {
            return false;
        }
    }
}
