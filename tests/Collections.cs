using Xunit;

namespace Tests
{
    /// <summary>Tests that share the device's static state (settings, SOLRIFEN, environment) run one after another.</summary>
    [CollectionDefinition("device", DisableParallelization = true)]
    public class DeviceCollection { }

    /// <summary>Sessions of the real program run one after another, so that their timing does not depend on each other.</summary>
    [CollectionDefinition("screen", DisableParallelization = true)]
    public class ScreenCollection { }
}
