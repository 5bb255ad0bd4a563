/*
 * Button parameter tagged Writing that carries the changed parameters as write-parameter messages;
 * the property keeps the list reference as passed in, with no copy.
 */
using System.Collections.Generic;
using ConfigurationMaster.App.Models.Enum;
using ConfigurationMaster.Model.Communication.WriteParameters;           
                  
namespace ConfigurationMaster.App.Models.ButtonParameter
{
	public class SendValuesButtonParameter : ButtonParameterBase
	{
		public List<WriteParameterMessageModel> ChangedParameters { get; }
		
		public SendValuesButtonParameter(List<WriteParameterMessageModel> changedParameters)  : base(
			MainContentButtonType.Writing)
		{
			ChangedParameters = changedParameters;
		}
	}
}
