/*
 * Stand-in for the chart program (GraphicsUtility.App), which is not part of this repository:
 * a pipe client on the "fenleLix" channel that prints each message the configurator sends it.
 * Its only argument is the culture, as 003 passes it.
 */
using System.IO.Pipes;
using Jalmenex.NamedPipe;

Console.WriteLine($"Chart stand-in started, culture {(args.Length > 0 ? args[0] : "")}");
await using var pipe = new NamedPipeClientStream(".", "fenleLix", PipeDirection.InOut, PipeOptions.Asynchronous);
await pipe.ConnectAsync(30000);
Console.WriteLine("Chart stand-in connected");
while (await MessageFraming.ReadAsync(pipe) is { } message)
    Console.WriteLine("Chart message: " + message);
Console.WriteLine("Chart stand-in: configurator closed the channel");
