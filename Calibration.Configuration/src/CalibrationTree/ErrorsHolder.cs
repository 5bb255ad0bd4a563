namespace Calibration.Configuration.CalibrationTree
{
	using System;
	using System.Runtime.Serialization;

	using Base;

	/// <summary>
	/// Регистры, в которых содержатся коды неисправностей каналов
	/// </summary>
	[Serializable]
	[DataContract]
	public class ErrorsHolder : Parameter
	{
		/// <summary>
		/// Marker type for the errorsRegister member of Signal.
		/// </summary>
		public ErrorsHolder()
		{
		}
	}
}
