/*
 * Maps a contract type to a lazily built implementation, reached through one process-wide
 * instance. Registering the same contract again replaces the entry; the object is created on the
 * first Get and reused afterwards, and Get returns null for unregistered types.
 */
using System;
using System.Collections.Generic;

namespace Cyrora.Mobile.Core.Helpers
{
    public sealed class ServiceLocator
    {
        private static readonly Lazy<ServiceLocator> instance = new Lazy<ServiceLocator>(() => new ServiceLocator());
        private readonly Dictionary<Type, Lazy<object>> registeredServices = new Dictionary<Type, Lazy<object>>();

        public static ServiceLocator Instance => instance.Value;

        public void Register<TContract, TService>() where TService : new()
        {
            registeredServices[typeof(TContract)] = new Lazy<object>(() => new TService());
        }

        public T Get<T>() where T : class
        {
            if (registeredServices.TryGetValue(typeof(T), out var lazyItem))
            {
                return (T)lazyItem.Value;
            }
            return default;
        }
    }
}
