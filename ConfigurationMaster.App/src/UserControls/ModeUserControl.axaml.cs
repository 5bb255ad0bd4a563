/*
 * Avalonia user control whose constructor loads its markup-defined content.
 */
using Avalonia.Controls;

namespace ConfigurationMaster.App.UserControls;

public partial class ModeUserControl : UserControl
{
    public ModeUserControl()
    {
        // Builds the controls declared in the matching XAML file.
        InitializeComponent();
    }
}
