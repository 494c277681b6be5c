// Stand-in for UnityEngine's ParticleSystem (+ main and emission modules): it keeps its settings and a
// particle count (Emit adds, Clear empties), plays and stops; nothing is simulated or drawn.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float value) { constant = value; }
            public static implicit operator MinMaxCurve(float value) { return new MinMaxCurve(value); }
        }

        public struct MinMaxGradient
        {
            public Color color;
            public MinMaxGradient(Color value) { color = value; }
            public static implicit operator MinMaxGradient(Color value) { return new MinMaxGradient(value); }
        }

        /// <summary>A handle on the system, as in Unity: setting through a copy changes the system.</summary>
        public struct MainModule
        {
            private readonly ParticleSystem m_ps;
            internal MainModule(ParticleSystem ps) { m_ps = ps; }
            public float duration { get { return m_ps.m_duration; } set { m_ps.m_duration = value; } }
            public bool loop { get { return m_ps.m_loop; } set { m_ps.m_loop = value; } }
            public MinMaxCurve startLifetime { get { return m_ps.m_startLifetime; } set { m_ps.m_startLifetime = value; } }
            public MinMaxCurve startSpeed { get { return m_ps.m_startSpeed; } set { m_ps.m_startSpeed = value; } }
            public MinMaxCurve startSize { get { return m_ps.m_startSize; } set { m_ps.m_startSize = value; } }
            public MinMaxGradient startColor { get { return m_ps.m_startColor; } set { m_ps.m_startColor = value; } }
            public float simulationSpeed { get { return m_ps.m_simulationSpeed; } set { m_ps.m_simulationSpeed = value; } }
        }

        public struct EmissionModule
        {
            private readonly ParticleSystem m_ps;
            internal EmissionModule(ParticleSystem ps) { m_ps = ps; }
            public bool enabled { get { return m_ps.m_emissionEnabled; } set { m_ps.m_emissionEnabled = value; } }
            public MinMaxCurve rateOverTime { get { return m_ps.m_rateOverTime; } set { m_ps.m_rateOverTime = value; } }
        }

        [SerializeField] private float m_duration = 5f;
        [SerializeField] private bool m_loop = true;
        [SerializeField] private MinMaxCurve m_startLifetime = 5f;
        [SerializeField] private MinMaxCurve m_startSpeed = 5f;
        [SerializeField] private MinMaxCurve m_startSize = 1f;
        [SerializeField] private MinMaxGradient m_startColor = Color.white;
        [SerializeField] private float m_simulationSpeed = 1f;
        [SerializeField] private bool m_emissionEnabled = true;
        [SerializeField] private MinMaxCurve m_rateOverTime = 10f;
        private bool m_playing;

        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }
        public bool isPlaying { get { return m_playing; } }
        public int particleCount { get; private set; }

        public void Play() { Play(true); }
        public void Play(bool withChildren) { m_playing = true; }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { m_playing = false; }
        public void Clear() { Clear(true); }
        public void Clear(bool withChildren) { particleCount = 0; }
        public void Emit(int count) { particleCount += Mathf.Max(0, count); }
    }
}
