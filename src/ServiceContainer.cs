using System;
using System.Collections.Generic;

/// <summary>
/// Keyed by the exact generic type used when adding, so a service added as a concrete type is not
/// found under its interface.
/// </summary>
public class ServiceContainer : IServiceProvider
{
    Dictionary<Type, object> services = new Dictionary<Type, object>();

    /// <summary>
    /// Adds a new service to the collection.
    /// </summary>
    public void AddService<T>(T service)
    {
        // Adding a second service of the same type throws.
        services.Add(typeof(T), service);
    }


    /// <summary>
    /// Looks up the specified service.
    /// </summary>
    public object GetService(Type serviceType)
    {
        object service;

        // Returns null for unknown types instead of throwing.
        services.TryGetValue(serviceType, out service);

        return service;
    }
}
