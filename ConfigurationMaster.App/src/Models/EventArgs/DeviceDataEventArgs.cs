/*
 * Event data pairing a device status with its list of parameter messages; the timestamp comes from
 * the base class and is taken when the instance is created.
 */
using System.Collections.Generic;
using ConfigurationMaster.Model.Communication;
using ConfigurationMaster.Model.Communication.DeviceData;

namespace ConfigurationMaster.App.Models.EventArgs
{
	public class DeviceDataEventArgs : EventArgsBase
	{
		public DeviceStatus DeviceStatus { get; }
		public List<ParameterMessageModel> Parameters { get; }
		
		public DeviceDataEventArgs(DeviceStatus deviceStatus, List<ParameterMessageModel> parameters)
		{
			DeviceStatus = deviceStatus;
			Parameters = parameters;
		}
	}
}
