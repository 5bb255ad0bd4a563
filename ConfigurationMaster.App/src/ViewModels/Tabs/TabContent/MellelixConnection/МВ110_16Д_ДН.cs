/*
 * Declares a DeviceBase device with DiCount 16 and no other counts, plus a display name that
 * carries its address and port settings.
 */
using ConfigurationMaster.App.ViewModels.Tabs.TabContent.DeviceConnection;

namespace ConfigurationMaster.App.ViewModels.Tabs.TabContent.MellelixConnection;

public class МВ110_16Д_ДН : DeviceBase
{
    protected override int DiCount => 16;
    protected override int AiCount => 0;
    protected override int DoCount => 0;
    protected override int AoCount => 0;
    public override string Name => "МВ110-16Д (6 адрес, 9600, 8n1)";
}
