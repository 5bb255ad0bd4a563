/*
 * Holds one process-wide ServiceProvider and resolves services from it; Create must run before
 * GetService, which throws otherwise.
 */
using System;
using Microsoft.Extensions.DependencyInjection;

namespace ConfigurationMaster.Services
{
    internal static class ServiceInjector
    {
        private static ServiceProvider _serviceProvider;

        internal static void Create(ServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
        }

        internal static T GetService<T>()
        {
            if (_serviceProvider == null) throw new Exception("ServiceProvider not set");

            // GetRequiredService throws when T is not registered instead of returning null.
            return _serviceProvider.GetRequiredService<T>();
        }
    }
}
