namespace Calibration.Configuration.CalibrationTree
{
	using System;
	using System.Runtime.Serialization;

	using Base;

	/// <summary>
	/// Калибровочная точка.
	/// </summary>
	[Serializable]
	[DataContract]
	public class CalibrationPoint : Node
	{
		/// <summary>
		/// Значение калибровачной точки, котороое нужно установить на мультиметре.
		/// </summary>
		[DataMember(Name = "value", IsRequired = true)]
		public double Value { get; set; }
	}
}
