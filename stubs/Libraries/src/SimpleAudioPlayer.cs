// Stand-in for Plugin.SimpleAudioPlayer (not served by NuGet): Load reads the sound file (app assets = paths relative
// to the current directory); the device has no speaker, so Play plays nothing.
using System.IO;

namespace Plugin.SimpleAudioPlayer
{
    public interface ISimpleAudioPlayer
    {
        double Volume { get; set; }
        bool Load(string fileName);
        void Play();
    }

    public static class CrossSimpleAudioPlayer
    {
        public static ISimpleAudioPlayer Current { get; } = new SilentPlayer();

        class SilentPlayer : ISimpleAudioPlayer
        {
            byte[] _sound;
            public double Volume { get; set; }

            public bool Load(string fileName)
            {
                _sound = File.Exists(fileName) ? File.ReadAllBytes(fileName) : null;
                return _sound != null;
            }

            public void Play() { }
        }
    }
}
