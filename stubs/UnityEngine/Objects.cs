// A stand-in for the Unity engine, not Unity: only the members that src/ and example/ call, and
// the frame loop (Engine.Frame) that the host, example/, runs. No drawing and no sound device.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = new GameObject(original.name + "(Clone)");
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            // Copies only the original's own components and their public fields, and the copy has
            // no parent. Unity also copies children and serialized private fields.
            foreach (Component component in original.components)
            {
                // A new instance runs the field initialisers; only public fields are copied over.
                Component added = copy.Add(component.GetType());
                foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    field.SetValue(added, field.GetValue(component));
                }
            }
            return copy;
        }

        public static void Destroy(GameObject obj, float t = 0f)
        {
            // When due, only this object leaves the scene, unlike Unity, which destroys its
            // children with it.
            Engine.doomed.Add((obj, Time.time + t));
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.scene.SelectMany(o => o.GetComponents<T>()).ToArray();
        }
    }

    public class GameObject : Object
    {
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool destroyed;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.scene.Add(this);
        }

        public static GameObject Find(string name)
        {
            return Engine.scene.Find(o => o.name == name);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)Add(typeof(T));
        }

        internal Component Add(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            // The transform is not in components, so asking for Transform gives null, unlike
            // Unity.
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        // The object itself and all its descendants.
        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>(GetComponents<T>());
            foreach (Transform child in transform)
            {
                found.AddRange(child.gameObject.GetComponentsInChildren<T>());
            }
            return found.ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        // Runs to the first yield now; `yield return null` then waits one frame.
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                Engine.routines.Add((this, routine));
            }
        }
    }

    public class Transform : Component, IEnumerable
    {
        /// <summary>
        /// A plain world position: moving a parent leaves its children where they are, unlike
        /// Unity.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        Transform parentTransform;
        List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        // Moves in world space: the scripts translate only unrotated objects.
        public void Translate(Vector3 translation)
        {
            position = position + translation;
        }

        public IEnumerator GetEnumerator()
        {
            return children.GetEnumerator();
        }
    }

    /// <summary>
    /// Not Unity's: the engine's frame loop, which the host calls once a frame.
    /// </summary>
    public static class Engine
    {
        // The live objects, in the order they were made.
        public static List<GameObject> scene = new List<GameObject>();
        internal static List<(GameObject, float)> doomed = new List<(GameObject, float)>();
        internal static List<(MonoBehaviour, IEnumerator)> routines = new List<(MonoBehaviour, IEnumerator)>();
        static GameObject hovered;
        static int frames;

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time = ++frames * deltaTime;
            var waiting = routines.ToList();
            var behaviours = scene.SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.enabled && !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.enabled && b.started))
            {
                Send(behaviour, "Update");
            }

            // Mouse messages go out after every Update of the frame, unlike Unity, which sends
            // them before Update.
            GameObject over = null;
            Camera camera = Camera.main;
            if (camera != null && Physics.Raycast(camera.ScreenPointToRay(Input.mousePosition), out RaycastHit hit))
            {
                over = hit.collider.gameObject;
            }
            if (over != hovered)
            {
                SendAll(hovered, "OnMouseExit");
                SendAll(over, "OnMouseEnter");
                hovered = over;
            }
            if (Input.GetKeyDown(KeyCode.Mouse0))
            {
                SendAll(over, "OnMouseDown");
            }

            foreach (var routine in waiting)
            {
                // Each yield waits exactly one frame whatever it returns, unlike Unity, which
                // honours WaitForSeconds and similar instructions.
                if (routine.Item1.gameObject.destroyed || !routine.Item2.MoveNext())
                {
                    routines.Remove(routine);
                }
            }
            foreach (var due in doomed.Where(d => d.Item2 <= Time.time + deltaTime / 2).ToList())
            {
                doomed.Remove(due);
                due.Item1.destroyed = true;
                scene.Remove(due.Item1);
            }
            Input.EndFrame();
        }

        static void SendAll(GameObject target, string message)
        {
            if (target != null && !target.destroyed)
            {
                foreach (MonoBehaviour behaviour in target.GetComponents<MonoBehaviour>())
                {
                    Send(behaviour, message);
                }
            }
        }

        // Messages are found by name, private ones and those of base classes included; an
        // exception is printed and the frame goes on.
        static void Send(MonoBehaviour behaviour, string message)
        {
            for (Type type = behaviour.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                if (method != null)
                {
                    try
                    {
                        method.Invoke(behaviour, null);
                    }
                    catch (TargetInvocationException e)
                    {
                        Console.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
                    }
                    return;
                }
            }
        }
    }
}
