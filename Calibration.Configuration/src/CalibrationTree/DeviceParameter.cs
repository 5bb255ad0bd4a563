/*
 * Holds a device parameter whose value is a resource key. The base returns an empty display value
 * until GetLocalizedNode wraps it in DeviceParameterLocalized.
 */
using System;
using System.Runtime.Serialization;

namespace Calibration.Configuration.CalibrationTree
{
	[Serializable]
	[DataContract]
	public class DeviceParameter : Base.Parameter
	{
		/// <summary>
		/// Связанное значение из ресурсов
		/// </summary>
		[DataMember(Name = "value", IsRequired = true)]
		protected string LinkedValue { get; set; }

		/// <summary>
		/// Общее значение
		/// </summary>
		public virtual string ParameterValue => "";

		public DeviceParameter()
		{
		}
		/// <summary>
		/// Copies only LinkedValue; members of the Parameter base are not copied here.
		/// </summary>
		public DeviceParameter(DeviceParameter deviceParameter)
		{
			LinkedValue = deviceParameter.LinkedValue;
		}
		/// <summary>
		/// Ignores this instance and wraps the node that is passed in.
		/// </summary>
		public DeviceParameter GetLocalizedNode(DeviceParameter node, ValueLinker valueLinker)
		{
			return new DeviceParameterLocalized(node, valueLinker);
		}
	}
}
