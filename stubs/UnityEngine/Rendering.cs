// Stand-in for the Unity engine's rendering parts: cameras, materials, meshes, renderers and
// particles keep their state, and nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine {

    public enum DepthTextureMode { None, Depth }

    public class Camera : Behaviour {
        public Color backgroundColor;
        public DepthTextureMode depthTextureMode;
        public float fieldOfView = 60;

        /// <summary>
        /// Any enabled camera serves here, the first one found. Unity's Camera.main gives the first
        /// enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main {
            get {
                foreach (Camera c in FindObjectsOfType<Camera>())
                    if (c.enabled) return c;
                return null;
            }
        }

        public float aspect { get { return Screen.width / (float)Screen.height; } }

        public Vector3 WorldToScreenPoint(Vector3 position) {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float f = 1 / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            return new Vector3((p.x * f / aspect / p.z + 1) / 2 * Screen.width, (p.y * f / p.z + 1) / 2 * Screen.height, p.z);
        }
    }

    public class Material : Object {
        public Color color = Color.white;
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public Material(string name) { this.name = name; }

        public void SetFloat(string name, float value) { floats[name] = value; }
        internal float GetFloat(string name) { return floats.TryGetValue(name, out float v) ? v : 0; }
    }

    public class Mesh : Object {
        public Vector3[] vertices = new Vector3[0];
        public Color[] colors = new Color[0];
    }

    public class MeshFilter : Component {
        public Mesh sharedMesh;
        [NonSerialized] bool instanced;

        // The first read gives this filter its own copy of the mesh.
        public Mesh mesh {
            get {
                if (!instanced && sharedMesh != null) {
                    sharedMesh = new Mesh { name = sharedMesh.name + " Instance", vertices = (Vector3[])sharedMesh.vertices.Clone(), colors = (Color[])sharedMesh.colors.Clone() };
                    instanced = true;
                }
                return sharedMesh;
            }
            set {
                sharedMesh = value;
                instanced = false;
            }
        }
    }

    public class Renderer : Component {
        public bool enabled = true;
        public Material material;
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer {
        public Mesh sharedMesh;
    }

    public class TrailRenderer : Renderer {
        public float time = 5;
    }

    public class ParticleSystem : Component {
        public Color startColor = Color.white;
        [NonSerialized] internal int plays;

        public void Play() { plays++; }
        public void Emit(int count) { }
    }

    public class RenderTexture : Object {
        internal Material material;
    }

    public static class Graphics {
        public static void Blit(RenderTexture source, RenderTexture dest, Material mat) { dest.material = mat; }
    }

    public class Texture2D : Object { }

    public class AnimationClip : Object { }

    public class PhysicMaterial : Object { }
}
