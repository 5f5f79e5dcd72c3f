// MasterAudio's persistent settings (device-like, plain stand-in): holds the music mute flag.
namespace DarkTonic.MasterAudio
{
    public static class PersistentAudioSettings
    {
        public static bool? MusicMuted { get; set; }
    }
}
