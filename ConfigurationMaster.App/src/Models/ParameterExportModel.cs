/*
 * Immutable row for a parameter export: a title, a parameter name and a value, all set in the
 * constructor.
 */
namespace ConfigurationMaster.App.Models
{
	public class ParameterExportModel
	{
		public ParameterExportModel(string title, string parameterName, string parameterValue)
		{
			Title = title;
			ParameterName = parameterName;
			ParameterValue = parameterValue;
		}

		public string Title { get; }

		public string ParameterName { get; }

		public string ParameterValue { get; }
	}
}
