/*
 * Button parameter with no payload, always tagged with the Cancel button type.
 */
using ConfigurationMaster.App.Models.Enum;

namespace ConfigurationMaster.App.Models.ButtonParameter
{
	public class CancelButtonParameter : ButtonParameterBase
	{
		public CancelButtonParameter() : base(MainContentButtonType.Cancel)
		{
		}
	}
}
