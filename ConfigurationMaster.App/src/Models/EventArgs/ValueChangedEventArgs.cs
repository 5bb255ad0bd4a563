/*
 * Event data for an edited value, carrying the old and new values as strings and a flag telling
 * whether the change is a revert.
 */
using ConfigurationMaster.Model.Communication.Values;

namespace ConfigurationMaster.App.Models.EventArgs
{
	public class ValueChangedEventArgs : EventArgsBase
	{
		internal string OldValueAsString { get; init; }

		internal string NewValueAsString { get; init; }

		internal bool IsReverting { get; }

		internal ValueChangedEventArgs(string oldValue, string newValue, bool isReverting)
		{
			OldValueAsString = oldValue;
			NewValueAsString = newValue;
			IsReverting = isReverting;
		}
	}
}
