/*
 * Describes an installed app by its name, bundle identifier and version string.
 */
using System;

namespace SOLRIFEN.Model.Interafces
{
    public interface IDeviceApp
    {
        string AppName { get; set; }
        string BundleId { get; set; }
        string Version { get; set; }

    }
}
