/*
 * Device type with 8 DI, 4 AI, 8 DO and 3 AO ports; DeviceBase.Init creates the ports from these
 * counts.
 */
namespace ConfigurationMaster.App.ViewModels.Tabs.TabContent.MellelixConnection;

public class BRIDATRA : DeviceBase
{
    protected override int DiCount => 8;
    protected override int AiCount => 4;
    protected override int DoCount => 8;
    protected override int AoCount => 3;
    public override string Name => "BRIDATRA";
}
