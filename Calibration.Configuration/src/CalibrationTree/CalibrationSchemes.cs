namespace Calibration.Configuration.CalibrationTree
{
	using System;
	using System.Runtime.Serialization;

	using Base;

	/// <summary>
	/// Пути к схемам соединения во время калибровки
	/// </summary>
	[Serializable]
	[DataContract]
	public class CalibrationSchemes : Catalog
	{
		/// <summary>
		/// Путь к схеме соединения для задания эталонных сигналов
		/// </summary>
		[DataMember(Name = "referenceSignal")]
		public string ReferenceSignalSchemePath { get; set; }

		/// <summary>
		/// Путь к схеме соединения для снятия сигнала
		/// </summary>
		[DataMember(Name = "measuringSignal")]
		public string MeasuringSignalSchemePath { get; set; }
	}
}
