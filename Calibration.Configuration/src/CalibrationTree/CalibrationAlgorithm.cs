namespace Calibration.Configuration.CalibrationTree
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.Serialization;

	using Base;

	/// <summary>
	/// Алгоритм калибровки. Описывает, как работать с калибровочными коэффициентами и когда их стоит определять.
	/// </summary>
	[Serializable]
	[DataContract]
	public class CalibrationAlgorithm : Catalog
	{
		/// <summary>
		/// Определение какая калибровочная формула будет использоваться при калибровке: 0 или 1. Данный аргумент отвечает за выбор алгоритма работы с калибровочными коэффициентами
		/// </summary>
		[DataMember(Name = "formula", IsRequired = true)]
		public int Formula { get; set; }

		/// <summary>
		/// Калибровочные коэффициенты для алгоритма калибровки
		/// </summary>
		[DataMember(Name = "coeffs", IsRequired = true)]
		public List<CalibrationCoefficient> CalibrationCoefficients { get; set; }

		/// <summary>
		/// Калибровочные точки для алгоритма калибровки
		/// </summary>
		[DataMember(Name = "points", IsRequired = true)]
		public List<CalibrationPoint> CalibrationPoints { get; set; }
	}
}
