/*
 * Speaks text through the SAPI SpVoice object held by a lazily created shared instance.
 */
using K.Core.Common;
using System;
using System.Threading.Tasks;

namespace K.Core.Tools
{
    public class SpVoiceHelper
    {
        private static SpVoiceHelper instance;

        private SpeechLib.SpVoice voice;

        /// <summary>
        /// Uses rate 1, volume 70 and the first installed voice. If any of this fails, the
        /// exception is swallowed and voice may be left null, which makes speech a no-op.
        /// </summary>
        private SpVoiceHelper()
        {
            try
            {
                voice = new SpeechLib.SpVoiceClass();
                voice.Rate = 1;
                voice.Volume = 70;
                voice.Voice = voice.GetVoices("", "").Item(0);
            }
            catch (Exception)
            {
            }
        }

        public void SpeechTxt(string str)
        {
            // Speaks on a thread-pool task so the caller returns at once; speech errors are
            // ignored.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    if (voice != null)
                    {
                        voice.Speak(str, SpeechLib.SpeechVoiceSpeakFlags.SVSFDefault);
                    }
                }
                catch (Exception)
                {
                }
            });
        }

        public static SpVoiceHelper Instance
        {
            get
            {
                try
                {
                    // Created on first access.
                    if (instance == null)
                    {
                        instance = new SpVoiceHelper();
                    }
                    return instance;
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }
    }
}
