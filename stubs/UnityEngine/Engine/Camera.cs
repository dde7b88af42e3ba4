// Stand-in for UnityEngine.Camera (no engine here): a camera whose world space is the screen's pixel space.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        private static readonly List<Camera> all = new List<Camera>();

        public Camera()
        {
            orthographicSize = 5f;
            all.Add(this);
        }

        // As in Unity: the first enabled camera, on an active object, tagged "MainCamera".
        public static Camera main
        {
            get
            {
                all.RemoveAll(c => c == null);
                foreach (Camera camera in all)
                {
                    if (camera.isActiveAndEnabled && camera.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        public float orthographicSize { get; set; }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return position;
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }
    }
}
