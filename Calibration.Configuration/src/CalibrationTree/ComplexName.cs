namespace Calibration.Configuration.CalibrationTree
{
	using System;
	using System.Runtime.Serialization;

	using Base;

	/// <summary>
	/// A display name made of a resource key plus a numeric suffix; the base class shows an empty
	/// string.
	/// </summary>
	[Serializable]
	[DataContract]
	public class ComplexName : Node
	{
		/// <summary>
		/// Связанное имя из ресурсов
		/// </summary>
		[DataMember(Name = "name", IsRequired = true)]
		protected string LinkedName { get; set; }

		/// <summary>
		/// Уникальное для продукта суффикс
		/// </summary>
		[DataMember(Name = "value", IsRequired = true)]
		protected int Value { get; set; }

		/// <summary>
		/// Общее отображаемое название
		/// </summary>
		public virtual string FullName => "";

		public ComplexName()
		{
		}

		public ComplexName(ComplexName complexName)
		{
			LinkedName = complexName.LinkedName;
			Value = complexName.Value;
		}

		/// <summary>
		/// Ignores this instance and wraps the node argument instead.
		/// </summary>
		public ComplexName GetLocalizedNode(ComplexName node, ValueLinker valueLinker) =>
			new ComplexNameLocalized(node, valueLinker);
	}
}
