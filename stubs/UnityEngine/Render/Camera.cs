// Stand-in for UnityEngine's Camera: keeps its settings (the aspect is that of a 1920x1080 screen unless set);
// Camera.main is the active enabled camera tagged "MainCamera". Nothing is drawn.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float aspect = 1920f / 1080f;

        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                    if (c.isActiveAndEnabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }
    }
}
