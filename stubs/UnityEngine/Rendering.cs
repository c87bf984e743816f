// Stand-in for Unity's renderer: materials and textures as plain data, particle settings, cameras with a pinhole projection, gizmos printed.
using System;
using System.Globalization;

namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        [NonSerialized] Material m_Instance;

        // The first read gives this renderer its own copy of the shared material, as Unity does.
        public Material material
        {
            get
            {
                if (m_Instance == null)
                {
                    if (sharedMaterial != null)
                    {
                        m_Instance = Instantiate(sharedMaterial);
                        m_Instance.name = sharedMaterial.name + " (Instance)";
                    }
                    else m_Instance = new Material();
                    sharedMaterial = m_Instance;
                }
                return m_Instance;
            }
            set
            {
                m_Instance = value;
                sharedMaterial = value;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class ParticleEmitter : Component
    {
        public bool emit = true;
    }

    public class ParticleSystem : Component
    {
        public float startSpeed = 5f;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);

        // The first enabled camera on an active object tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (Camera camera in Engine.FindAll<Camera>(true))
                    if (camera.enabled && camera.gameObject.tag == "MainCamera") return camera;
                return null;
            }
        }

        public static Camera mainCamera { get { return main; } }

        // Pixels from the bottom left of the screen, within this camera's rect; z is the distance along forward.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            float x = Vector3.Dot(d, transform.right);
            float y = Vector3.Dot(d, transform.up);
            float z = Vector3.Dot(d, transform.forward);
            float width = rect.width * Screen.width, height = rect.height * Screen.height;
            float halfHeight = orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * Math.PI / 360.0);
            float halfWidth = halfHeight * width / height;
            return new Vector3(
                rect.x * Screen.width + (0.5f + x / halfWidth / 2f) * width,
                rect.y * Screen.height + (0.5f + y / halfHeight / 2f) * height,
                z);
        }
    }

    public static class Gizmos
    {
        public static void DrawSphere(Vector3 center, float radius)
        {
            Console.WriteLine("gizmo: sphere at " + center + " radius " + radius.ToString(CultureInfo.InvariantCulture));
        }
    }
}
