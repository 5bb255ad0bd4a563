/*
 * Maps any ViewModelBase to a view by renaming its type and creating that type, with the view
 * model as its DataContext.
 */
using System;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using ConfigurationMaster.App.ViewModels;

namespace ConfigurationMaster.App;

public class ViewLocator : IDataTemplate
{
    public Control? Build(object? data)
    {
        if (data is null)
            return null;

        // Every occurrence is replaced, namespace included:
        // ConfigurationMaster.App.ViewModels.MainWindowViewModel becomes
        // ConfigurationMaster.App.Views.MainWindowView.
        var name = data.GetType().FullName!.Replace("ViewModel", "View", StringComparison.Ordinal);
        var type = Type.GetType(name);

        if (type != null)
        {
            var control = (Control)Activator.CreateInstance(type)!;
            control.DataContext = data;
            return control;
        }

        return new TextBlock { Text = "Not Found: " + name };
    }

    public bool Match(object? data)
    {
        return data is ViewModelBase;
    }
}
