/*
 * Declares a DeviceBase device with DoCount 16 and zero Di, Ai and Ao counts, plus a display name
 * that carries its address and port settings.
 */
using ConfigurationMaster.App.ViewModels.Tabs.TabContent.DeviceConnection;

namespace ConfigurationMaster.App.ViewModels.Tabs.TabContent.MellelixConnection;

public class МУ110_16Р : DeviceBase
{
    protected override int DiCount => 0;
    protected override int AiCount => 0;
    protected override int DoCount => 16;
    protected override int AoCount => 0;
    public override string Name => "МУ110-16Р (2 адрес, 9600, 8n1)";
}
