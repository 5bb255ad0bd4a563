/*
 * Event data naming which main-content button was used; it is internal, so only this assembly can
 * create or see it.
 */
using ConfigurationMaster.App.Models.Enum;

namespace ConfigurationMaster.App.Models.EventArgs
{
	internal class MainContentButtonEventArgs : EventArgsBase
	{
		public MainContentButtonType MainContentButtonType { get; }

		internal MainContentButtonEventArgs(MainContentButtonType mainContentButtonType)
		{
			MainContentButtonType = mainContentButtonType;
		}
	}
}
