/*
 * Device type with only 2 AI ports; it has no DI, DO or AO ports.
 */
namespace ConfigurationMaster.App.ViewModels.Tabs.TabContent.MellelixConnection;

public class МВ110_224_2А : DeviceBase
{
    protected override int DiCount => 0;
    protected override int AiCount => 2;
    protected override int DoCount => 0;
    protected override int AoCount => 0;

    public override string Name => "МВ110-224.2А (4 адрес, 9600, 8n1)";
}
