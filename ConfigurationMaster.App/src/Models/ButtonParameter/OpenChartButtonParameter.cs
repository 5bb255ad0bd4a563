/*
 * Button parameter tagged Graph that carries the open-chart message model; its constructor is
 * internal, so only this assembly can create one.
 */
using ConfigurationMaster.App.Models.Enum;
using ConfigurationMaster.Model.Communication;

namespace ConfigurationMaster.App.Models.ButtonParameter
{
	public class OpenChartButtonParameter : ButtonParameterBase
	{
		internal OpenChartMessageModelModel OpenChartMessageModelModel { get; }

		internal OpenChartButtonParameter(OpenChartMessageModelModel openChartMessageModelModel) : base(
			MainContentButtonType.Graph)
		{
			OpenChartMessageModelModel = openChartMessageModelModel;
		}
	}
}
