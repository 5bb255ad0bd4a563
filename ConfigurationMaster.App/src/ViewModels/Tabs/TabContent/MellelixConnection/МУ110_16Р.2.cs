/*
 * Device type with only 16 DO ports; it has no DI, AI or AO ports.
 */
namespace ConfigurationMaster.App.ViewModels.Tabs.TabContent.MellelixConnection;

public class МУ110_16Р : DeviceBase
{
    protected override int DiCount => 0;
    protected override int AiCount => 0;
    protected override int DoCount => 16;
    protected override int AoCount => 0;

    public override string Name => "МУ110-16Р (2 адрес, 9600, 8n1)";
}
