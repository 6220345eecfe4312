// Stand-in for the Unity engine (UnityEngine): scene objects, components, behaviours, coroutines and
// the frame loop that the editor's player would run.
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

        // A copy with name, tag, position, rotation and active state; components are not copied.
        public static GameObject Instantiate(GameObject original)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag };
            copy.transform.position = original.transform.position;
            copy.transform.localRotation = original.transform.localRotation;
            copy.SetActive(original.activeSelf);
            return copy;
        }

        // Only whole objects here: it leaves the scene at the end of the frame in which t seconds have
        // passed.
        public static void Destroy(Object obj, float t) => Engine.destroyAt[(GameObject)obj] = Engine.time + t;

        public static T[] FindObjectsOfType<T>() => Engine.gameObjects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.gameObjects.Add(this);
        }

        // No parenting, so an object is active in the hierarchy when it is active itself.
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf;

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour behaviour) Engine.added.Add(behaviour);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    // No parenting, so local is world.
    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion localRotation = Quaternion.identity;

        public Vector3 localPosition { get => position; set => position = value; }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 forward => localRotation * Vector3.forward;

        // Forward along the target, up as near the world's up as it can be.
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            localRotation = Quaternion.Euler(new Vector3(-MathF.Asin(d.y / d.magnitude) * 180 / MathF.PI, MathF.Atan2(d.x, d.z) * 180 / MathF.PI, 0));
        }
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal int frame;
    }

    public class MonoBehaviour : Component
    {
        // Runs at once to its first yield, then resumes once a frame.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { routine = routine, frame = Engine.frameCount };
            if (routine.MoveNext()) Engine.coroutines.Add(coroutine);
            return coroutine;
        }

        public void StopCoroutine(Coroutine coroutine) => Engine.coroutines.Remove(coroutine);
    }

    /// <summary>
    /// The stand-in's own: the engine's frame loop, which the example and the tests drive.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> added = new List<MonoBehaviour>(), behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly Dictionary<GameObject, float> destroyAt = new Dictionary<GameObject, float>();
        internal static int frameCount;
        internal static float time;

        // One frame: Awake, then Start, for each new behaviour; Update for each active one; then the
        // coroutines that yielded in an earlier frame resume; then the objects whose time is up leave.
        public static void RunFrame(float seconds)
        {
            frameCount++;
            Time.deltaTime = seconds * Time.timeScale;
            time += Time.deltaTime;
            MonoBehaviour[] fresh = added.ToArray();
            added.Clear();
            behaviours.AddRange(fresh);
            foreach (MonoBehaviour behaviour in fresh) Call(behaviour, "Awake");
            foreach (MonoBehaviour behaviour in fresh) Call(behaviour, "Start");
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (behaviour.gameObject.activeInHierarchy) Call(behaviour, "Update");
            }
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutine.frame < frameCount && coroutines.Contains(coroutine) && !coroutine.routine.MoveNext()) coroutines.Remove(coroutine);
            }
            foreach (GameObject gameObject in destroyAt.Where(d => d.Value <= time).Select(d => d.Key).ToArray())
            {
                destroyAt.Remove(gameObject);
                gameObjects.Remove(gameObject);
            }
        }

        // Empties the scene, for tests.
        public static void Reset()
        {
            gameObjects.Clear();
            added.Clear();
            behaviours.Clear();
            coroutines.Clear();
            destroyAt.Clear();
            Time.timeScale = 1;
            Input.SetMouseButton(0, false);
        }

        static void Call(MonoBehaviour behaviour, string method) =>
            behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, null);
    }
}
