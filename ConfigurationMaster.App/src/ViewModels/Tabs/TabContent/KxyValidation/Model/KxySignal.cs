/*
 * Carries one mapped signal: output name, localization key, physical terminal number and logical
 * index.
 */
namespace ConfigurationMaster.App.ViewModels.Tabs.TabContent.KxyValidation.Model;

public class KxySignal
{
    public string Name { get; init; } = string.Empty;
    public string Loc { get; init; } = string.Empty;
    public uint Value { get; init; }          
    public uint LogicalIndex { get; init; }    
}
