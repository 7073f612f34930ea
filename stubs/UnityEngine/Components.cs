// Stand-in for the Unity engine's components, not the engine: only the members that the project
// calls.
using System.Linq;

namespace UnityEngine
{
    // The stand-in's materials hold only their main colour, the shader's "_Color".
    public class Material : Object
    {
        public Color color = Color.white;

        public void SetColor(string propertyName, Color value)
        {
            if (propertyName == "_Color")
                color = value;
        }
    }

    public class Light : Component
    {
        public float spotAngle = 30;
        public float intensity = 1;
    }

    public class Camera : Component
    {
        // The first camera of the scene.
        public static Camera main => EngineLoop.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;

        // The force acts over one fixed step.
        public void AddForce(Vector3 force)
        {
            velocity = velocity + force * (Time.fixedDeltaTime / mass);
        }
    }

    public class Collision
    {
    }

    public class WheelCollider : Component
    {
        public float suspensionDistance = 0.3f;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
    }

    public class Toggle : Component
    {
        public bool isOn;
    }

    public class Outline : Component
    {
        public Color effectColor = Color.black;
    }
}

namespace UnityEngine.EventSystems
{
    // Gdpr.cs names this namespace, and an empty one is not seen outside its own assembly.
    public class EventSystem : Component
    {
    }
}
