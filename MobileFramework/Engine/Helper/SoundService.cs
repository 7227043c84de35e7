/*
 * Plays the app's fixed beep sounds through the platform IAudioHelper, which Xamarin.Forms
 * DependencyService resolves once, when the singleton is built. Each method plays one named wav
 * file and returns the helper's boolean result. Beep offers the same four sounds over that same
 * helper instance.
 */
using MobileFramework.OnPlatform;
using System;
using Xamarin.Forms;

namespace MobileFramework.Engine.Helper
{
    public class SoundService 
    {
        private static readonly SoundService _instance = new SoundService();
        public static SoundService Instance => _instance;
        public readonly IAudioHelper Action;
        public readonly Beep Beep;

        private SoundService()
        {
            Action = DependencyService.Get<IAudioHelper>();
            // Beep gets the helper resolved above, so both classes play through the same instance.
            Beep = new Beep(Action);
        }

        public Boolean BeepBell()
        {
            return Action.PlayWavFile("beep-bell.wav");
        }
        public Boolean BeepCall()
        {
            return Action.PlayWavFile("beep-call.wav");
        }
        public Boolean BeepScanner()
        {
            return Action.PlayWavFile("beep-scanner.wav");
        }
        public Boolean BeepTone()
        {
            return Action.PlayWavFile("beep-tone.wav");
        }
    }
    public class Beep
    {
        private IAudioHelper helper;
        public Beep(IAudioHelper helper)
        {
            this.helper = helper;
        }

        public bool Bell()
        {
            return helper.PlayWavFile("beep-bell.wav");
        }
        public bool Call()
        {
            return helper.PlayWavFile("beep-call.wav");
        }
        public bool Scanner()
        {
            return helper.PlayWavFile("beep-scanner.wav");
        }
        public bool Tone()
        {
            return helper.PlayWavFile("beep-tone.wav");
        }
    }
}
