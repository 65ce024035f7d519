// Part of a stand-in for the Unity engine that lets the game's scripts run here.
// No particles are simulated: the system keeps its settings and whether it is playing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public struct Particle
        {
        }

        [SerializeField]
        Color m_StartColor = Color.white;
        [SerializeField]
        bool m_EnableEmission = true;
        [SerializeField]
        float m_PlaybackSpeed = 1f;
        [SerializeField]
        float m_StartLifetime = 5f;
        [SerializeField]
        float m_EmissionRate = 10f;

        public Color startColor
        {
            get { return m_StartColor; }
            set { m_StartColor = value; }
        }

        public bool enableEmission
        {
            get { return m_EnableEmission; }
            set { m_EnableEmission = value; }
        }

        public float playbackSpeed
        {
            get { return m_PlaybackSpeed; }
            set { m_PlaybackSpeed = value; }
        }

        public float startLifetime
        {
            get { return m_StartLifetime; }
            set { m_StartLifetime = value; }
        }

        public float emissionRate
        {
            get { return m_EmissionRate; }
            set { m_EmissionRate = value; }
        }

        public float time { get; set; }

        public bool isPlaying { get; private set; }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            foreach (ParticleSystem system in Systems(withChildren))
            {
                system.isPlaying = true;
            }
        }

        // Stops the children too, as Unity's Stop() does.
        public void Stop()
        {
            foreach (ParticleSystem system in Systems(true))
            {
                system.isPlaying = false;
            }
        }

        // There are no live particles to replace.
        public void SetParticles(Particle[] particles, int size)
        {
        }

        IEnumerable<ParticleSystem> Systems(bool withChildren)
        {
            return withChildren ? gameObject.GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }
    }
}
