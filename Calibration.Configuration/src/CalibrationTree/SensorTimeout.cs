/*
 * Marks a channel setting as the setup timeout and adds nothing to ChannelSetting.
 */
namespace Calibration.Configuration.CalibrationTree
{
	using System;
	using System.Runtime.Serialization;

	using Base;

	/// <summary>
	/// Таймаут установки
	/// </summary>
	[Serializable]
	[DataContract]
	public class SensorTimeout : ChannelSetting
	{
		public SensorTimeout()
		{
		}
	}
}
