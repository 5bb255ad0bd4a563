/*
 * Holds the main timeout, read from the required "value" field as an integer number of
 * milliseconds.
 */
namespace Calibration.Configuration.CalibrationTree
{
	using System;
	using System.Runtime.Serialization;

	using Base;

	[Serializable]
	[DataContract]
	public class MainTimeout : Node
	{
		/// <summary>
		/// Таймаут в миллисекундах.
		/// </summary>
		[DataMember(Name = "value", IsRequired = true)]
		public int Value { get; set; }

		public MainTimeout()
		{
		}
	}
}
