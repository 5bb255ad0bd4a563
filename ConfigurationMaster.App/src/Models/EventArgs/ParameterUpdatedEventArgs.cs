/*
 * Event data wrapping a value-change event with the Guid of the parameter it belongs to, keeping
 * the original arguments intact.
 */
using System;

namespace ConfigurationMaster.App.Models.EventArgs
{
	internal class ParameterUpdatedEventArgs : EventArgsBase
	{
		internal Guid ParameterId { get; }

		internal ValueChangedEventArgs SourceEventArgs { get; }

		public ParameterUpdatedEventArgs(Guid parameterId, ValueChangedEventArgs e)
		{
			ParameterId = parameterId;
			SourceEventArgs = e;
		}
	}
}
