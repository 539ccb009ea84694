/*
 * Holds two shared Autofac containers that other code resolves services from.
 */
using Autofac;

namespace Shell.PCL.Components
{
    public static class ComponentsContainer
    {
        public static IContainer SeedContext { get; set; }

        public static IContainer Context { get; set; }
    }
}
