/*
 * Marks a channel setting as bounded calibration; the validator requires sensor limits for
 * channels using it.
 */
namespace Calibration.Configuration.CalibrationTree
{
	using System;
	using System.Runtime.Serialization;

	using Calibration.Configuration.CalibrationTree.Base;

	/// <summary>
	/// Калибровка в границах
	/// </summary>
	[Serializable]
	[DataContract]
	public class AinH : ChannelSetting
	{
		public AinH()
		{
		}
	}
}
