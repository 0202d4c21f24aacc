/*
 * Feeds RecordAudio two microphone takes, a loud one-second 440 Hz tone followed by a quiet one.
 * It checks that the component records, plays the loud take back once a quiet take follows, and
 * then returns to recording.
 */
using System;
using MonoEngine;
using UnityEngine;
using Xunit;

namespace MonoEngine.Tests
{
    public class RecordAudioTests
    {
        public RecordAudioTests() { Host.Clear(); }

        /// <summary>
        /// One second of a 440 Hz sine at 44100 samples per second, scaled to the given peak.
        /// </summary>
        static float[] Tone(float amplitude)
        {
            float[] samples = new float[44100];
            for (int i = 0; i < samples.Length; i++) samples[i] = amplitude * (float)Math.Sin(2 * Math.PI * 440 * i / 44100);
            return samples;
        }

        [Fact]
        public void RecordAudioPlaysTheLoudTakeBackAfterAQuietOne()
        {
            Host.FeedMicrophone(Tone(0.5f));
            Host.FeedMicrophone(Tone(0.01f));
            GameObject go = new GameObject("mic", typeof(AudioSource));
            RecordAudio record = go.AddComponent<RecordAudio>();
            AudioSource source = go.GetComponent<AudioSource>();

            Host.Run(0.5f);
            AudioClip first = source.clip;
            Host.Run(0.55f);
            Assert.True(first == null);
            Assert.InRange(record.samplesMaxValue, 0.49f, 0.5f);
            Assert.True(record.microphoneWorking);
            Assert.False(record.audioclipWorking);

            Host.Run(1);
            Assert.InRange(record.samplesMaxValue, 0.009f, 0.01f);
            Assert.True(record.audioclipWorking);
            Assert.False(record.microphoneWorking);
            Assert.Equal(44100, source.clip.samples);
            // At pitch 1.2 the 44100-sample take lasts 1/1.2 ≈ 0.83 s, so playback is still
            // running at 0.75 s and is done by 0.85 s.
            Assert.Equal(1.2f, source.pitch);
            Assert.True(source.isPlaying);
            float[] played = new float[44100];
            source.clip.GetData(played, 0);
            Assert.Equal(Tone(0.5f), played);

            Host.Run(0.75f);
            Assert.True(record.audioclipWorking);
            Host.Run(0.1f);
            Assert.False(record.audioclipWorking);
            Assert.True(record.microphoneWorking);

            string gui = ConsoleLog.Of(() => Host.SendMessage(go, "OnGUI"));
            Assert.Contains("audio.clip.samples:44100", gui);
            Assert.Contains("microphoneWorking:True", gui);
            // -1 is SleepTimeout.NeverSleep, which keeps the screen awake.
            Assert.Equal(-1, Screen.sleepTimeout);
        }
    }
}
