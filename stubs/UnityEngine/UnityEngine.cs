// A plain stand-in for the Unity engine, not Unity: no rendering, no physics and no animator state
// machine. It holds only the types and members that the scripts in src/ call, under Unity's own
// names, and the few that their host (example/ and tests/) needs to drive them: the host builds
// the objects, advances Time.time, sets the input of each frame and sends the messages.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        // The Time.time from which the object counts as destroyed.
        private float DestruidoEm = float.PositiveInfinity;

        // A later call never postpones an earlier one, so the first time asked for stands.
        public static void Destroy(Object obj, float t = 0f)
        {
            obj.DestruidoEm = Math.Min(obj.DestruidoEm, Time.time + t);
        }

        // As in Unity, an object tests false once it is destroyed.
        public static implicit operator bool(Object exists)
        {
            return exists != null && Time.time < exists.DestruidoEm;
        }
    }

    public static class Time
    {
        // Advanced by the host, once a frame.
        public static float time { get; set; }
    }

    public class GameObject : Object
    {
        private static readonly List<GameObject> Cena = new List<GameObject>();
        private readonly List<Component> Componentes = new List<Component>();

        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject()
        {
            transform = AddComponent<Transform>();
            Cena.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T componente = new T();
            componente.gameObject = this;
            Componentes.Add(componente);
            return componente;
        }

        // A base type finds a derived component: Renderer finds the SpriteRenderer.
        public T GetComponent<T>() where T : Component
        {
            return (T)Componentes.Find(c => c is T);
        }

        // Null when no live object has the tag.
        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Cena.Find(o => o && o.tag == tag);
        }

        // Calls the method of that name, private ones included, on each component that has it;
        // an exception thrown there reaches the caller as it is.
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component componente in Componentes.ToArray())
            {
                MethodInfo metodo = componente.GetType().GetMethod(methodName,
                    BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (metodo != null)
                {
                    metodo.Invoke(componente, BindingFlags.DoNotWrapExceptions, null,
                        metodo.GetParameters().Length == 0 ? null : new[] { value }, null);
                }
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        public Vector2 position { get; set; }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public bool freezeRotation { get; set; }
        public float gravityScale { get; set; }
    }

    public class Collider2D : Behaviour
    {
        // No physics here, so no contact is known: it never touches a layer.
        public bool IsTouchingLayers(int layerMask = -1)
        {
            return false;
        }
    }

    public class PolygonCollider2D : Collider2D
    {
    }

    public class Collision2D
    {
        public GameObject gameObject { get; set; }
    }

    public class Renderer : Component
    {
        // Each renderer has a material of its own.
        public Material material { get; set; } = new Material();
    }

    public class SpriteRenderer : Renderer
    {
        public bool flipX { get; set; }
    }

    public class Material
    {
        public Color color { get; set; }
    }

    public struct Color
    {
        public float r, g, b, a;

        // The floats are kept as given, with no 0-1 range.
        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> Parametros = new Dictionary<string, bool>();
        private string Estado = "";

        public void SetBool(string name, bool value)
        {
            Parametros[name] = value;
        }

        public bool GetBool(string name)
        {
            return Parametros.TryGetValue(name, out bool valor) && valor;
        }

        // The host names the state, since the scene's animator controller is not here.
        public void Play(string stateName)
        {
            Estado = stateName;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(Estado);
        }
    }

    public struct AnimatorStateInfo
    {
        private readonly string Estado;

        internal AnimatorStateInfo(string estado)
        {
            Estado = estado;
        }

        public bool IsName(string name)
        {
            return Estado == name;
        }
    }

    public enum KeyCode
    {
        LeftShift = 304
    }

    public static class Input
    {
        // What the host sets for the current frame.
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static readonly HashSet<string> buttonsDown = new HashSet<string>();
        public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static float GetAxis(string axisName)
        {
            return axes.TryGetValue(axisName, out float valor) ? valor : 0f;
        }

        public static bool GetButtonDown(string buttonName)
        {
            return buttonsDown.Contains(buttonName);
        }

        public static bool GetKey(KeyCode key)
        {
            return keys.Contains(key);
        }
    }
}
