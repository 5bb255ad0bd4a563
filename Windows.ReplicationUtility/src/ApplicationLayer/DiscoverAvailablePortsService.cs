/*
 * Reads the serial ports listed in the registry's SERIALCOMM device map and stores each one in the
 * given repository, together with a readable description. For each port, a WMI query looks for a
 * Plug and Play entity whose name ends with the port name in parentheses. The first match supplies
 * the description and status. If the query throws or finds nothing, a shorter text with only the
 * port name is used. If the registry key is absent, nothing is stored.
 */
#region

using Microsoft.Win32;
using ReplicationUtilite.DomainLayer;
using System;
using System.Management;

#endregion

namespace Windows.ReplicationUtility.ApplicationLayer
{
    public sealed class DiscoverAvailablePortsService
    {
        public void Discover(IPortRepository portRepository)
        {
            using (var key = Registry.LocalMachine.OpenSubKey("HARDWARE\\DEVICEMAP\\SERIALCOMM"))
            {
                // The key is missing when the machine has no serial ports mapped, and the
                // repository is then left untouched.
                if (key == null)
                {
                    return;
                }

                foreach (var valueName in key.GetValueNames())
                {
                    // The port name is the value's data, not the value's name.
                    var portName = key.GetValue(valueName).ToString();
                    portRepository.Store(new Port(portName, BuildPortDescription(portName)));
                }
            }
        }

        private static string BuildPortDescription(string portName)
        {
            try
            {
                // Backslashes and single quotes are escaped so the port name can sit inside the
                // WQL string literal. For COM3 the pattern becomes "%(COM3)", which matches any
                // entity name ending in "(COM3)".
                var query = string.Format(
                    "SELECT Description, Status FROM Win32_PnPEntity WHERE Name LIKE '%({0})'",
                    portName.Replace("\\", "\\\\").Replace("'", "\\'"));
                using (var searcher = new ManagementObjectSearcher(query))
                {
                    // Only the first matching entity is used, because the method returns inside
                    // the loop.
                    using (var results = searcher.Get())
                    {
                        foreach (var mo in results)
                        {
                            using (mo)
                            {
                                var portDescription =
                                    string.Format(
                                        "{0}\r\n   {1} {2}\r\n   {3} {4}\r\n   {5} {6}",
                                        Properties.Resources.SelectedPort, Properties.Resources.Name, portName,
                                        Properties.Resources.Description, mo["Description"], Properties.Resources.Status,
                                        mo["Status"]);
                                return portDescription;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            // Reached when WMI throws (the exception is swallowed above) or when no entity
            // matched.
            return string.Format("{0}\r\n   {1} {2}", Properties.Resources.SelectedPort, Properties.Resources.Name,
                portName);
        }
    }
}
