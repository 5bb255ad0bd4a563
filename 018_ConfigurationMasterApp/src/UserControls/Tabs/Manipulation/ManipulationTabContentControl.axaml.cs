using Avalonia.Controls;
using ConfigurationMaster.App.UserControls.ParameterTable;
using Avalonia;
using Avalonia.Platform;
using Avalonia.Markup.Xaml;
using System.Diagnostics.CodeAnalysis;
using System.CodeDom.Compiler;

namespace ConfigurationMaster.App.UserControls.Tabs.Manipulation;

public class ManipulationTabContentControl : UserControl
{
    public ManipulationTabContentControl()
    {
        this.InitializeComponent();
    }

    [GeneratedCode("Avalonia.Generators.NameGenerator.InitializeComponentCodeGenerator", "11.2.3.0")]
    [ExcludeFromCodeCoverage]
    public void InitializeComponent(bool loadXaml = true)
    {
        if (loadXaml) {
            Avalonia.Markup.Xaml.AvaloniaXamlLoader.Load(this);
        }
    }
}
