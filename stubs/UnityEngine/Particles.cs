// Stand-in for Unity's ParticleSystem (UnityEngine): play state and emitted particles (spawn time,
// rotation, colour) as plain data; nothing is simulated or drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        struct Particle
        {
            public float bornAt;
            public float rotation;
            public Color color;
        }

        /// <summary>Unity's main module: a handle whose setters write through to its system.</summary>
        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public float startRotation
            {
                get { return system.startRotation; }
                set { system.startRotation = value; }
            }
        }

        float startRotation;
        Color startColor = Color.white;
        bool playOnAwake = true;
        bool playing;
        readonly List<Particle> particles = new List<Particle>();

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        public bool isPlaying
        {
            get { return playing; }
        }

        /// <summary>Plays this system and, as Unity does by default, the systems below it.</summary>
        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                ps.playing = true;
            }
        }

        public void Stop()
        {
            Stop(true);
        }

        /// <summary>Stops emitting; particles already out live on until their lifetime ends.</summary>
        public void Stop(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                ps.playing = false;
            }
        }

        /// <summary>Emits count particles at once with the main module's start values.</summary>
        public void Emit(int count)
        {
            for (int i = 0; i < count; i++)
            {
                particles.Add(new Particle { bornAt = Time.time, rotation = startRotation, color = startColor });
            }
        }

        IEnumerable<ParticleSystem> Systems(bool withChildren)
        {
            if (!withChildren)
            {
                return new[] { this };
            }
            return GetComponentsInChildren<ParticleSystem>(true);
        }

        // Unity starts a system with playOnAwake when its object comes alive.
        void Awake()
        {
            if (playOnAwake)
            {
                playing = true;
            }
        }
    }
}
