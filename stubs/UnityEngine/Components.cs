// Stand-in for the Unity engine's built-in components (UnityEngine): a perspective Camera, box
// raycasts, mesh holders, the Animator switch and AudioSource, whose Play prints "audio: CLIP" in
// place of a speaker. Not Unity's code.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public Color backgroundColor;

        /// <summary>
        /// The first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => Engine.__All<Camera>().FirstOrDefault(c => c.isActiveAndEnabled && c.gameObject.tag == "MainCamera");

        public Ray ScreenPointToRay(Vector3 pos)
        {
            return __ScreenPointToRay(pos);
        }
        public Vector3 WorldToScreenPoint(Vector3 pos)
        {
            return __WorldToScreenPoint(pos);
        }

        private Ray __ScreenPointToRay(Vector3 pos)
        {
            // The ray starts at the camera's own position, where Unity starts it on the near clip
            // plane, and the fixed Screen size stands in for the camera's pixel rect.
            float tan = Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            var dir = new Vector3((pos.x / Screen.width * 2 - 1) * tan * Screen.width / Screen.height, (pos.y / Screen.height * 2 - 1) * tan, 1);
            return new Ray(transform.position, transform.rotation * dir);
        }
        private Vector3 __WorldToScreenPoint(Vector3 pos)
        {
            float tan = Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            var local = Quaternion.Inverse(transform.rotation) * (pos - transform.position);
            return new Vector3((local.x / local.z / tan * Screen.height / Screen.width + 1) / 2 * Screen.width, (local.y / local.z / tan + 1) / 2 * Screen.height, local.z);
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public class Collider : Behaviour
    {
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest enabled box in the scene that the ray crosses within the distance.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return __Raycast(ray, out hitInfo, maxDistance);
        }

        private static bool __Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            float best = maxDistance;
            foreach (var box in Engine.__All<BoxCollider>().Where(b => b.isActiveAndEnabled))
            {
                var tran = box.transform;
                var o = tran.InverseTransformPoint(ray.origin) - box.center;
                var d = tran.InverseTransformPoint(ray.origin + ray.direction) - box.center - o;
                float near = float.MinValue, far = float.MaxValue;
                for (int i = 0; i < 3; i++)
                {
                    float oi = i == 0 ? o.x : i == 1 ? o.y : o.z;
                    float di = i == 0 ? d.x : i == 1 ? d.y : d.z;
                    float half = (i == 0 ? box.size.x : i == 1 ? box.size.y : box.size.z) / 2;
                    if (Math.Abs(di) < 1e-9f)
                    {
                        if (Math.Abs(oi) > half)
                        {
                            far = -1;
                        }
                        continue;
                    }
                    float t1 = (-half - oi) / di, t2 = (half - oi) / di;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far && far >= 0)
                {
                    // Only BoxColliders are tested here, and a ray whose origin lies inside a box
                    // hits it at that origin with distance 0, whereas Unity skips colliders the
                    // ray starts inside.
                    var point = tran.TransformPoint(box.center + o + d * Math.Max(near, 0));
                    float dist = Vector3.Distance(point, ray.origin);
                    if (dist <= best)
                    {
                        best = dist;
                        hitInfo = new RaycastHit { collider = box, point = point, distance = dist };
                    }
                }
            }
            return hitInfo.collider != null;
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        private Mesh m_mesh;

        /// <summary>
        /// This object's own copy of the shared mesh, made on first use.
        /// </summary>
        public Mesh mesh
        {
            get
            {
                if (m_mesh == null && sharedMesh != null)
                {
                    // The copy takes only the name and vertices, where Unity copies the whole
                    // mesh.
                    m_mesh = new Mesh { name = sharedMesh.name + " Instance", vertices = sharedMesh.vertices };
                }
                return m_mesh;
            }
            set => m_mesh = value;
        }
    }

    public class Renderer : Component
    {
        private Material m_material;
        public Material material
        {
            // With nothing set this gives a new blank Material, and a set one comes back as is;
            // Unity clones the shared material on first use.
            get => m_material ??= new Material();
            set => m_material = value;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Animator : Behaviour
    {
    }

    /// <summary>
    /// Plays for the clip's length in game time, or until stopped; looping plays on.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        private bool m_playing;
        private float m_startTime;

        public bool isPlaying => m_playing && clip != null && (loop || Time.time - m_startTime < clip.length);

        public void Play()
        {
            __Play();
        }
        public void Stop()
        {
            m_playing = false;
        }

        private void __Play()
        {
            m_playing = true;
            m_startTime = Time.time;
            if (clip != null)
            {
                Debug.Log("audio: " + clip.name);
            }
        }
    }
}
