using Xunit;

namespace Tests
{
    /// <summary>Tests that share the device's static state (settings, SOLRIFEN, environment) run one after another.</summary>
    [CollectionDefinition("device", DisableParallelization = true)]
    public class DeviceCollection { }
}
