/*
 * Contract for running device connection logic and exposing the list of device connections.
 */
using ConfigurationMaster.App.ViewModels.Tabs.TabContent.DeviceConnection;
using System.Collections.Generic;

namespace ConfigurationMaster.App.ViewModels.Tabs.TabContent.MellelixConnection;

public interface IMellelixConnectionLogic
{
    public List<DeviceConnection.DeviceConnection> DeviceConnections { get; }

    public void Execute();
}
