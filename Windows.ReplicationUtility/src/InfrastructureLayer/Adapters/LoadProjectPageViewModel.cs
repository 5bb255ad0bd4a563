/*
 * Writes a prepared project to a controller, choosing the route from the containers version in the
 * resources repository. Versions 0 and 1 go through StoreProjectToDeviceService over the
 * transmitter. Version 2 builds a nested chain of Modbus processors that write firmware and the
 * user program and then check the device. The interactive path registers this work as a lazy
 * action on the transmitter and attaches continuations on the UI scheduler. The silent path first
 * connects, checks the password and reads the identification, then runs the same chain. A token
 * source shared between OnFinishPage and OnCancelPage lets the user stop a running write.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Modbus;
using Modbus.Device;
using Jalmenex.MxProtocolCommon.Connections;
using Jalmenex.MxProtocolCommon.Cryptography;
using ReplicationUtilite;
using ReplicationUtilite.ApplicationLayer;
using ReplicationUtilite.ApplicationLayer.ContainersVer2;
using ReplicationUtilite.ApplicationLayer.Series200;
using ReplicationUtilite.DomainLayer;
using ReplicationUtilite.InfrastructureLayer.ContainersVer2;
using Windows.ReplicationUtility.Properties;
using Wintellect.Threading.AsyncProgModel;
using System.IO.Ports;

namespace Windows.ReplicationUtility.InfrastructureLayer.Adapters {

    public sealed class LoadProjectPageViewModel : BasePageViewModel {

        #region Fields

        private readonly TransportLevel.ITransmitter _transmitter;
        private readonly Device _device;
        private readonly IResourcesRepository _resourcesRepository;
        /// <summary>
        /// A new source is created on every run of the lazy action and disposed by its cleanup
        /// continuation, so OnCancelPage may find it null or already disposed.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        private readonly SerialPort _serialPort;
        private readonly IModbusMasterFactory _modbusMasterFactory;
        private readonly ITaskDelayService _taskDelayService;
        private readonly IWaitForDeviceService _waitForDeviceService;

        #endregion //Fields

        #region Constructors

        public LoadProjectPageViewModel(TransportLevel.ITransmitter transmitter, Device device, SerialPort serialPort,
            IResourcesRepository resourcesRepository, IModbusMasterFactory modbusMasterFactory, ITaskDelayService taskDelayService,
            IPage nextPage = null)
            : base(nextPage) {
            if (transmitter == null)
                throw new ArgumentNullException("transmitter");
            if (modbusMasterFactory == null)
                throw new ArgumentNullException("modbusMasterFactory");

            // _transmitter must be assigned before the service below is built, because the
            // serial-port branch of CreateReadDeviceIdentificationServiceByDevice reads it.
            _transmitter = transmitter;
            _device = device;
            _serialPort = serialPort;
            _resourcesRepository = resourcesRepository;
            _modbusMasterFactory = modbusMasterFactory;
            _taskDelayService = taskDelayService;
            // The device's connection type is read here, so a device that is neither serial nor
            // Ethernet fails construction with NotSupportedException.
            _waitForDeviceService = new WaitForDeviceService(CreateReadDeviceIdentificationServiceByDevice(device), modbusMasterFactory, taskDelayService);
        }
        #endregion //Constructors

        #region Overrides

        public override void OnFinishPage(MainViewModel mainViewModel) {
            // The identification is passed into WriteProgramCommand on the interactive path, which
            // never reads it itself.
            if (_device.Identification == null)
                throw new InvalidOperationException();

            mainViewModel.ProgressVisibled = true;
            // The scheduler is captured on the calling thread so that every continuation below,
            // all of which touch the view model, runs back on that thread.
            var taskSheduler = TaskScheduler.FromCurrentSynchronizationContext();
            _transmitter.RegisterLazyAction(() => {
                _cancellationTokenSource = new CancellationTokenSource();
                mainViewModel.FinishButtonEnabled = false;
                // For versions 0 and 1 this picks up SynchronizationContext.Current of whatever
                // thread runs the lazy action.
                Task progressTask = StoreProjectByContainersVersion(_resourcesRepository.GetDeviceContainersVersion(), mainViewModel, _cancellationTokenSource.Token);

                // A continuation that is given the token is cancelled along with it if the token
                // is cancelled before the continuation starts.
                progressTask.ContinueWith(t => {
                    mainViewModel.ShowMessageBox(Resources.String9, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    mainViewModel.CloseForm();
                }, _cancellationTokenSource.Token, TaskContinuationOptions.OnlyOnRanToCompletion, taskSheduler);

                progressTask.ContinueWith(t => {
                    // Flatten and GetBaseException unwrap nested AggregateExceptions, so an
                    // IOException buried two levels deep is tested directly.
                    Exception earlyException = t.Exception.Flatten().GetBaseException();
                    if (earlyException is OperationCanceledException) {
                        return;
                    }
                    // Expected link and device faults show only their message, while any other
                    // exception shows its full text with the stack trace.
                    if (earlyException is System.IO.IOException || earlyException is SlaveException || earlyException is CommunicationWithDeviceWasLostException) {
                        mainViewModel.ShowMessageBox(earlyException.Message, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;  
                    }
                    mainViewModel.ShowMessageBox(earlyException.ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }, _cancellationTokenSource.Token, TaskContinuationOptions.NotOnRanToCompletion, taskSheduler);

                // With TaskContinuationOptions.None this runs after both success and failure,
                // restoring the buttons and releasing the token source.
                progressTask.ContinueWith(t => {
                    mainViewModel.ProgressVisibled = false;
                    mainViewModel.FinishButtonEnabled = true;
                    _cancellationTokenSource.Dispose();
                }, CancellationToken.None, TaskContinuationOptions.None, taskSheduler);
            });
            // Registration only queues the action, so the base call runs before any writing has
            // happened.
            base.OnFinishPage(mainViewModel);
        }

        public override void OnCancelPage() {
            // Copying the field into a local means that the null check and Cancel act on the same
            // instance.
            CancellationTokenSource cts = _cancellationTokenSource;
            try {
                if (cts != null)
                    cts.Cancel();
            }
            catch (ObjectDisposedException) {

            }
            base.OnCancelPage();
        }

        public override void OnActivatePage(MainViewModel mainViewModel) {
            base.OnActivatePage(mainViewModel);

            // The caption is rebuilt from empty each time: a bold, unindented heading line, then
            // body text indented by 20 in the caption font.
            mainViewModel.ClearCaptionText();
            mainViewModel.CurrentCaptionIndent = 0;
            mainViewModel.CurrentCaptionFont = mainViewModel.BoldFont;
            mainViewModel.AddCaptionText(Resources.String10 + Environment.NewLine);
            mainViewModel.CurrentCaptionIndent = 20;
            mainViewModel.CurrentCaptionFont = System.Drawing.SystemFonts.CaptionFont;
            mainViewModel.AddCaptionText(Resources.String11);
        }

        #endregion

        #region Silent writing to device

        public Task StoreSilentToDevice(IMainPresenter progress, ICheckDevicePasswordService checkPasswordService, CancellationToken cancellationToken) {
            // A plain SynchronizationContext posts callbacks to the thread pool, so progress
            // reported by StoreProjectToDeviceService does not wait for a UI thread. It stays
            // installed on the calling thread after this method returns.
            var syncContext = new SynchronizationContext();
            SynchronizationContext.SetSynchronizationContext(syncContext);

            switch (_resourcesRepository.GetDeviceContainersVersion()) {
                case 0:
                case 1:
                    return StoreSilentToDeviceByJalmenex(progress, syncContext, cancellationToken);
                case 2:
                    // AsyncEnumerator steps the iterator, pausing at each yield until the awaited
                    // task completes. FromAsync turns BeginExecute and EndExecute into a Task, so
                    // an exception thrown inside the iterator faults the returned task.
                    var ae = new AsyncEnumerator();
                    return Task.Factory.FromAsync<IEnumerator<int>>(ae.BeginExecute, ae.EndExecute,
                        StoreSilentToDeviceByModbus(ae, _resourcesRepository.GetPassword(), checkPasswordService, progress, cancellationToken), null);
                default:
                    throw new NotSupportedException();
            }
        }

        private Task StoreSilentToDeviceByJalmenex(IMainPresenter progress, SynchronizationContext syncContext, CancellationToken token) {
            var service = new StoreProjectToDeviceService(_resourcesRepository, _device, progress, syncContext);
            
            return service.StoreByJalmenex(_transmitter, token);
        }

        /// <summary>
        /// Runs in a fixed order: create a master, check the password, read the identification,
        /// then hand the command to the processor chain. The identification must be read first
        /// because the command carries it.
        /// </summary>
        private IEnumerator<int> StoreSilentToDeviceByModbus(AsyncEnumerator ae, string password, ICheckDevicePasswordService checkPasswordService, IMainPresenter mainPresenter, 
            CancellationToken token) {

            IModbusConnection connection = CreateConnectionByDevice(_device);
            IReadDeviceIdentificationService readIdentificationService = CreateReadDeviceIdentificationServiceByDevice(_device);

            yield return _modbusMasterFactory.CreateByDevice(_device, token).WithAwaiter(ae);

            // The master is disposed before the write chain starts; the processors receive the
            // factory and obtain their own masters.
            using (IModbusMaster master = ae.GetTaskResult<IModbusMaster>()) {
                yield return checkPasswordService.CheckPassword(password, connection, master, token).WithAwaiter(ae);
                // A false result stops the process before anything is written.
                if (!ae.GetTaskResult<bool>()) {
                    throw new EnteredWrongPasswordException(Resources.PasswordIsWrong);
                }
                yield return readIdentificationService.ReadByModbus(master, connection, token).WithAwaiter(ae);
                _device.Identification = ae.GetTaskResult<DeviceIdentification>();
            }

            var writeFileByModbusService = new WriteFileByModbusService(_resourcesRepository);
            var writeFileByScpService = new WriteFileByScpService(new ReplicationUtilite.InfrastructureLayer.Details.ScpConnection(), _resourcesRepository);
            var canWriteByScpSpecification = new CanWriteByScpProtocolSpecification();
            var writeUserProgramProcessor = new WriteUserProgramProcessor(writeFileByModbusService, writeFileByScpService, canWriteByScpSpecification, mainPresenter);
            // The processors are nested: the outer one receives the command first. The user
            // program writer is given both directly to the firmware processor and through
            // WaitForDeviceThenWriteProcessor.
            var commandProcessor = new CheckDeviceAfterWritingProcessor(readIdentificationService,
                _taskDelayService, _modbusMasterFactory,
                new WriteFirmwareProcessor(_resourcesRepository, _modbusMasterFactory, writeFileByModbusService, writeFileByScpService, mainPresenter, canWriteByScpSpecification,
                    new WaitForDeviceThenWriteProcessor(_modbusMasterFactory, readIdentificationService, _taskDelayService,
                        writeUserProgramProcessor),
                    writeUserProgramProcessor));

            yield return commandProcessor.Handle(new WriteProgramCommand(connection, _device, password, null, _device.Identification), token).WithAwaiter(ae);
            // The untyped GetTaskResult surfaces a failure of Handle, so it propagates out of the
            // iterator into the task.
            ae.GetTaskResult();
        }

        #endregion //Silent writing to device

        #region Writing to device

        /// <summary>
        /// This path does no password check and reads no identification. It relies on
        /// _device.Identification, which OnFinishPage checks is already set.
        /// </summary>
        private Task StoreProjectByContainersVersion(int containersVersion, IMainPresenter mainPresenter, CancellationToken token) {
            switch (containersVersion) {
                case 0:
                case 1:
                    var service = new StoreProjectToDeviceService(_resourcesRepository, _device, mainPresenter, SynchronizationContext.Current);
                    
                    return service.StoreByJalmenex(_transmitter, token);
                case 2:
                    IModbusConnection connection = CreateConnectionByDevice(_device);
                    var writeFileByModbusService = new WriteFileByModbusService(_resourcesRepository);
                    var writeFileByScpService = new WriteFileByScpService(new ReplicationUtilite.InfrastructureLayer.Details.ScpConnection(), _resourcesRepository);
                    var canWriteByScpSpecification = new CanWriteByScpProtocolSpecification();
                    IReadDeviceIdentificationService readIdentificationService = CreateReadDeviceIdentificationServiceByDevice(_device);
                    var writeUserProgramProcessor = new WriteUserProgramProcessor(writeFileByModbusService, writeFileByScpService, canWriteByScpSpecification, mainPresenter);
                    var commandProcessor = new CheckDeviceAfterWritingProcessor(readIdentificationService, 
                        _taskDelayService, _modbusMasterFactory, 
                        new WriteFirmwareProcessor(_resourcesRepository, _modbusMasterFactory, writeFileByModbusService, writeFileByScpService, mainPresenter, canWriteByScpSpecification,
                            new WaitForDeviceThenWriteProcessor(_modbusMasterFactory, readIdentificationService, _taskDelayService, 
                                writeUserProgramProcessor), 
                            writeUserProgramProcessor));

                    // The password comes straight from the repository, unlike the silent path,
                    // where the caller supplies the check service.
                    return commandProcessor.Handle(new WriteProgramCommand(connection, _device, _resourcesRepository.GetPassword(), null, _device.Identification), token);
                default:
                    throw new NotSupportedException();
            }
        }

        #endregion //Writing to device

        #region private methods

        /// <summary>
        /// The address is cast to byte with no range check. In the default unchecked context an
        /// address of 300 becomes 44.
        /// </summary>
        private IModbusConnection CreateConnectionByDevice(Device device) {
            switch (device.ConnectionType) {
                case ConnectionType.SerialPort:
                    // The serial connection wraps the same kind of ModbusConnection and adds the
                    // shared serial port. Ethernet uses the bare ModbusConnection.
                    return new SerialPortConnection(
                                                    new ModbusConnection((byte)device.Address, new MxDesCrypter()),
                                                    _serialPort);
                case ConnectionType.Ethernet:
                    return new ModbusConnection((byte)device.Address, new MxDesCrypter());
                default:
                    throw new NotSupportedException();
            }
        }

        private IReadDeviceIdentificationService CreateReadDeviceIdentificationServiceByDevice(Device device) {
            switch (device.ConnectionType) {
                case ConnectionType.SerialPort:
                    // Serial reads are wrapped together with the transmitter, while Ethernet uses
                    // the plain reader.
                    return new ReadDeviceIdentificationBySerialPortService(new ReadDeviceIdentificationService(), _transmitter);
                case ConnectionType.Ethernet:
                    return new ReadDeviceIdentificationService();
                default:
                    throw new NotSupportedException();
            }
        }
        #endregion //private methods
    }
}
