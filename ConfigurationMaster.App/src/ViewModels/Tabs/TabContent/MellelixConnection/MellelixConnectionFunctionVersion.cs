/*
 * Lists the connection function versions a caller can choose between.
 */
namespace ConfigurationMaster.App.ViewModels.Tabs.TabContent.MellelixConnection;

public enum MellelixConnectionFunctionVersion
{
    Legacy,
    Version130
}
