namespace Calibration.Configuration.CalibrationTree
{
	using System;
	using System.Runtime.Serialization;

	using Base;

	/// <summary>
	/// Режим работы измерительного канала
	/// </summary>
	[Serializable]
	[DataContract]
	public class ModeWork : ChannelSetting
	{
		/// <summary>
		/// Marker setting for the channel operating mode.
		/// </summary>
		public ModeWork()
		{
		}
	}
}
