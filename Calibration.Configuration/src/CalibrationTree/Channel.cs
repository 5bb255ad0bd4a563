namespace Calibration.Configuration.CalibrationTree
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.Serialization;

	using Base;

	/// <summary>
	/// A measuring channel of a sensor, with its settings, signal and calibration algorithm.
	/// </summary>
	[Serializable]
	[DataContract]
	public class Channel : Catalog, INodeWithLocalizableProperty
	{
		/// <summary>
		/// Имя канала
		/// </summary>
		[DataMember(Name = "name", IsRequired = true)]
		public ComplexName ChannelName { get; set; }

		[DataMember(Name = "settings")]
		public List<ChannelSetting> Settings { get; set; }

		/// <summary>
		/// Описывает параметры связанные с сигналом.
		/// </summary>
		[DataMember(Name = "signal")]
		public Signal Signal { get; set; }

		[DataMember(Name = "calAlg", IsRequired = true)]
		public CalibrationAlgorithm CalibrationAlgorithm { get; set; }

		/// <summary>
		/// Указывает, была ли изменена кастомная точка (Точка задаётся как дополнение к заводской) для данного канала.
		/// </summary>
		public bool IsChanged { get; set; }

		public Channel()
		{
		}

		/// <summary>
		/// Shallow copy: settings, signal and algorithm stay shared with the source channel, and
		/// IsChanged is not copied.
		/// </summary>
		public Channel(Channel channel)
		{
			ChannelName = channel.ChannelName;
			Settings = channel.Settings;
			Signal = channel.Signal;
			CalibrationAlgorithm = channel.CalibrationAlgorithm;
		}

		public IEnumerable<Node> GetNodesWithLocalizableProperties()
		{
			yield return this;
		}

		public void Localize(ValueLinker valueLinker)
		{
			// Replaces the name with a localized wrapper; a null name stays null.
			ChannelName = ChannelName?.GetLocalizedNode(ChannelName, valueLinker);
		}
	}
}
