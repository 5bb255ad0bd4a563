/*
 * Declares a DeviceBase device with DoCount 32 and zero Di, Ai and Ao counts, plus a display name
 * that carries its address and port settings.
 */
using ConfigurationMaster.App.ViewModels.Tabs.TabContent.DeviceConnection;

namespace ConfigurationMaster.App.ViewModels.Tabs.TabContent.MellelixConnection;

public class МУ110_32Р : DeviceBase
{
    protected override int DiCount => 0;
    protected override int AiCount => 0;
    protected override int DoCount => 32;
    protected override int AoCount => 0;
    public override string Name => "МУ110-32Р (5 адрес, 9600, 8n1)";
}
