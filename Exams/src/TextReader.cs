/*
 * Speaks text through one SpeechSynthesizer shared by every instance and by the static calls. The
 * static SpeakOut keeps the current voice when its culture matches the requested language;
 * otherwise it switches voices through ChangeLanguage. Speech is queued asynchronously.
 * Constructing an instance sets the volume and picks the first installed voice.
 */
using System;
using System.Linq;
using System.Speech.Synthesis;
using System.Speech.AudioFormat;
using Exams;

namespace Exams
{
    public class TextReader
    {
        public TextReader()
        {
            Initialize();
        }

        public static SpeechSynthesizer Speaker = new SpeechSynthesizer();
        public static bool SpeakOut(string text)
        {
            return SpeakOut(text, System.Threading.Thread.CurrentThread.CurrentUICulture.ToString());
        }
        public static bool SpeakOut(string text, string language)
        {
            if (string.IsNullOrWhiteSpace(language))
                return false;
            // The culture is lowercased, so the prefix test below only matches a lowercase
            // language prefix. Example: voice "en-GB" becomes "en-gb", and a request for "en-US"
            // matches on "en" and keeps that voice.
            var currentLang = Speaker.Voice == null ? string.Empty : Speaker.Voice.Culture.ToString().ToLower();
            if (Speaker.Voice != null)
            {
                if (string.Compare(currentLang, language, true) == 0 || currentLang.StartsWith(language.Split('-')[0]))
                {
                    Speaker.SpeakAsync(text);
                    return true;
                }
            }

            if (ChangeLanguage(language))
            {
                Speaker.SpeakAsync(text);
                return true;
            }
            return false;
        }

        static bool ChangeLanguage(string language)
        {
            var voices = Speaker.GetInstalledVoices();
            // Tries an exact, case-sensitive culture match first. Failing that, it takes the first
            // voice whose culture starts with the part before the first hyphen.
            var vs = voices.Where(x => x.VoiceInfo.Culture.ToString().CompareTo(language) == 0).ToArray();
            if (vs.Length > 0)
            {
                Speaker.SelectVoice(vs[0].VoiceInfo.Name);
                return true;
            }
            else
            {
                var lang = language.Split('-')[0];
                var vs2 = voices.Where(x => x.VoiceInfo.Culture.ToString().StartsWith(lang)).ToArray();
                if (vs2.Length > 0)
                {
                    Speaker.SelectVoice(vs2[0].VoiceInfo.Name);
                    return true;
                }
            }
            return false;
        }


        void Initialize()
        {
            Speaker.Volume = 100;
            var voicesc = Speaker.GetInstalledVoices();
            if (voicesc.Count > 0)
                Speaker.SelectVoice(voicesc[0].VoiceInfo.Name);
            else
                readable = false;
        }

        /// <summary>
        /// Cleared when no voice was installed at construction, which makes Read do nothing.
        /// </summary>
        bool readable = true;
        public void Read(string @string)
        {
            if (readable)
                Speaker.SpeakAsync(@string);
        }
    }
}
