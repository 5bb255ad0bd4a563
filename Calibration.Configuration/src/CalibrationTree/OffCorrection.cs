namespace Calibration.Configuration.CalibrationTree
{
	using System;
	using System.Runtime.Serialization;

	using Base;

	/// <summary>
	/// Смещение для корректировки показаний электронных элементов чувствительных к температуре окружающей среды
	/// </summary>
	[Serializable]
	[DataContract]
	public class OffCorrection : ChannelSetting
	{
		/// <summary>
		/// Marker setting for the temperature offset correction.
		/// </summary>
		public OffCorrection()
		{
		}
	}
}
