/*
 * Event data carrying a single device status, plus the creation timestamp from the base class.
 */
using ConfigurationMaster.Model.Communication.DeviceData;

namespace ConfigurationMaster.App.Models.EventArgs
{
	public class DeviceStatusChangedEventArgs : EventArgsBase
	{
		public DeviceStatus DeviceStatus { get; }

		public DeviceStatusChangedEventArgs(DeviceStatus deviceStatus)
		{
			DeviceStatus = deviceStatus;
		}
	}
}
