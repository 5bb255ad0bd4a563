/*
 * Declares a DeviceBase device with AiCount 2 and zero Di, Do and Ao counts, plus a display name
 * that carries its address and port settings.
 */
using ConfigurationMaster.App.ViewModels.Tabs.TabContent.DeviceConnection;

namespace ConfigurationMaster.App.ViewModels.Tabs.TabContent.MellelixConnection;

public class МВ110_224_2А : DeviceBase
{
    protected override int DiCount => 0;
    protected override int AiCount => 2;
    protected override int DoCount => 0;
    protected override int AoCount => 0;
    public override string Name => "МВ110-224.2А (4 адрес, 9600, 8n1)";
}
