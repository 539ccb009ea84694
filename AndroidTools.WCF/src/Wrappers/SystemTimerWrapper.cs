using PortableTools.Interfaces;

namespace AndroidTools.Wrappers
{
    // The platform's ISystemTimer; the interface has no members yet.
    public class SystemTimerWrapper : ISystemTimer
    {
    }
}
