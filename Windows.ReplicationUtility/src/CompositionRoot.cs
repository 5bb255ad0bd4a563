/*
 * Builds the application's objects and runs them. One serial port, at 9600 baud with a 1000 ms
 * read timeout, is shared by a lazily created transmitter and by a start-up object chosen from the
 * command line. The culture is set after the objects are built but before Run. The port, the
 * transmitter holder and the start-up object are all disposed in the finally block, whether Run
 * returns or throws.
 */
namespace Windows.ReplicationUtility
{
    #region

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO.Ports;
    using System.Linq;
    using System.Runtime.Remoting.Messaging;

    using ReplicationUtilite;
    using ReplicationUtilite.Factories;
    using ReplicationUtilite.InfrastructureLayer;
    using ReplicationUtilite.Infrastructure.Details;

    using Windows.ReplicationUtility.DomainLayer;
    using Windows.ReplicationUtility.InfrastructureLayer.Adapters;
    using Windows.ReplicationUtility.InfrastructureLayer.Details;
    using Windows.ReplicationUtility.ApplicationLayer;

    #endregion

    public class CompositionRoot
    {
        public void Start(string[] arguments, CultureInfo currentCultureInfo)
        {
            // No port name is set here. The read timeout is in milliseconds.
            var transport = new SerialPort
            {
                ReadTimeout = 1000,
                BaudRate = 9600,
            };

            var lazySingleton = new TransmitterLazySingleton(transport);

            var startUp = GetStartUp(arguments, transport, lazySingleton);

            // Set after GetStartUp, so anything built there that reads localized resources sees
            // the culture that was active before this call.
            LocalizationHelper.SetCulture(currentCultureInfo);

            try
            {
                startUp.Run();
            }
            finally
            {
                transport.Dispose();
                lazySingleton.Dispose();
                startUp.Dispose();
            }
        }

        private static BaseStartUp GetStartUp(
            IEnumerable<string> commandArguments,
            SerialPort serialPort,
            TransmitterLazySingleton transmitterLazySingleton)
        {
            var resourcesRepository = new ResourcesRepository(new ProjectResourceManagerProxy());
            var device = new Device(
                16, resourcesRepository.GetIsScpSupported());

            // The arguments are materialised once because they are both scanned by Any and handed
            // to the silent start-up.
            var vCommandArguments = commandArguments.ToList();

            // Matching uses EndsWith and ignores case, so "/silent", "-Silent" and "SILENT" all
            // select the silent start-up.
            if (vCommandArguments.Any(item => item.EndsWith("silent", StringComparison.InvariantCultureIgnoreCase)))
            {
                // Only the silent start-up receives the argument list.
                return new SilentStartUp(serialPort, device, transmitterLazySingleton, resourcesRepository, vCommandArguments);
            }

            return new DefaultStartUp(serialPort, device, transmitterLazySingleton, resourcesRepository);
        }
    }
}
