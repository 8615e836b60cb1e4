// Stand-in for Unity, not Unity: sound, particles, lines and canvases. Nothing is drawn or played; each keeps the
// values it is given, and a sound writes its name to the log.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public void Play() => Debug.Log("sound " + name);
    }

    public class ParticleSystem : Component
    {
        public float startSpeed;
        public bool isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class LineRenderer : Component
    {
        public bool useWorldSpace = true;
        public float startWidth, endWidth;
        Vector3[] positions = new Vector3[2];

        public void SetWidth(float start, float end)
        {
            startWidth = start;
            endWidth = end;
        }

        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
    }

    // Shown while enabled, with the UI objects below it.
    public class Canvas : Behaviour { }
}
