/*
 * Device type with only 32 DO ports; it has no DI, AI or AO ports.
 */
namespace ConfigurationMaster.App.ViewModels.Tabs.TabContent.MellelixConnection;

public class МУ110_32Р : DeviceBase
{
    protected override int DiCount => 0;
    protected override int AiCount => 0;
    protected override int DoCount => 32;
    protected override int AoCount => 0;

    public override string Name => "МУ110-32Р (5 адрес, 9600, 8n1)";
}
