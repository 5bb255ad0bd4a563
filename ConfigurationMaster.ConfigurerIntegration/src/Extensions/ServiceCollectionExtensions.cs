/*
 * Registers the integration layer's services with the dependency-injection container, all as
 * singletons: the communication service, the inbound, outbound and value message resolvers, the
 * services built on them, and a named-pipe client provider. Each resolver is added under a shared
 * interface, so a consumer that takes an IEnumerable of that interface receives every
 * implementation and can pick one by its match test. The value resolvers are added inside
 * AddInMessageResolvers but are also injected into outbound resolvers. That works because the
 * container builds singletons when they are first requested, not when they are registered.
 */
using ConfigurationMaster.ConfigurerIntegration.Interfaces;
using ConfigurationMaster.ConfigurerIntegration.Services;
using ConfigurationMaster.ConfigurerIntegration.Services.MessageResolvers.In;
using ConfigurationMaster.ConfigurerIntegration.Services.MessageResolvers.Out;
using ConfigurationMaster.ConfigurerIntegration.Services.MessageResolvers.Out.Calibration;
using ConfigurationMaster.ConfigurerIntegration.Services.MessageResolvers.Out.Manipulation;
using ConfigurationMaster.ConfigurerIntegration.Services.MessageResolvers.Values;
using ConfigurationMaster.ConfigurerIntegration.Services.TestData;
using ConfigurationMaster.NamedPipe;
using Microsoft.Extensions.DependencyInjection;

namespace ConfigurationMaster.ConfigurerIntegration.Extensions;

public static class ServiceCollectionExtensions
{
    /// <summary>
    /// Call this once per collection. AddSingleton always appends, so a second call would register
    /// each resolver twice and every IEnumerable consumer would see duplicates.
    /// </summary>
    public static void AddConfigurerIntegrationServices(this IServiceCollection collection)
    {
        collection.AddSingleton<ICommunicationService, ConfigurerCommunicationService>();

        collection.AddInMessageResolvers();
        collection.AddOutMessageResolvers();

        collection.AddSingleton<IInMessageService, InMessageService>();
        collection.AddSingleton<IOutMessageService, OutMessageService>();
        collection.AddSingleton<IParameterService, ParameterService>();
        collection.AddSingleton<ManipulationTestDataService>();
        collection.AddNamedPipe();
    }

    private static void AddNamedPipe(this IServiceCollection collection)
    {
        collection.AddSingleton<IClientProvider, NamedPipeClientProvider>();
    }
    private static void AddInMessageResolvers(this IServiceCollection collection)
    {
        // Each inbound resolver passes a different MessageTypeDto to its base, so at most one of
        // them matches a given message. Registration order is the order in which an
        // IEnumerable<IInMessageResolver> yields them.
        collection.AddSingleton<IInMessageResolver, ConfigureDeviceMessageResolver>();
        collection.AddSingleton<IInMessageResolver, CloseApplicationInMessageResolver>();
        collection.AddSingleton<IInMessageResolver, WriteParameterResultsMessageResolver>();
        collection.AddSingleton<IInMessageResolver, DeviceDataMessageResolver>();
        collection.AddSingleton<IInMessageResolver, BaseResponseInMessageResolver>();
        collection.AddSingleton<IInMessageResolver, ConfigurationMasterPositionResolver>();

        // The value resolvers turn typed parameter values into models and back.
        // ConfigureDeviceMessageResolver, DeviceDataMessageResolver and the write and calibration
        // outbound resolvers all depend on them.
        collection.AddParameterValueMessageResolvers();
    }

    private static void AddParameterValueMessageResolvers(this IServiceCollection collection)
    {
        collection.AddSingleton<IValueMessageResolver, StringValueMessageResolver>();
        collection.AddSingleton<IValueMessageResolver, LongValueMessageResolver>();
        collection.AddSingleton<IValueMessageResolver, UlongValueMessageResolver>();
        collection.AddSingleton<IValueMessageResolver, EnumValueMessageResolver>();
        collection.AddSingleton<IValueMessageResolver, DateTimeValueMessageResolver>();
        collection.AddSingleton<IValueMessageResolver, FloatValueMessageResolver>();
    }

    private static void AddOutMessageResolvers(this IServiceCollection collection)
    {
        // Each outbound resolver is keyed on a distinct MessageType. Start calibration uses
        // MessageType.Calibration, not a name that pairs with StopCalibration.
        collection.AddSingleton<IOutMessageResolver,  WriteParametersMessageResolver>();
        collection.AddSingleton<IOutMessageResolver, OpenChartOutMessageResolver>();
        collection.AddSingleton<IOutMessageResolver, BaseResponseOutMessageResolver>();
        collection.AddSingleton<IOutMessageResolver, StartCalibrationMessageResolver>();
        collection.AddSingleton<IOutMessageResolver, StopCalibrationMessageResolver>();

        collection.AddSingleton<IOutMessageResolver, StartManipulationMessageResolver>();
        collection.AddSingleton<IOutMessageResolver, StopManipulationMessageResolver>();
    }
}
