// Stand-in for the SAPI interop types SpeechLib.SpVoice / SpVoiceClass (members 009 SpVoiceHelper
// calls). There is no SAPI speech engine here: creating SpVoiceClass throws, as creating the COM
// object does where SAPI is missing, so nothing is ever spoken.
using System;
using System.Runtime.InteropServices;

namespace SpeechLib
{
    public enum SpeechVoiceSpeakFlags
    {
        SVSFDefault = 0
    }

    public interface ISpeechObjectToken
    {
    }

    public interface ISpeechObjectTokens
    {
        ISpeechObjectToken Item(int index);
    }

    public interface SpVoice
    {
        int Rate { get; set; }
        int Volume { get; set; }
        ISpeechObjectToken Voice { get; set; }
        ISpeechObjectTokens GetVoices(string requiredAttributes, string optionalAttributes);
        int Speak(string text, SpeechVoiceSpeakFlags flags);
    }

    public class SpVoiceClass : SpVoice
    {
        public SpVoiceClass()
        {
            // REGDB_E_CLASSNOTREG: the SAPI voice class is not installed here.
            throw new COMException("SAPI SpVoice is not available (stand-in: no speech engine)", unchecked((int)0x80040154));
        }

        public int Rate { get; set; }
        public int Volume { get; set; }
        public ISpeechObjectToken Voice { get; set; }
        public ISpeechObjectTokens GetVoices(string requiredAttributes, string optionalAttributes) => throw new COMException("no SAPI");
        public int Speak(string text, SpeechVoiceSpeakFlags flags) => throw new COMException("no SAPI");
    }
}
