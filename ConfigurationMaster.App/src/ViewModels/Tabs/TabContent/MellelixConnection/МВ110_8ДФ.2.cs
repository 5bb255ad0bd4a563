/*
 * Device type with only 8 DI ports; it has no AI, DO or AO ports.
 */
namespace ConfigurationMaster.App.ViewModels.Tabs.TabContent.MellelixConnection;

public class МВ110_8ДФ : DeviceBase
{
    protected override int DiCount => 8;
    protected override int AiCount => 0;
    protected override int DoCount => 0;
    protected override int AoCount => 0;
    public override string Name => "МВ110-8ДФ (1 адрес, 9600, 8n1";
}
