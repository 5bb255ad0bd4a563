/*
 * Base event data stamping each instance with its local creation time.
 */
using System;

namespace ConfigurationMaster.App.Models.EventArgs
{
	public class EventArgsBase : System.EventArgs
	{
		public DateTime Date { get; }

		internal EventArgsBase()
		{
			Date = DateTime.Now;
		}
	}
}
