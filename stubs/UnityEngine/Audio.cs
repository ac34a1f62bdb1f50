// Stand-in for Unity's audio (UnityEngine): AudioClip and AudioSource as plain data, no sound.
// A source "plays" from Play until Stop, or until its clip's length has passed in Time.time.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class AudioClip
    {
        int samples;
        int frequency;

        /// <summary>Length in seconds; 0 when unknown (a placeholder clip).</summary>
        public float length
        {
            get { return frequency > 0 ? (float)samples / frequency : 0f; }
        }
    }

    public class AudioSource : Behaviour
    {
        AudioClip _clip;
        float _volume = 1f;
        float _pitch = 1f;
        bool playing;
        float position;       // seconds into the clip when playback (re)based
        float basedAt;        // Time.time of that base
        readonly List<float> oneShotEnds = new List<float>();

        public bool mute;
        public bool loop;
        public bool playOnAwake = true;

        public AudioClip clip
        {
            get { return _clip; }
            set { _clip = value; }
        }

        public float volume
        {
            get { return _volume; }
            set { _volume = Mathf.Clamp01(value); }
        }

        public float pitch
        {
            get { return _pitch; }
            set
            {
                Rebase();
                _pitch = Mathf.Clamp(value, -3f, 3f);
            }
        }

        /// <summary>Playback position in seconds of the current clip.</summary>
        public float time
        {
            get
            {
                if (!playing)
                {
                    return position;
                }
                float t = position + (Time.time - basedAt) * Mathf.Abs(_pitch);
                float len = _clip != null ? _clip.length : 0f;
                if (loop && len > 0f)
                {
                    t %= len;
                }
                return t;
            }
            set
            {
                position = Mathf.Max(0f, value);
                basedAt = Time.time;
            }
        }

        public bool isPlaying
        {
            get
            {
                if (!isActiveAndEnabled)
                {
                    return false;
                }
                if (playing)
                {
                    float len = _clip != null ? _clip.length : 0f;
                    if (loop || len <= 0f)
                    {
                        return true;
                    }
                    if (position + (Time.time - basedAt) * Mathf.Abs(_pitch) < len)
                    {
                        return true;
                    }
                    playing = false;
                }
                oneShotEnds.RemoveAll(end => end <= Time.time);
                return oneShotEnds.Count > 0;
            }
        }

        public void Play()
        {
            // Unity ignores Play on a disabled source or one without a clip.
            if (!isActiveAndEnabled || _clip == null)
            {
                return;
            }
            playing = true;
            position = 0f;
            basedAt = Time.time;
        }

        public void Stop()
        {
            playing = false;
            position = 0f;
            oneShotEnds.Clear();
        }

        /// <summary>Overlapping shot of a clip; counts toward isPlaying for the clip's length (none if unknown).</summary>
        public void PlayOneShot(AudioClip shot)
        {
            PlayOneShot(shot, 1f);
        }

        public void PlayOneShot(AudioClip shot, float volumeScale)
        {
            if (!isActiveAndEnabled || shot == null)
            {
                return;
            }
            if (shot.length > 0f && _pitch != 0f)
            {
                oneShotEnds.Add(Time.time + shot.length / Mathf.Abs(_pitch));
            }
        }

        void Rebase()
        {
            if (playing)
            {
                position = time;
                basedAt = Time.time;
            }
        }

        void OnEnable()
        {
            if (playOnAwake && _clip != null)
            {
                Play();
            }
        }

        void OnDisable()
        {
            Stop();
        }
    }
}
