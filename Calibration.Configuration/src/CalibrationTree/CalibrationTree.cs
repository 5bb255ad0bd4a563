namespace Calibration.Configuration.CalibrationTree
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.Serialization;

	using Base;

	using PointsInputsCalibration;

	/// <summary>
	/// Root of the calibration configuration that the validator checks.
	/// </summary>
	[Serializable]
	[DataContract]
	public class CalibrationTree : Catalog, INodeWithLocalizableProperty
	{
		/// <summary>
		/// Название протокола.
		/// </summary>
		[DataMember(Name = "protocol", IsRequired = true)]
		public string ProtocolName { get; set; }

		/// <summary>
		/// Параметры прибора
		/// </summary>
		[DataMember(Name = "devName", IsRequired = true)]
		public DeviceParameter DeviceName { get; set; }

		/// <summary>
		/// Главный таймаут. Главный таймаут используется с целью разграничения ответственностей таймаутов
		/// между объектами. Так, любое задержки конкретного канала- в его настройках. А таймаут передачи между одним клиентом (на один хост) и одним сервером, на любой запрос-  в главном.
		/// </summary>
		[DataMember(Name = "timeout", IsRequired = true)]
		public MainTimeout MainTimeout { get; set; }

		/// <summary>
		/// Входы калибратора.
		/// </summary>
		[DataMember(Name = "inputs")]
		public InOutputs Inputs { get; set; }

		/// <summary>
		/// Выходы калибратора.
		/// </summary>
		[DataMember(Name = "outputs")]
		public InOutputs Outputs { get; set; }

		/// <summary>
		/// Точки калибратора
		/// </summary>
		[DataMember(Name = "points_inputs")]
		public PointsInputs PointsInputs { get; set; }

		public CalibrationTree()
		{
		}

		/// <summary>
		/// Yields the tree itself, then the nodes of each present section; PointsInputs is yielded
		/// as a single node.
		/// </summary>
		public IEnumerable<Node> GetNodesWithLocalizableProperties()
		{
			yield return this;

			if (Inputs != null)
			{
				foreach (var node in Inputs.GetNodesWithLocalizableProperties()) yield return node;
			}

			if (Outputs != null)
			{
				foreach (var node in Outputs.GetNodesWithLocalizableProperties()) yield return node;
			}

			if (PointsInputs != null)
			{
				yield return PointsInputs;
			}
		}

		public void Localize(ValueLinker valueLinker)
		{
			// Each present section is swapped for a localized wrapper; sensors inside Inputs and
			// Outputs are not localized here.
			DeviceName = DeviceName?.GetLocalizedNode(DeviceName, valueLinker);
			Inputs = Inputs?.GetLocalizedNode(Inputs, valueLinker);
			Outputs = Outputs?.GetLocalizedNode(Outputs, valueLinker);
		}
	}
}
