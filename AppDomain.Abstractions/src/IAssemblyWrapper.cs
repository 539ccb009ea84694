using System;
using System.Collections.Generic;
using System.Reflection;

namespace AppDomain.Abstractions
{
    // Access to the loaded assemblies, so callers can scan them for types.
    public interface IAssemblyWrapper
    {
        IEnumerable<Assembly> GetCurrentAssemblies();

        bool IsDynamic(Assembly assembly);

        bool IsInterface(Type type);
    }
}
