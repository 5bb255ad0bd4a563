/*
 * Button parameter tagged Finish that carries a list of write-parameter messages; the property
 * keeps the same list reference passed in, so later edits to that list show through here.
 */
using System.Collections.Generic;
using ConfigurationMaster.App.Models.Enum;
using ConfigurationMaster.Model.Communication;
using ConfigurationMaster.Model.Communication.WriteParameters;

namespace ConfigurationMaster.App.Models.ButtonParameter
{
	public class FinishButtonParameter : ButtonParameterBase
	{
		public List<WriteParameterMessageModel> Parameters { get; }

		public FinishButtonParameter(List<WriteParameterMessageModel> parameters) : base(
			MainContentButtonType.Finish)
		{
			Parameters = parameters;
		}
	}
}
