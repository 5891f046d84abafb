// Stand-in for UnityEngine's legacy particles (ParticleEmitter, Particle): world-space particles that are emitted, move and expire (engine not rebuilt here).
namespace UnityEngine
{
    public struct Particle
    {
        public Vector3 position { get; set; }
        public Vector3 velocity { get; set; }
        public float energy { get; set; }
    }

    public class ParticleEmitter : Component
    {
        Particle[] _particles = new Particle[0];
        float _pending;
        public bool enabled { get; set; } = true;
        public bool emit { get; set; } = true;
        public float minEmission { get; set; } = 50f;
        public float maxEmission { get; set; } = 50f;
        public float minEnergy { get; set; } = 3f;
        public float maxEnergy { get; set; } = 3f;
        public Vector3 localVelocity { get; set; }
        public Vector3 rndVelocity { get; set; }
        public Particle[] particles { get => (Particle[])_particles.Clone(); set => _particles = value == null ? new Particle[0] : (Particle[])value.Clone(); }
        public int particleCount => _particles.Length;
        public void ClearParticles() { _particles = new Particle[0]; _pending = 0; }

        /// <summary>
        /// Particles here always live in world space and move only by their own velocity, unlike
        /// Unity's legacy emitter, which also has a useWorldSpace switch and gives each particle
        /// size, color and rotation.
        /// </summary>
        void Advance(float dt)
        {
            var next = new System.Collections.Generic.List<Particle>(_particles.Length);
            foreach (Particle p in _particles)
            {
                Particle q = p;
                q.energy -= dt;
                if (q.energy <= 0) continue;
                q.position += q.velocity * dt;
                next.Add(q);
            }
            if (emit)
            {
                _pending += Random.Range(minEmission, maxEmission) * dt;
                for (; _pending >= 1; _pending--)
                {
                    Vector3 r = Random.insideUnitSphere;
                    float e = Random.Range(minEnergy, maxEnergy);
                    next.Add(new Particle
                    {
                        position = transform.position,
                        velocity = transform.rotation * localVelocity + Vector3.Scale(r, rndVelocity),
                        energy = e
                    });
                }
            }
            _particles = next.ToArray();
        }

        internal static void Simulate(float dt)
        {
            foreach (ParticleEmitter e in Engine.ActiveComponents<ParticleEmitter>())
                if (e.enabled) e.Advance(dt);
        }
    }
}
