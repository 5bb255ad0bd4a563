/*
 * Keeps one process-wide service provider so static code can resolve registered services; Create
 * must run before any GetService call.
 */
using Microsoft.Extensions.DependencyInjection;

namespace ConfigurationMaster.Services;

internal static class ServiceInjector
{
    private static IServiceProvider? _serviceProvider;
    internal static void Create(IServiceProvider serviceProvider)
    {
        _serviceProvider = serviceProvider;
    }

    internal static T? GetService<T>()
    {
        if (_serviceProvider == null)
        {
            // Reached when GetService runs before Create has stored a provider.
            throw new Exception("ServiceProvider not set");
        }
        // GetRequiredService throws when T is not registered, so this never returns null.
        return _serviceProvider.GetRequiredService<T>();
    }
}
