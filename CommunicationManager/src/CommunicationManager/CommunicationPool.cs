/*
 * Keeps every pooled connection in one of two dictionaries keyed by the connection's Name:
 * ConnectionsInUse after a Get call and AvailableOpenConnections after ReleaseConnection. A Get
 * method looks in the available set, then in the in-use set, and opens a new transport only when
 * neither holds the key. Each path calls Activate, which waits on the connection's own semaphore,
 * so a second caller for a busy connection blocks until the first one releases it. Closed and
 * Corrupted events from a connection prune or detach it. Only the release paths take
 * SemaphoreRelease.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO.Ports;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace CommunicationManager
{
    public static class CommunicationPool
    {
        /// <summary>
        /// Count of one, so ReleaseConnection and DiscardCorruptedConnection run one at a time.
        /// </summary>
        private static readonly Semaphore SemaphoreRelease = new Semaphore(1, 1);
        private static readonly IDictionary<string, Connection> ConnectionsInUse = new ConcurrentDictionary<string, Connection>();
        private static readonly IDictionary<string, Connection> AvailableOpenConnections = new ConcurrentDictionary<string, Connection>();

        /// <summary>
        /// Milliseconds to wait for a TCP connect: 150 when the user setting is empty, and
        /// int.Parse throws on a non-numeric setting.
        /// </summary>
        private static int TcpConnectionTimeout
        {
            get
            {
                if (string.IsNullOrEmpty(Properties.Settings.Default.TcpConnectionTimeout))
                {
                    return 150;
                }

                return
                    int.Parse(Properties.Settings.Default.TcpConnectionTimeout);
            }
        }
        public static async Task<TcpConnection> GetTcpConnection(IPAddress address, int port)
        {
            try
            {
                // Find connection in available open connections
                AvailableOpenConnections.TryGetValue($"{address}{port}", out var connection);
                if (connection != null)
                {
                    var tcpConnection = (TcpConnection) connection;

                    // Activate connection
                    connection.Activate();

                    // Remove connection from available connections
                    AvailableOpenConnections.Remove(tcpConnection.Name);

                    // Check transport connected
                    if (!tcpConnection.Transport.Connected)
                    {
                        // A disconnected client is reported with the address as the message; by
                        // then the connection has already left the available set and is not added
                        // to the in-use set.
                        connection.Release();
                        throw new InvalidOperationException(address.ToString());
                    }

                    // Put connection in connection in use
                    ConnectionsInUse[tcpConnection.Name] = connection;

                    // Return available open connection
                    return tcpConnection;
                }

                // Find connection in connections in use
                ConnectionsInUse.TryGetValue($"{address}{port}", out connection);
                // A connection that is already in use is handed to a second caller too, once
                // Activate has waited for the first holder's Release; after 15 seconds Activate
                // throws a TimeoutException instead.
                if (connection != null)
                {
                    // Activate connection
                    connection.Activate();

                    // Remove connection from available connections
                    AvailableOpenConnections.Remove(connection.Name);

                    // Put connection in connection in use
                    ConnectionsInUse[connection.Name] = connection;

                    // Return found connection in use
                    return (TcpConnection) connection;
                }

                // Prepare connect task with timeout
                var client = new TcpClient();
                var connectTask = client.ConnectAsync(address, port);
                // The connect is not awaited: the method always sleeps for the full timeout and
                // then fails unless the connect finished without fault. Example: with the setting
                // empty, a connect that takes 200 ms fails after the 150 ms wait.
                await Task.Delay(TcpConnectionTimeout);

                if (connectTask.IsCompleted == false || connectTask.IsFaulted)
                {
                    client.Close();
                    throw new TimeoutException();
                }

                // Create new connection
                var newConnection = new TcpConnection(client, address.ToString(), port);
                // These subscriptions let idle closing or a failed Activate detach the handlers,
                // and let Closed also remove the dictionary entry.
                newConnection.Closed += OnConnectionClosed;
                newConnection.Corrupted += OnConnectionCorrupted;

                // Activate connection
                newConnection.Activate();

                // Put connection in use to allow other threads use other connections
                ConnectionsInUse[newConnection.Name] = newConnection;

                return newConnection;
            }
            finally
            {
            }
        }

        public static SerialConnection GetSerialPortConnection(string portName, int baudRate, Parity parity, int dataBits, StopBits stopBits, bool isNeededToCheckOnOpened = false)
        {
            Connection connection = null;
            try
            {
                // Find connection in available open connections
                AvailableOpenConnections.TryGetValue(portName, out connection);
                
                if (connection != null) // Found connection in list of available open connections
                {
                    var serialConnection = (SerialConnection) connection;

                    // Activate connection
                    serialConnection.Activate();

                    // Check serial port settings
                    CheckSerialPortSettings(serialConnection.Transport, baudRate, parity, dataBits, stopBits);

                    // Remove connection from available open connections
                    AvailableOpenConnections.Remove(serialConnection.Name);

                    // Put connection in connections in use
                    ConnectionsInUse[serialConnection.Name] = serialConnection;
                    
                    // The flag only decides whether the output buffer is cleared when the port is
                    // closed. When it is true, a closed port is returned without clearing. When it
                    // is false, DiscardOutBuffer is called in any case, and on a closed port it
                    // throws into the catch below.
                    if (isNeededToCheckOnOpened)
                    {
                        if (serialConnection.Transport.SerialPort.IsOpen)
                        {
                            serialConnection.Transport.SerialPort.DiscardOutBuffer();
                        }
                    }
                    else
                    {
                        serialConnection.Transport.SerialPort.DiscardOutBuffer();
                    }

                    // Return connection
                    return serialConnection;
                }

                // Try find connection in connections in use
                ConnectionsInUse.TryGetValue(portName, out connection);
                // The connection was found in use: Activate waits for the current holder to
                // release it, and the framing settings are reapplied for this caller before it is
                // handed over.
                if (connection != null) // Found connection in list connections in use
                {
                    var serialConnection = (SerialConnection) connection;

                    // Activate connection
                    serialConnection.Activate();

                    // Check serial port settings
                    CheckSerialPortSettings(serialConnection.Transport, baudRate, parity, dataBits, stopBits);

                    // Remove old serialConnection from available open connections
                    AvailableOpenConnections.Remove(serialConnection.Name);

                    // Put new connection in connections in use
                    ConnectionsInUse[serialConnection.Name] = serialConnection;

                    if (isNeededToCheckOnOpened)
                    {
                        if (serialConnection.Transport.SerialPort.IsOpen)
                        {
                            serialConnection.Transport.SerialPort.DiscardOutBuffer();
                        }
                    }
                    else
                    {
                        serialConnection.Transport.SerialPort.DiscardOutBuffer();
                    }

                    // Return connection
                    return serialConnection;
                }

                // Create new connection if not found in pool
                var transport = new ConcurrentSerialPort(portName, baudRate, parity, dataBits, stopBits);
                // The new transport is disposed when Open throws; connection is still null on this
                // path, so the outer catch only rethrows.
                try
                {
                    transport.Open();
                }
                catch
                {
                    transport.Dispose();
                    throw;
                }

                var newConnection = new SerialConnection(transport);
                newConnection.Closed += OnConnectionClosed;
                newConnection.Corrupted += OnConnectionCorrupted;

                // Activate connection
                newConnection.Activate();

                ConnectionsInUse[newConnection.Name] = newConnection;

                return newConnection;
            }
            catch (Exception)
            {
                // A pooled connection that failed after Activate is removed from both
                // dictionaries, and Release frees its semaphore and restarts its idle timer, which
                // later closes the transport.
                if (connection != null)
                {
                    if (AvailableOpenConnections.ContainsKey(connection.Name))
                    {
                        AvailableOpenConnections.Remove(connection.Name);
                    }

                    if (ConnectionsInUse.ContainsKey(connection.Name))
                    {
                        ConnectionsInUse.Remove(connection.Name);
                    }

                    connection.Release();
                }

                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// True while the port name is in either dictionary, from the first Get until the idle
        /// timer closes the connection or it is discarded.
        /// </summary>
        public static bool IsBusySerialPortConnection(string portName)
        {
            return ConnectionsInUse.ContainsKey(portName) || AvailableOpenConnections.ContainsKey(portName);
        }

        private static void CheckSerialPortSettings(ConcurrentSerialPort transport, int baudRate, Parity parity, int dataBits, StopBits stopBits)
        {
            // Only the four framing values are compared; any difference closes the port, applies
            // all four requested values and reopens it. Example: a port at 9600 that is asked for
            // 19200 is reopened at 19200. SerialPort is used directly, so the named semaphore
            // taken by ConcurrentSerialPort.Open stays held throughout.
            if (transport.SerialPort.BaudRate != baudRate ||
                transport.SerialPort.Parity != parity ||
                transport.SerialPort.DataBits != dataBits ||
                transport.SerialPort.StopBits != stopBits)
            {
                transport.SerialPort.Close();

                transport.SerialPort.BaudRate = baudRate;
                transport.SerialPort.Parity = parity;
                transport.SerialPort.DataBits = dataBits;
                transport.SerialPort.StopBits = stopBits;

                transport.SerialPort.Open();
            }
        }

        /// <summary>
        /// Moves a connection from in use to available and frees its semaphore, which also restarts
        /// the idle timer. A null connection, or one that is not in use, is ignored, so a second
        /// release of the same connection does nothing.
        /// </summary>
        public static void ReleaseConnection(Connection connection)
        {   
            SemaphoreRelease.WaitOne();
            try
            {
                if (connection == null || ConnectionsInUse.ContainsKey(connection.Name) == false)
                {
                    return;
                }

                // Remove connection from connections in use
                ConnectionsInUse.Remove(connection.Name);

                // Add connection to available open connection
                AvailableOpenConnections[connection.Name] = connection;
                
                // Release connection resources
                connection.Release();
            }
            finally
            {
                SemaphoreRelease.Release();
            }
        }

        /// <summary>
        /// Works like ReleaseConnection, but the connection is not put back in the available set,
        /// so a later Get for its name does not find it and creates a new connection.
        /// </summary>
        public static void DiscardCorruptedConnection(Connection connection)
        {
            SemaphoreRelease.WaitOne();
            try
            {
                if (connection == null || ConnectionsInUse.ContainsKey(connection.Name) == false)
                {
                    return;
                }

                // Remove connection from connections in use
                ConnectionsInUse.Remove(connection.Name);

                // Release connection resources
                connection.Release();
            }
            finally
            {
                SemaphoreRelease.Release();
            }
        }

        /// <summary>
        /// Runs after the idle timer has closed the transport: the connection is dropped from the
        /// available set, and an entry in ConnectionsInUse is left as it is.
        /// </summary>
        private static void OnConnectionClosed(object sender, EventArgs eventArgs)
        {
            var connection = (Connection)sender;

            // Unsubscribe from event
            connection.Closed -= OnConnectionClosed;
            connection.Corrupted -= OnConnectionCorrupted;

            // Remove connection from available pool
            AvailableOpenConnections.Remove(connection.Name);
        }

        /// <summary>
        /// Only detaches the handlers; the dictionaries are unchanged, so the connection stays
        /// pooled until it is released or discarded.
        /// </summary>
        private static void OnConnectionCorrupted(object sender, EventArgs eventArgs)
        {
            var connection = (Connection)sender;

            // Unsubscribe from event
            connection.Closed -= OnConnectionClosed;
            connection.Corrupted -= OnConnectionCorrupted;
        }
    }
}
