/*
 * Declares a contract whose one method hands back an Autofac ContainerBuilder.
 */
using Autofac;

namespace Shell.PCL
{
    public interface IDependencyRegisterer
    {
        ContainerBuilder RegisterDependencies();
    }
}
