// Stand-in for Unity's Camera and Screen: no rendering, only the settings the game keeps on a
// camera and the conversions between world, viewport and screen points.
using System;

namespace UnityEngine
{
    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        /// <summary>
        /// The size starts at 480 by 800 and changes only through SetResolution, where Unity
        /// reports the size of the real display or window.
        /// </summary>
        public static int width { get; private set; } = 480;
        public static int height { get; private set; } = 800;
        public static int sleepTimeout { get; set; }

        /// <summary>
        /// The fullscreen argument is ignored in this stub.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public class Camera : Behaviour
    {
        [SerializeField]
        private int m_CullingMask = -1;
        [SerializeField]
        private Rect m_Rect = new Rect(0f, 0f, 1f, 1f);
        [SerializeField]
        private bool m_Orthographic;
        [SerializeField]
        private float m_OrthographicSize = 5f;
        [SerializeField]
        private float m_FieldOfView = 60f;

        public int cullingMask { get { return m_CullingMask; } set { m_CullingMask = value; } }
        public Rect rect { get { return m_Rect; } set { m_Rect = value; } }
        public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
        public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }

        // The first enabled camera tagged MainCamera.
        public static Camera main
        {
            get { return Engine.cameras.Find(c => c.isActiveAndEnabled && c.CompareTag("MainCamera")); }
        }

        public float aspect
        {
            get { return Screen.width * m_Rect.width / (Screen.height * m_Rect.height); }
        }

        // Half the height of the view at the given depth.
        private float HalfHeight(float depth)
        {
            return m_Orthographic ? m_OrthographicSize : (float)Math.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad) * depth;
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = HalfHeight(local.z);
            return new Vector3(0.5f + local.x / (2f * h * aspect), 0.5f + local.y / (2f * h), local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float h = HalfHeight(position.z);
            var local = new Vector3((position.x - 0.5f) * 2f * h * aspect, (position.y - 0.5f) * 2f * h, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3((m_Rect.x + v.x * m_Rect.width) * Screen.width, (m_Rect.y + v.y * m_Rect.height) * Screen.height, v.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            var v = new Vector3((position.x / Screen.width - m_Rect.x) / m_Rect.width, (position.y / Screen.height - m_Rect.y) / m_Rect.height, 1f);
            if (m_Orthographic)
            {
                v.z = 0f;
                return new Ray(ViewportToWorldPoint(v), transform.forward);
            }
            return new Ray(transform.position, ViewportToWorldPoint(v) - transform.position);
        }
    }
}
