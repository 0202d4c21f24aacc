/*
 * Records one-second microphone clips in a loop and, once a loud clip is followed by a quiet one,
 * plays the last loud clip back at a higher pitch. StartRecord waits for the microphone to be
 * idle, then starts a clip. Update sees when recording ends and calls JudgeRecord. JudgeRecord
 * measures the peak sample and then stores the samples, records again, or plays back the stored
 * samples. When playback ends, Update clears the store and records again. The flags
 * microphoneWorking and audioclipWorking pass control between these steps, and OnGUI displays
 * them.
 */
using UnityEngine;
using System.Collections;
using System.Threading;

namespace MonoEngine {

    

    public class RecordAudio : MonoBehaviour
    {
        private Thread thread;
        private float[] samplesList;
        private AudioSource _audioSource;
        public string audioIsPlaying;
        public float samplesMaxValue;
        public int ClipLength;

        public bool IsShowGui = true;

        public bool audioclipWorking = false;
        public bool microphoneWorking = false;

    

        void Start()
        {
            _audioSource = GetComponent<AudioSource>();
            StartCoroutine(StartRecord());
        }

        void Update()
        {
            audioIsPlaying = _audioSource.isPlaying.ToString();
            // A value of -1 is SleepTimeout.NeverSleep, which keeps the screen from dimming while
            // this runs.
            Screen.sleepTimeout = -1;
            if (microphoneWorking)
            {
                // The clip does not loop, so recording stops by itself after one second and this
                // check then turns true.
                if (!Microphone.IsRecording(null))
                {
                    microphoneWorking = false;
                    JudgeRecord();
                }
            }
            if (audioclipWorking)
            {
                if (!_audioSource.isPlaying)
                {
                    samplesList = null;
                    StopCoroutine(StartRecord());
                    StartCoroutine(StartRecord());
                    audioclipWorking = false;
                }
            }
        }

        IEnumerator StartRecord()
        {
            while (true)
            {
                // Waits until the default device reports no recording position, checking once per
                // frame.
                if (Microphone.GetPosition(null) <= 0)
                {
                    // Uses the default device, no looping, one second at 44100 Hz, so one channel
                    // holds 44100 samples. The clip it replaces is freed first.
                    Destroy(_audioSource.clip);
                    _audioSource.clip = Microphone.Start(null, false, 1, 44100);
                    microphoneWorking = true;
                    break;
                }
                yield return 1;
            }
        }

        public void JudgeRecord()
        {
            float maxValue = 0;
            // One mono second at 44100 Hz gives a buffer of 44100 floats.
            float[] samples = new float[_audioSource.clip.samples * _audioSource.clip.channels];
            _audioSource.clip.GetData(samples, 0);
            for (int i = 0; i < samples.Length; i++)
            {
                var wavePeak = samples[i];
                var value = Mathf.Abs(wavePeak);
                if (maxValue < value)
                {
                    maxValue = value;
                }
            }

            samplesMaxValue = maxValue;
            // Samples range from -1 to 1. A peak above 0.1 counts as sound; for example, a peak of
            // 0.25 stores these samples and records again.
            if (maxValue > 0.1f)
            {
                StopCoroutine(StartRecord());
                StartCoroutine(StartRecord());
                samplesList = samples;
            }
            else
            {
                if (_audioSource.clip != null)
                {
                    // Plays only when an earlier loud clip was stored and has more than 2000
                    // samples.
                    if (samplesList != null && samplesList.Length > 2000)
                    {
                        // The new clip is mono at 44100 Hz, the same format the recording used,
                        // and its length is the stored sample count.
                        AudioClip audioClip2 = AudioClip.Create("tom", samplesList.Length, 1, 44100, false);
                        audioClip2.SetData(samplesList, 0);
                        Destroy(_audioSource.clip);
                        _audioSource.clip = audioClip2;


                        _audioSource.loop = false;
                        // Pitch 1.2 plays the clip faster as well as higher, so 44100 samples last
                        // about 0.83 s.
                        _audioSource.pitch = 1.2f;
                        _audioSource.Play();
                        // Update sees playback end through this flag, then clears samplesList and
                        // starts recording again.
                        audioclipWorking = true;
                    }
                    else
                    {
                        StopCoroutine(StartRecord());
                        StartCoroutine(StartRecord());
                    }
                }
                else
                {
                    StopCoroutine(StartRecord());
                    StartCoroutine(StartRecord());
                }

            }
        }

        void OnGUI()
        {
            if (!IsShowGui)
                return;
            GUI.color = Color.red;
            GUI.Label(new Rect(60, 30, Screen.width, 40), "samplesMaxValue:" + samplesMaxValue);
            GUI.Label(new Rect(60, 60, Screen.width, 40), "ClipLength:" + ClipLength);
            GUI.Label(new Rect(60, 90, Screen.width, 40), "audioIsPlaying:" + audioIsPlaying);
            GUI.Label(new Rect(60, 120, Screen.width, 40), "audioclipWorking:" + audioclipWorking);
            GUI.Label(new Rect(60, 150, Screen.width, 40), "microphoneWorking:" + microphoneWorking);
            GUI.Label(new Rect(60, 180, Screen.width, 40), "audio.clip.samples:" + _audioSource.clip.samples);
            GUI.Label(new Rect(60, 210, Screen.width, 40), "audio.clip.length:" + _audioSource.clip.length);
            GUI.Label(new Rect(60, 240, Screen.width, 40), "audio.clip.channels:" + _audioSource.clip.channels);
            GUI.Label(new Rect(60, 270, Screen.width, 40), "Microphone.GetPosition:" + Microphone.GetPosition(null));
        }
    }

  

}
