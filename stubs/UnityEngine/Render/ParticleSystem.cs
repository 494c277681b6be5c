// Stand-in for UnityEngine's ParticleSystem: a component that Stop() calls reach; nothing is simulated or drawn.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public void Stop() { }
    }
}
