/*
 * Plays an MP3 or WAV file by name and returns a bool.
 */
namespace MobileFramework.OnPlatform
{
    public interface IAudioHelper
    {
        bool PlayMp3File(string filename);
        bool PlayWavFile(string filename);
    }
}
