namespace Calibration.Configuration.CalibrationTree
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using System.Runtime.Serialization;

	using Base;

	/// <summary>
	/// A sensor with its channels and, for AinH calibration, the limits the validator requires.
	/// </summary>
	[Serializable]
	[DataContract]
	public class Sensor : Catalog
	{
		/// <summary>
		/// Уникальный для продукта суффикс
		/// </summary>
		[DataMember(Name = "name", IsRequired = true)]
		public string SensorName { get; set; }

		/// <summary>
		/// Связанное полное наименование из ресурсов
		/// </summary>
		[DataMember(Name = "fullName", IsRequired = true)]
		protected string LinkedFullName { get; set; }

		/// <summary>
		/// Пути к схемам, отображаемым при калибровке
		/// </summary>
		[DataMember(Name = "images", IsRequired = true)]
		public CalibrationSchemes CalibrationSchemes { get; set; }

		/// <summary>
		/// Связанное единица измерения
		/// </summary>
		[DataMember(Name = "unit", IsRequired = true)]
		protected string LinkedUnit { get; set; }

		/// <summary>
		/// Для многозначных типов датчиков
		/// </summary>
		[DataMember(Name = "accuracy", IsRequired = false)]
		public int Accuracy { get; set; }

		/// <summary>
		/// Максимальная граница при калибровке типа AinH
		/// </summary>
		[DataMember(Name = "maxLimit")]
		public object MaxLimit { get; set; }

		/// <summary>
		/// Минимальная граница при калибровке типа AinH
		/// </summary>
		[DataMember(Name = "lowLimit")]
		public object LowLimit { get; set; }

		/// <summary>
		/// Каналы датчика
		/// </summary>
		[DataMember(Name = "channels", IsRequired = true)]
		public List<Channel> Channels { get; set; }

		/// <summary>
		/// Общее полное наименование
		/// </summary>
		public virtual string FullName => "";

		
		/// <summary>
		/// Общая единица измерения
		/// </summary>
		public virtual string Unit => "";

		public Sensor()
		{
		}
		/// <summary>
		/// Shallow copy: channels and schemes are shared with the source sensor.
		/// </summary>
		public Sensor(Sensor sensor)
		{
			SensorName = sensor.SensorName;
			LinkedFullName = sensor.LinkedFullName;
			CalibrationSchemes = sensor.CalibrationSchemes;
			LinkedUnit = sensor.LinkedUnit;
			Accuracy = sensor.Accuracy;
			MaxLimit = sensor.MaxLimit;
			LowLimit = sensor.LowLimit;
			Channels = sensor.Channels;
		}

		public IEnumerable<Node> GetNodesWithLocalizableProperties()
		{
			// The sensor itself is not yielded, only its channels.
			if (Channels == null || !Channels.Any()) yield break;

			foreach (var node in Channels.SelectMany(channel => channel.GetNodesWithLocalizableProperties()))
			{
				yield return node;
			}
		}

		public Sensor GetLocalizedNode(Sensor node, ValueLinker valueLinker) =>
			new SensorLocalized(node, valueLinker);
	}
}
