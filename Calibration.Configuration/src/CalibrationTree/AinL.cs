/*
 * Marks a channel setting as unbounded calibration; it adds no members to ChannelSetting.
 */
namespace Calibration.Configuration.CalibrationTree
{
	using System;
	using System.Runtime.Serialization;

	using Base;

	/// <summary>
	/// Калибровка без ограничений
	/// </summary>
	[Serializable]
	[DataContract]
	public class AinL : ChannelSetting
	{
		public AinL()
		{
		}
	}
}
