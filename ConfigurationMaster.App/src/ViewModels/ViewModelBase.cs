using ReactiveUI;

namespace ConfigurationMaster.App.ViewModels
{
    /// <summary>
    /// Shared ReactiveObject base giving every view model property-change notification.
    /// </summary>
    public class ViewModelBase : ReactiveObject
    {
    }
}
