/*
 * Groups the calibrator's sensors on one side, inputs or outputs, under a resource-linked name.
 * GetNodesWithLocalizableProperties walks this node and the channels of every sensor. Localize
 * replaces the sensor list with localized wrappers. The display name is resolved only after
 * GetLocalizedNode wraps the node in InOutputsLocalized.
 */
namespace Calibration.Configuration.CalibrationTree
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Runtime.Serialization;

	using Base;

	[Serializable]
	[DataContract]
	public class InOutputs : Catalog, INodeWithLocalizableProperty
	{
		/// <summary>
		/// Связанное имя из ресурсов
		/// </summary>
		[DataMember(Name = "name", IsRequired = true)]
		protected string LinkedName { get; set; }

		/// <summary>
		/// Список датчиков
		/// </summary>
		[DataMember(Name = "sensors", IsRequired = true)]
		public List<Sensor> Sensors { get; set; }

		/// <summary>
		/// Общее отображаемое название
		/// </summary>
		public virtual string Name => "";

		public InOutputs()
		{
		}

		/// <summary>
		/// Shares the same Sensors list reference, so the wrapper and the source see the same
		/// sensors.
		/// </summary>
		public InOutputs(InOutputs inOutputs)
		{
			LinkedName = inOutputs.LinkedName;
			Sensors = inOutputs.Sensors;
		}

		public IEnumerable<Node> GetNodesWithLocalizableProperties()
		{
			yield return this;

			// A null or empty sensor list yields only this node.
			if (Sensors == null || !Sensors.Any()) yield break;

			foreach (var node in Sensors.SelectMany(sensor => sensor.GetNodesWithLocalizableProperties()))
			{
				yield return node;
			}
		}

		public InOutputs GetLocalizedNode(InOutputs node, ValueLinker valueLinker) =>
			new InOutputsLocalized(node, valueLinker);

		public void Localize(ValueLinker valueLinker)
		{
			// Builds a new list; a null list stays null.
			Sensors = Sensors?.Select(sensor => sensor.GetLocalizedNode(sensor, valueLinker)).ToList();
		}
	}
}
