// Stand-in for the Unity engine: cameras, renderers, materials, meshes, textures, colliders, animation and GUI; they keep their values and draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public int cullingMask = -1;
        public bool orthographic;
        public float orthographicSize = 5f;

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (GameObject go in PlayerLoop.sObjects)
                {
                    if (go.tag == "MainCamera" && go.activeInHierarchy)
                    {
                        Camera c = go.GetComponent<Camera>();
                        if (c != null && c.enabled)
                        {
                            return c;
                        }
                    }
                }
                return null;
            }
        }

        public float aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }

        // Perspective projection from the camera's transform: pixels, with z the depth.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            if (p.z == 0f)
            {
                return new Vector3(0f, 0f, 0f);
            }
            float nx = p.x / (p.z * h * aspect);
            float ny = p.y / (p.z * h);
            return new Vector3((nx + 1f) * 0.5f * Screen.width, (ny + 1f) * 0.5f * Screen.height, p.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return transform.position + transform.rotation * ViewDirection(position) * position.z;
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(transform.position, transform.rotation * ViewDirection(position));
        }

        // The direction in camera space through a pixel, with z = 1.
        Vector3 ViewDirection(Vector3 position)
        {
            float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float nx = position.x / Screen.width * 2f - 1f;
            float ny = position.y / Screen.height * 2f - 1f;
            return new Vector3(nx * h * aspect, ny * h, 1f);
        }
    }

    public class Renderer : Component
    {
        bool mEnabled = true;
        Material[] mMaterials = new Material[0];
        public bool castShadows;
        public bool receiveShadows;

        public bool enabled
        {
            get { return mEnabled; }
            set { mEnabled = value; }
        }

        public Material sharedMaterial
        {
            get { return mMaterials.Length > 0 ? mMaterials[0] : null; }
            set { mMaterials = new Material[] { value }; }
        }

        /// <summary>
        /// Getting material here returns the shared material itself, unlike Unity, which gives this
        /// renderer its own copy on first use, so changes here reach every renderer sharing it.
        /// </summary>
        public Material material
        {
            get { return sharedMaterial; }
            set { sharedMaterial = value; }
        }

        public Material[] sharedMaterials
        {
            get { return mMaterials; }
            set { mMaterials = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Transform[] bones = new Transform[0];
        public Mesh sharedMesh;
    }

    public class LineRenderer : Renderer
    {
        List<Vector3> mPositions = new List<Vector3>();
        Color mStartColor = Color.white;
        Color mEndColor = Color.white;
        float mStartWidth = 1f;
        float mEndWidth = 1f;

        public void SetVertexCount(int count)
        {
            while (mPositions.Count < count)
            {
                mPositions.Add(Vector3.zero);
            }
            if (mPositions.Count > count)
            {
                mPositions.RemoveRange(count, mPositions.Count - count);
            }
        }

        public void SetPosition(int index, Vector3 position)
        {
            mPositions[index] = position;
        }

        public void SetColors(Color start, Color end)
        {
            mStartColor = start;
            mEndColor = end;
        }

        public void SetWidth(float start, float end)
        {
            mStartWidth = start;
            mEndWidth = end;
        }
    }

    public class TrailRenderer : Renderer
    {
    }

    public class ParticleSystem : Component
    {
    }

    public class Shader : Object
    {
        /// <summary>
        /// A name with no shader behind it still gives a new shader in this stub, unlike Unity,
        /// which returns null.
        /// </summary>
        public static Shader Find(string name)
        {
            Shader s = new Shader();
            s.name = name;
            return s;
        }

        /// <summary>
        /// This stub stores nothing, unlike Unity, which sets the global shader property.
        /// </summary>
        public static void SetGlobalVector(string propertyName, Vector4 vec)
        {
        }
    }

    public class Material : Object
    {
        Dictionary<string, object> mProperties = new Dictionary<string, object>();

        public Shader shader;
        public int renderQueue = 3000;

        Material()
        {
        }

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : "";
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            mProperties = new Dictionary<string, object>(source.mProperties);
        }

        /// <summary>
        /// Only properties set through SetFloat or SetTexture count here, unlike Unity, which asks
        /// whether the material's shader has the property.
        /// </summary>
        public bool HasProperty(string propertyName)
        {
            return mProperties.ContainsKey(propertyName);
        }

        public void SetFloat(string propertyName, float value)
        {
            mProperties[propertyName] = value;
        }

        public void SetTexture(string propertyName, Texture texture)
        {
            mProperties[propertyName] = texture;
        }
    }

    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class Texture2D : Texture
    {
    }

    public struct CombineInstance
    {
        public Mesh mesh;
        public Matrix4x4 transform;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];

        /// <summary>
        /// This stub merges only the vertices; Unity also merges triangles and the mesh's other
        /// vertex data.
        /// </summary>
        public void CombineMeshes(CombineInstance[] combine)
        {
            List<Vector3> all = new List<Vector3>();
            foreach (CombineInstance ci in combine)
            {
                if (ci.mesh != null)
                {
                    foreach (Vector3 v in ci.mesh.vertices)
                    {
                        all.Add(ci.transform.MultiplyPoint3x4(v));
                    }
                }
            }
            vertices = all.ToArray();
        }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Collider : Component
    {
        bool mEnabled = true;

        public bool enabled
        {
            get { return mEnabled; }
            set { mEnabled = value; }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        public Vector3 center;
    }

    public class MeshCollider : Collider
    {
    }



    public enum WrapMode
    {
        Once = 1,
        Loop = 2,
        PingPong = 4,
        Default = 0,
        ClampForever = 8,
    }

    public enum PlayMode
    {
        StopSameLayer = 0,
        StopAll = 4,
    }

    public enum AnimationCullingType
    {
        AlwaysAnimate = 0,
        BasedOnRenderers = 1,
    }

    public class AnimationClip : Object
    {
        public float length;
        public WrapMode wrapMode;
    }

    public class AnimationState
    {
        List<Transform> mMixingTransforms = new List<Transform>();

        public bool enabled;

        /// <summary>
        /// recursive is ignored in this stub, unlike Unity, which with true also adds every child
        /// of mix.
        /// </summary>
        public void AddMixingTransform(Transform mix, bool recursive)
        {
            mMixingTransforms.Add(mix);
        }
    }

    public class Animation : Behaviour
    {
        public bool playAutomatically = true;
        public AnimationCullingType cullingType;
    }

    public enum TextAnchor
    {
        UpperLeft = 0,
        UpperCenter = 1,
        UpperRight = 2,
        MiddleLeft = 3,
        MiddleCenter = 4,
        MiddleRight = 5,
        LowerLeft = 6,
        LowerCenter = 7,
        LowerRight = 8,
    }

    public class GUIStyleState
    {
        public Color textColor = Color.black;
    }

    public class GUIStyle
    {
        public int fontSize;
        public TextAnchor alignment;
        public GUIStyleState normal = new GUIStyleState();
    }

    // Immediate-mode GUI: nothing is drawn.
    public static class GUI
    {
        public static Color color = Color.white;

        public static void Label(Rect position, string text)
        {
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
        }
    }
}
