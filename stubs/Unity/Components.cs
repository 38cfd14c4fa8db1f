// Stand-in for the Unity engine (UnityEngine): the engine components the game uses besides the UI —
// animator, renderers and meshes, particles, colliders and physics queries, cameras, audio, gizmos and
// GL. Nothing is drawn or heard; the components keep their values and do their plain work.
// Written from the game's calls, not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>The state an Animator last played.</summary>
    public struct AnimatorStateInfo
    {
        private readonly string fullPath;

        internal AnimatorStateInfo(string fullPath)
        {
            this.fullPath = fullPath;
        }

        public int fullPathHash { get { return Animator.StringToHash(fullPath); } }

        /// <summary>True for the state's full path ("Layer.State") or its short name.</summary>
        public bool IsName(string name)
        {
            return fullPath != null && (name == fullPath || name == fullPath.Substring(fullPath.LastIndexOf('.') + 1));
        }
    }

    /// <summary>Keeps its parameters and the state last played (there are no clips to run).</summary>
    public class Animator : Behaviour
    {
        private Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private Dictionary<int, string> states = new Dictionary<int, string>();

        /// <summary>A stable hash of a state or parameter name.</summary>
        public static int StringToHash(string name)
        {
            unchecked
            {
                uint hash = 2166136261;
                foreach (char c in name ?? string.Empty) hash = (hash ^ c) * 16777619;
                return (int)hash;
            }
        }

        internal override void AfterClone()
        {
            bools = new Dictionary<string, bool>(bools);
            states = new Dictionary<int, string>(states);
        }

        /// <summary>Plays a state, named "Layer.State" or by its short name on the layer.</summary>
        public void Play(string stateName, int layer)
        {
            states[layer < 0 ? 0 : layer] = stateName.Contains(".") ? stateName : "Base Layer." + stateName;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            string state;
            return new AnimatorStateInfo(states.TryGetValue(layerIndex, out state) ? state : "Base Layer.Entry");
        }

        public void SetBool(string name, bool value) { bools[name] = value; }

        /// <summary>Playback mode: the animator replays its recording instead of running.</summary>
        public void StartPlayback() { playback = true; }

        public void StopPlayback() { playback = false; }

        internal bool playback;
    }

    public abstract class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Renderer : Component
    {
        private Material[] materialsValue = new Material[0];

        public bool enabled { get; set; } = true;
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }

        /// <summary>A placeholder material is made when the renderer has none.</summary>
        private void EnsureMaterial()
        {
            if (materialsValue.Length == 0) materialsValue = new Material[] { new Material((Shader)null) { name = name } };
        }

        public Material material
        {
            get { EnsureMaterial(); return materialsValue[0]; }
            set { EnsureMaterial(); materialsValue[0] = value; }
        }

        public Material[] materials
        {
            get { EnsureMaterial(); return (Material[])materialsValue.Clone(); }
            set { materialsValue = value != null ? (Material[])value.Clone() : new Material[0]; }
        }

        internal override void AfterClone() { materialsValue = (Material[])materialsValue.Clone(); }

        /// <summary>World-space box around the mesh of this object (a point at its position without one).</summary>
        public Bounds bounds
        {
            get
            {
                Bounds b = new Bounds(transform.position, Vector3.zero);
                MeshFilter filter = GetComponent<MeshFilter>();
                Mesh mesh = filter != null ? filter.sharedMesh : null;
                if (mesh == null) return b;
                bool first = true;
                foreach (Vector3 v in mesh.vertices)
                {
                    Vector3 p = transform.TransformPoint(v);
                    if (first) { b = new Bounds(p, Vector3.zero); first = false; }
                    else b.Encapsulate(p);
                }
                return b;
            }
        }
    }

    public class SpriteRenderer : Renderer { }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class LineRenderer : Renderer { }

    public class Mesh : Object
    {
        private int[][] subMeshes = new int[0][];

        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];

        /// <summary>All triangles; setting them makes one sub-mesh.</summary>
        public int[] triangles
        {
            get
            {
                List<int> all = new List<int>();
                foreach (int[] s in subMeshes) all.AddRange(s);
                return all.ToArray();
            }
            set { subMeshes = new int[][] { value != null ? (int[])value.Clone() : new int[0] }; }
        }

        public int subMeshCount { get { return subMeshes.Length; } }

        public int[] GetTriangles(int submesh) { return (int[])subMeshes[submesh].Clone(); }

        internal Mesh Copy()
        {
            Mesh copy = new Mesh { name = name, vertices = (Vector3[])vertices.Clone(), normals = (Vector3[])normals.Clone(), uv = (Vector2[])uv.Clone() };
            copy.subMeshes = new int[subMeshes.Length][];
            for (int i = 0; i < subMeshes.Length; i++) copy.subMeshes[i] = (int[])subMeshes[i].Clone();
            return copy;
        }
    }

    public class MeshFilter : Component
    {
        private Mesh meshValue;
        private bool instanced;

        internal Mesh sharedMesh { get { return meshValue; } }

        /// <summary>This filter's own mesh: the first read copies a shared mesh, so changes stay here.</summary>
        public Mesh mesh
        {
            get
            {
                if (meshValue == null) { meshValue = new Mesh(); instanced = true; }
                if (!instanced) { meshValue = meshValue.Copy(); instanced = true; }
                return meshValue;
            }
            set { meshValue = value; instanced = false; }
        }

        internal override void AfterClone() { instanced = false; }
    }

    public class ParticleSystem : Component
    {
        public float startSize { get; set; } = 1f;

        public void Play() { }
        public void Stop() { }
    }

    public class Collider : Component { }

    public class BoxCollider : Collider { }

    public class Collider2D : Behaviour { }

    public class Rigidbody : Component
    {
        internal Vector3 velocity;
        internal float mass = 1f;

        /// <summary>Pushes the body away from the explosion, less with distance, nothing beyond the radius.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            Vector3 away = transform.position - explosionPosition;
            float distance = away.magnitude;
            if (explosionRadius > 0f && distance > explosionRadius) return;
            float falloff = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
            Vector3 direction = distance > 0f ? away / distance : Vector3.up;
            velocity += direction * (explosionForce * falloff / mass);
        }
    }

    public static class Physics
    {
        public const int AllLayers = -1;

        /// <summary>The colliders of live, active objects on the given layers whose position lies within the radius.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            List<Collider> found = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if ((c.transform.position - position).sqrMagnitude <= radius * radius) found.Add(c);
            }
            return found.ToArray();
        }
    }

    /// <summary>A plain orthographic view: the screen centre is the world origin and one unit is one pixel.</summary>
    public class Camera : Behaviour
    {
        /// <summary>The first enabled camera on an active object.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in Object.FindObjectsOfType<Camera>())
                {
                    if (c.enabled) return c;
                }
                return null;
            }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return new Vector3(position.x + Screen.width / 2f, position.y + Screen.height / 2f, position.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return new Vector3(position.x - Screen.width / 2f, position.y - Screen.height / 2f, position.z);
        }

        /// <summary>A ray from the screen point, looking into the screen (+z).</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = ScreenToWorldPoint(position);
            origin.z = transform.position.z;
            return new Ray(origin, Vector3.forward);
        }
    }

    public class AudioListener : Behaviour { }

    /// <summary>Nothing is heard: the source keeps its clip and settings.</summary>
    public class AudioSource : Behaviour
    {
        private float volumeValue = 1f;

        public AudioClip clip { get; set; }
        public float pitch { get; set; } = 1f;

        public float volume
        {
            get { return volumeValue; }
            set { volumeValue = Mathf.Clamp01(value); }
        }

        public void Play() { }
        public void Stop() { }
    }

    /// <summary>Editor drawing: draws nothing.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    /// <summary>Immediate-mode drawing: draws nothing.</summary>
    public static class GL
    {
        public const int LINES = 1;

        public static void Begin(int mode) { }
        public static void End() { }
        public static void Color(Color c) { }
        public static void Vertex3(float x, float y, float z) { }
    }
}
