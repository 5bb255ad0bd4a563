/*
 * Launches the chart application and exchanges data with it over a named pipe. Start opens the
 * channel with four handlers that keep the started and connected flags. OpenChart starts the chart
 * process or brings it forward, and queues an initial model that ClientConnected sends once the
 * chart connects. SendMessage turns a model into JSON through GraphicsUtilityMessagingService and
 * writes it to the channel. IsEnabled gates all of this on a setting, the presence of the
 * executable and the Windows version.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Jalmenex.Common.Tools.Logging;
using Jalmenex.GraphicsUtility.Messages.Models;
using Jalmenex.NamedPipe;
using Jalmenex.NamedPipe.Models;
using Jalmenex.NamedPipe.Models.EventArgs;

namespace Jalmenex.GraphicsUtility.Messages.Services
{
    public class GraphicsUtilityCommunicationService : IGraphicsUtilityCommunicationService
    {
        private const string _channelName = "fenleLix";
        private const string _processName = "GraphicsUtility.App";

        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);


        /// <summary>
        /// Set only by ServerStarted; nothing here clears it.
        /// </summary>
        private bool _serverStarted;
        /// <summary>
        /// Set on connect and cleared on disconnect; SendMessage does not check it.
        /// </summary>
        private bool _clientConnected;

        /// <summary>
        /// Models waiting for the chart to connect. OpenChart(initialMessage) adds to this list,
        /// and ClientConnected sends the models and swaps in a new list.
        /// </summary>
        private List<GraphicsCommunicationModelBase> _initialMessages =
            new List<GraphicsCommunicationModelBase>();

        private readonly Type _className = typeof(GraphicsUtilityCommunicationService);

        private readonly INamedPipeMessagingService _namedPipeMessagingService;
        private readonly IGraphicsUtilityMessagingService _graphicsUtilityMessagingService = new GraphicsUtilityMessagingService();

        public GraphicsUtilityCommunicationService(INamedPipeMessagingService namedPipeMessagingService)
        {
            _namedPipeMessagingService = namedPipeMessagingService;
        }

        /// <summary>
        /// The resolver lookup may throw before anything is logged or sent. The second log line is
        /// written only after the pipe send completes.
        /// </summary>
        public async Task SendMessage(GraphicsCommunicationModelBase data)
        {
            string message = _graphicsUtilityMessagingService.GetMessageToGraphics(data);
            JalmenexLogging.LogInfoMessage(_className, nameof(SendMessage), $"about to send data to chart {message}");
            MessageToChannel messageToChannel = CreateMessageToChannel(message);
            await _namedPipeMessagingService.SendMessage(messageToChannel);
            JalmenexLogging.LogInfoMessage(_className, nameof(SendMessage), $"data sent to chart {message}");
        }


        public void Start()
        {
            try
            {
                // Failures while building or opening the channel are logged and not rethrown, so a
                // failed start shows only as IsStarted staying false.
                OpenChannelSettings openChannelSettings = new OpenChannelSettings(_channelName,
                    ServerStarted, ClientConnected,
                    MessageReceived, Disconnected);
                _namedPipeMessagingService.OpenChannel(openChannelSettings);
            }
            catch (Exception ex)
            {
                JalmenexLogging.LogErrorException(_className, nameof(Start), $"Error while openning channel {_channelName}", ex);
            }
        }

        public bool IsStarted() => _serverStarted;

        public bool IsConnected() => _clientConnected;

        /// <summary>
        /// The checks run left to right and stop early: with the setting off, neither the file nor
        /// the OS is checked.
        /// </summary>
        public bool IsEnabled() => GetSettings().GraphicsUtilityEnabled && IsChartExeExist() && IsAllowedOS();

        private bool IsAllowedOS()
        {
            HashSet<string> allowedWindowsOS = new()
            {
                "windows 10",
                "windows 11"
            };

            // This is a lowercase substring test: 'Microsoft Windows 10.0.19045' contains 'windows
            // 10' and passes, while a description with neither phrase fails.
            string currentOsDescription = RuntimeInformation.OSDescription.Trim().ToLower();
            return allowedWindowsOS.Any(s => currentOsDescription.Contains(s.Trim().ToLower()));
        }

        public bool OpenChart(GraphicsCommunicationModelBase initialMessage)
        {
            try
            {
                // The model is queued whatever the launch result, and it is sent only on the next
                // ClientConnected.
                bool isChartOpened = OpenChart();
                _initialMessages.Add(initialMessage);
                return isChartOpened;
            }
            catch (Exception ex)
            {
                string message = JsonConvert.SerializeObject(initialMessage);
                JalmenexLogging.LogErrorException(_className, nameof(OpenChart), message, ex);
                return false;
            }
        }

        public bool OpenChart()
        {
            string fileName = string.Empty;
            try
            {
                fileName = GetChartExecutableFilePath();
                if (!IsFileExist(fileName))
                {
                    return false;
                }

                // Execute logs and swallows its own errors, so true means only that the file
                // exists and Execute returned.
                Execute(fileName);
                return true;
            }
            catch (Exception ex)
            {
                JalmenexLogging.LogErrorException(_className, nameof(OpenChart), fileName, ex);
                return false;
            }
        }

        private static Process GetChartProcess()
        {
            Process[] processes = Process.GetProcesses();
            // Matches the name without extension exactly and case-sensitively. If several chart
            // processes run, the first one found wins, and null means none was found.
            Process chartProcess = processes.FirstOrDefault(p => p.ProcessName.Equals(_processName));
            // The other Process objects from the snapshot are disposed here; Execute disposes the
            // one returned.
            foreach (Process p in processes)
            {
                if (p != chartProcess)
                {
                    p.Dispose();
                }
            }

            return chartProcess;
        }

        private static bool IsChartExeExist() => IsFileExist(GetChartExecutableFilePath());


        private void Execute(string fileName)
        {
            Process process = null;
            try
            {
                // A chart that is already running is only brought forward; a new one is started
                // only when none is found.
                process = GetChartProcess();
                if (process == null)
                {
                    process = new Process();
                    process.StartInfo.FileName = fileName;
                    process.StartInfo.UseShellExecute = true;
                    string culture = CultureInfo.CurrentCulture.Name;
                    // The current culture name, such as 'en-US', is the sole command-line
                    // argument.
                    process.StartInfo.Arguments = culture;
                    process.Start();
                }

                ActivateProcess(process);
            }
            catch (Exception ex)
            {
                JalmenexLogging.LogErrorException(_className, nameof(Execute), fileName, ex);
            }
            finally
            {
                process?.Dispose();
            }
        }

        private static void ActivateProcess(Process proc)
        {
            if (proc == null)
            {
                return;
            }

            SetForegroundWindow(proc.MainWindowHandle);
            ShowWindowAsync(proc.MainWindowHandle, 1); // 1 = SW_SHOWNORMAL
        }

        private static bool IsFileExist(string fileName) => File.Exists(fileName);

        /// <summary>
        /// The setting is resolved against the application base directory; if the setting is a
        /// rooted path, Path.Combine returns it unchanged.
        /// </summary>
        private static string GetChartExecutableFilePath() => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, GetSettings().ChartExecutablePath);

        private void ServerStarted(object sender, EventArgs e)
        {
            string culture = DateTime.Now.ToString(CultureInfo.InvariantCulture);

            Console.WriteLine("Server started.");
            _serverStarted = true;
            JalmenexLogging.LogInfoMessage(_className, nameof(ServerStarted), $"Named pipe server started {_channelName}", culture);
        }

        private async void ClientConnected(object sender, EventArgs e)
        {
            string culture = DateTime.Now.ToString(CultureInfo.InvariantCulture);
            Console.WriteLine("Client connected.");
            JalmenexLogging.LogInfoMessage(_className, nameof(ClientConnected), $"Client connected to named pipe server {_channelName}", culture);
            _clientConnected = true;
            // The loop walks a snapshot copy and awaits each send in turn, which keeps the queue
            // order.
            foreach (GraphicsCommunicationModelBase message in _initialMessages.ToList())
            {
                await SendMessage(message);
            }

            // Replacing the list keeps the same models from being sent again on a later
            // connection.
            _initialMessages = new List<GraphicsCommunicationModelBase>();
        }

        private static void MessageReceived(object sender, MessageReceivedEventArgs e) => Console.WriteLine("Message received. " + e.Message);

        private void Disconnected(object sender, EventArgs e)
        {
            Console.WriteLine("Client disconnected.");
            // Only the connection flag drops; _serverStarted stays true.
            _clientConnected = false;
        }

        private static Jalmenex.GraphicsUtility.Messages.Properties.Settings GetSettings() => Jalmenex.GraphicsUtility.Messages.Properties.Settings.Default;

        private static MessageToChannel CreateMessageToChannel(string content) => new MessageToChannel(_channelName, content);
    }
}
