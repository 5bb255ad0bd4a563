/*
 * Pairs a SerialPort with a semaphore of count one (named on Windows), so that Open and Close
 * bracket exclusive use of the port.
 */
using System;
using System.IO.Ports;
using System.Threading;

public class ConcurrentSerialPort : IDisposable
{
    public SerialPort SerialPort { get; }

    public ConcurrentSerialPort(string portName, int baudRate, Parity parity, int dataBits, StopBits stopBits)
    {
        bool isCreated;
        // On Windows the name is the port name plus a fixed suffix, so every instance for the same
        // port shares one count, including instances in another process. Named semaphores exist
        // only on Windows; elsewhere the count belongs to this instance, and the pool keeps one
        // instance per port.
        _sync = OperatingSystem.IsWindows()
            ? new Semaphore(1, 1, portName + "Sync", out isCreated)
            : new Semaphore(1, 1);
        SerialPort = new SerialPort(portName, baudRate, parity, dataBits, stopBits);
    }

    public void Open()
    {
        _sync.WaitOne();
        try
        {
            SerialPort.Open();
        }
        catch
        {
            _sync.Release();
            throw;
        }
    }

    public void Close()
    {
        SerialPort.Close();
        _sync.Release();
    }

    public void Dispose()
    {
        if (SerialPort.IsOpen)
        {
            Close();
        }
        SerialPort.Close();
        SerialPort.Dispose();
        _sync.Dispose();
    }

    private readonly Semaphore _sync;
}
