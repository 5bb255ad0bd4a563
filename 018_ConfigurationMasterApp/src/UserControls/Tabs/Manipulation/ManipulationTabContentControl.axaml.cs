using Avalonia.Controls;
using ConfigurationMaster.App.UserControls.ParameterTable;
using Avalonia;
using Avalonia.Platform;
using Avalonia.Markup.Xaml;
using System.Diagnostics.CodeAnalysis;
using System.CodeDom.Compiler;

namespace ConfigurationMaster.App.UserControls.Tabs.Manipulation;

public partial class ManipulationTabContentControl : UserControl
{
    public ManipulationTabContentControl()
    {
        this.InitializeComponent();
    }
}
