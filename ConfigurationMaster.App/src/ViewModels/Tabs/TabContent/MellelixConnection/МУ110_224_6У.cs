/*
 * Declares a DeviceBase device with AoCount 6 and zero Di, Ai and Do counts, plus a display name
 * that carries its address and port settings.
 */
using ConfigurationMaster.App.ViewModels.Tabs.TabContent.DeviceConnection;

namespace ConfigurationMaster.App.ViewModels.Tabs.TabContent.MellelixConnection;

public class МУ110_224_6У : DeviceBase
{
    protected override int DiCount => 0;
    protected override int AiCount => 0;
    protected override int DoCount => 0;
    protected override int AoCount => 6;
    public override string Name => "МУ110-224.6У (3 адрес, 9600, 8n1)";
}
