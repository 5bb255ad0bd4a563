/*
 * Base event data for tabs, holding a tab Guid and name; its constructor is internal, so only this
 * assembly can construct instances.
 */
using System;
using ConfigurationMaster.Model.Communication;

namespace ConfigurationMaster.App.Models.EventArgs.Tab
{
	public class TabEventArgsBase : EventArgsBase
	{
		internal Guid TabId { get; }

		internal string TabName { get; }

		internal TabEventArgsBase(Guid tabId, string tabName)
		{
			TabId = tabId;
			TabName = tabName;
		}
	}
}
