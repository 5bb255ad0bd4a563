/*
 * Internal event data holding a manipulation button type, readable only inside this assembly.
 */
using ConfigurationMaster.App.Models.Enum;

namespace ConfigurationMaster.App.Models.EventArgs
{
	internal class ManipulationButtonEventArgs : EventArgsBase
	{
		internal ManipulationButtonType Type { get; }

		internal ManipulationButtonEventArgs(ManipulationButtonType type)
		{
			Type = type;
		}
	}
}
