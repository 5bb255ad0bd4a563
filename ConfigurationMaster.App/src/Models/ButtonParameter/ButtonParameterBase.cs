/*
 * Base class for button parameters; it holds the main-content button type, set once in the
 * constructor.
 */
using ConfigurationMaster.App.Models.Enum;

namespace ConfigurationMaster.App.Models.ButtonParameter
{
	public class ButtonParameterBase
	{
		public MainContentButtonType ButtonType { get; }

		public ButtonParameterBase(MainContentButtonType buttonType)
		{
			ButtonType = buttonType;
		}
	}
}
