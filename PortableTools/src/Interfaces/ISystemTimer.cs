namespace PortableTools.Interfaces
{
    // Timer service registered by the platform; no caller uses a member of it yet.
    public interface ISystemTimer
    {
    }
}
