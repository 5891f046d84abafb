// Stand-in for UnityEngine's Camera: a perspective camera the size of the screen (engine not rebuilt here).
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>
        /// The camera is always perspective, whereas Unity's Camera also offers an orthographic
        /// mode.
        /// </summary>
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float aspect => (float)Screen.width / Screen.height;
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        /// <summary>
        /// Both rects are fixed to the full screen, whereas in Unity a camera's viewport can be set
        /// smaller.
        /// </summary>
        public Rect rect => new Rect(0, 0, 1, 1);
        public Rect pixelRect => new Rect(0, 0, Screen.width, Screen.height);

        public static Camera main
        {
            get
            {
                foreach (Camera c in Engine.ActiveComponents<Camera>())
                    if (c.enabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        float TanHalf => Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        public Ray ScreenPointToRay(Vector3 position)
        {
            float th = TanHalf;
            Vector3 d = transform.rotation * new Vector3((position.x / Screen.width * 2 - 1) * th * aspect, (position.y / Screen.height * 2 - 1) * th, 1);
            return new Ray(transform.position + d * nearClipPlane, d.normalized);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float th = TanHalf;
            return new Vector3((l.x / (l.z * th * aspect) + 1) * 0.5f, (l.y / (l.z * th) + 1) * 0.5f, l.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }
    }
}
