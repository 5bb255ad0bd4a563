/*
 * Registers the app's services in a Microsoft dependency injection collection through one public
 * entry point, AddServices, which calls private helpers for localization, view models, the
 * Configurer integration, value converters, tab content factories, common services and value
 * writers. Most registrations are singletons shared for the container's life; the dialog and
 * export services are transient. Writers, converters and tab factories are added several times
 * under one interface, so enumerating that interface yields every implementation in registration
 * order.
 */
using ConfigurationMaster.App.Services;
using ConfigurationMaster.App.Services.LocalizationService;
using ConfigurationMaster.App.Services.ParameterValue;
using ConfigurationMaster.App.Services.ParameterValue.FromViewModelConverters;
using ConfigurationMaster.App.Services.ParameterValue.ToViewModelConverters;
using ConfigurationMaster.App.Services.ParameterValue.ValueWriters.ModelValueWriters;
using ConfigurationMaster.App.Services.ParameterValue.ValueWriters.ViewModelValueWriters;
using ConfigurationMaster.App.Services.Tabs;
using ConfigurationMaster.App.ViewModels;
using ConfigurationMaster.ConfigurerIntegration.Extensions;
using ConfigurationMaster.Model;
using Microsoft.Extensions.DependencyInjection;

namespace ConfigurationMaster.App.Extensions;

// DI Container에 주입될 서비스들을 정의합니다.
public static class ServiceCollectionExtensions
{
    /// <summary>
    /// Only records registrations; nothing is constructed until the provider built from this
    /// collection resolves a service.
    /// </summary>
    public static void AddServices(this IServiceCollection services)
    {
        // 문자열 리소스
        services.AddLocalizationServices();
        
        // ViewModel
        services.AddViewModels();
        
        // Configurer
        services.AddConfigurerIntegrationServices();

        // FactoryCommon
        services.AddCommonServices();

        // Value Converters
        services.AddValueConverters();

        // TabContentFactories
        services.AddTabContentFactories();
        
        // Common Services
        services.AddCommonServices();

        // Value Writers
        services.AddValueWriters();
        
        // Misc
        services.AddSingleton<IWindowProvider, CurrentWindowProvider>();
        // Transient, so each resolution gets a new dialog or export service instead of a shared
        // one.
        services.AddTransient<IDialogService, DialogService>();
        services.AddTransient<IParametersExportService, ParametersExportService>();
    }

    private static void AddViewModels(this IServiceCollection collection)
    {
        // A single MainWindowViewModel instance is shared by every consumer.
        collection.AddSingleton<MainWindowViewModel>();
    }

    /// <summary>
    /// Each interface gets several implementations, so consumers resolve them as IEnumerable and
    /// pick one per value type.
    /// </summary>
    private static void AddValueWriters(this IServiceCollection serviceCollection)
    {
        // One model writer per value kind: enum, string, decimal, ulong and long. Resolving a
        // single IModelValueWriter rather than the enumeration returns LongValueWriter, the last
        // one added.
        serviceCollection.AddSingleton<IModelValueWriter, EnumValueWriter>();
        serviceCollection.AddSingleton<IModelValueWriter, StringValueWriter>();
        serviceCollection.AddSingleton<IModelValueWriter, DecimalValueWriter>();
        serviceCollection.AddSingleton<IModelValueWriter, UlongValueWriter>();
        serviceCollection.AddSingleton<IModelValueWriter, LongValueWriter>();

        // View-model writers cover the same five kinds in the same order.
        serviceCollection.AddSingleton<IViewModelValueWriter, EnumViewModelValueWriter>();
        serviceCollection.AddSingleton<IViewModelValueWriter, StringViewModelValueWriter>();
        serviceCollection.AddSingleton<IViewModelValueWriter, DecimalViewModelValueWriter>();
        serviceCollection.AddSingleton<IViewModelValueWriter, UlongViewModelValueWriter>();
        serviceCollection.AddSingleton<IViewModelValueWriter, LongViewModeValueWriter>();
    }

    private static void AddValueConverters(this IServiceCollection services)
    {
        // Converters into view models cover enum, string, decimal, ulong and long.
        services.AddSingleton<IValueToViewModelConverter, EnumValueToViewModelConverter>();
        services.AddSingleton<IValueToViewModelConverter, StringValueToViewModelConverter>();
        services.AddSingleton<IValueToViewModelConverter, DecimalValueToViewModelConverter>();
        services.AddSingleton<IValueToViewModelConverter, UlongValueToViewModelConverter>();
        services.AddSingleton<IValueToViewModelConverter, LongValueToViewModelConverter>();

        // Converters back from view models cover enum, string, float, long and ulong, enumerated
        // in this order.
        services.AddSingleton<IValueFromViewModelConverter, EnumValueFromViewModelConverter>();
        services.AddSingleton<IValueFromViewModelConverter, StringValueFromViewModelConverter>();
        services.AddSingleton<IValueFromViewModelConverter, FloatValueFromViewModelConverter>();
        services.AddSingleton<IValueFromViewModelConverter, LongValueFromViewModelConverter>();
        services.AddSingleton<IValueFromViewModelConverter, UlongValueFromViewModelConverter>();
    }

    private static void AddTabContentFactories(this IServiceCollection services)
    {
        // Enumerating ITabContentFactory lists these in the order added, with
        // DefaultTabContentFactory last; a single resolution returns that last one.
        services.AddSingleton<ITabContentFactory, ManipulationTabContentFactory>();
        services.AddSingleton<ITabContentFactory, CalibrationTabContentFactory>();
        services.AddSingleton<ITabContentFactory, TotalTabContentFactory>();
        services.AddSingleton<ITabContentFactory, MellelixConnectionTabContentFactory>();
        services.AddSingleton<ITabContentFactory, KxyValidationTabContentFactory>();
        services.AddSingleton<ITabContentFactory, KxyConnectionTabContentFactory>();
        // One result shared by the KXY1-M02 validation tab (writes it) and connection tab (reads it).
        services.AddSingleton<ViewModels.Tabs.TabContent.KxyValidation.Model.KxyFunctionResult>();
        services.AddSingleton<ITabContentFactory, DefaultTabContentFactory>();
    }

    private static void AddLocalizationServices(this IServiceCollection services)
    {
        // One LocalizationService instance is shared app-wide.
        services.AddSingleton<ILocalizationService, LocalizationService>();
    }
    
    private static void AddCommonServices(this IServiceCollection services)
    {
        // Tab, value and device-context services and WizardRoot are singletons, so all consumers
        // share their state.
        services.AddSingleton<ITabService, TabService>();
        services.AddSingleton<IValueService, ValueService>();
        services.AddSingleton<IDeviceContext, DeviceContext>();
        services.AddSingleton<WizardRoot>();
    }
}
