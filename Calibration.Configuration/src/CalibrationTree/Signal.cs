namespace Calibration.Configuration.CalibrationTree
{
	using System;
	using System.Runtime.Serialization;

	using Base;

	/// <summary>
	/// Signal parameters of a channel, holding an optional errors register.
	/// </summary>
	[Serializable]
	[DataContract]
	public class Signal : Parameter
	{
		/// <summary>
		/// Регистры типа "Пусто"
		/// Содержат коды неисправности каналов. 1 неисправный, 0 исправный.
		/// </summary>
		[DataMember(Name = "errorsRegister")]
		public ErrorsHolder ErrorsHolder { get; set; }

		public Signal()
		{
		}
	}
}
