using System;
using System.Collections.Generic;
using SOLRIFEN.WCF.Interfaces;
using SOLRIFEN.WCF.Services;

namespace SOLRIFEN.Tools
{
    /// <summary>
    /// The library's service locator: the app registers its platform implementations, the library its databases and
    /// its device-admin client.
    /// </summary>
    public static class Instance
    {
        private static readonly Dictionary<Type, Func<object>> Factories = new Dictionary<Type, Func<object>>
        {
            { typeof(IDeviceAdminServiceInstance), () => new DeviceAdminServiceClient() }
        };

        public static void Register<T>(Func<T> factory)
        {
            lock (Factories) Factories[typeof(T)] = () => factory();
        }

        public static T Resolve<T>()
        {
            Func<object> factory;
            lock (Factories)
                if (!Factories.TryGetValue(typeof(T), out factory))
                    throw new InvalidOperationException($"{typeof(T).Name} is not registered");
            return (T)factory();
        }
    }
}
