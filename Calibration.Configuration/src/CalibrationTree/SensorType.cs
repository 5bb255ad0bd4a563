namespace Calibration.Configuration.CalibrationTree
{
	using System;
	using System.Runtime.Serialization;

	using Base;

	/// <summary>
	/// Тип измерительного сигнала для входных каналов
	/// </summary>
	[Serializable]
	[DataContract]
	public class SensorType : ChannelSetting
	{
		/// <summary>
		/// Marker setting for the input signal type.
		/// </summary>
		public SensorType()
		{
		}
	}
}
