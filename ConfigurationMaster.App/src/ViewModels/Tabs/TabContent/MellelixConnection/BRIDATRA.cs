/*
 * Declares the BRIDATRA device for DeviceBase with DiCount 8, AiCount 4, DoCount 8, AoCount 3 and
 * its display name.
 */
using ConfigurationMaster.App.ViewModels.Tabs.TabContent.DeviceConnection;

namespace ConfigurationMaster.App.ViewModels.Tabs.TabContent.MellelixConnection;

public class BRIDATRA : DeviceBase
{
    protected override int DiCount => 8;
    protected override int AiCount => 4;
    protected override int DoCount => 8;
    protected override int AoCount => 3;
    public override string Name => "BRIDATRA";
}
