// Stand-in of the Unity engine's host (not part of the engine's API): what only the engine itself does
// (run a frame, register an asset, release a key, put the pointer over UI) and the scene that it keeps.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float Step = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly Dictionary<string, GameObject> assets = new Dictionary<string, GameObject>();
        internal static readonly List<(Object obj, float time)> doomed = new List<(Object, float)>();
        internal static HashSet<KeyCode> released = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
        public static bool PointerOverUI;
        public static bool HasQuit;

        // Starts an empty scene at time zero.
        public static void Reset()
        {
            objects.Clear(); assets.Clear(); doomed.Clear(); released.Clear(); keysUp.Clear();
            Physics.touching.Clear();
            Time.time = 0;
            PointerOverUI = HasQuit = false;
        }

        // Takes the prefab out of the scene and serves it to Resources.Load(path).
        public static void Register(string path, GameObject prefab)
        {
            prefab.Unlist(false);
            assets[path] = prefab;
        }

        // Input.GetKeyUp(key) is true in the next frame.
        public static void ReleaseKey(KeyCode key) => released.Add(key);

        public static void Frame()
        {
            Time.deltaTime = Step;
            Time.time += Step;
            keysUp = released;
            released = new HashSet<KeyCode>();
            foreach (var behaviour in Active<Behaviour>())
                if (!behaviour.started && Runs(behaviour))
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            Physics.Step();
            foreach (var behaviour in Active<Behaviour>())
                if (behaviour.started && Runs(behaviour)) Call(behaviour, "Update");
            foreach (var (obj, _) in doomed.Where(d => d.time <= Time.time).ToList())
            {
                doomed.RemoveAll(d => ReferenceEquals(d.obj, obj));
                if (obj is GameObject gameObject)
                {
                    gameObject.transform.parent?.children.Remove(gameObject.transform);
                    gameObject.Unlist(true);
                }
                else obj.destroyed = true;
            }
        }

        static bool Runs(Behaviour behaviour) => behaviour && behaviour.enabled && behaviour.gameObject.activeInHierarchy;

        internal static List<T> Active<T>() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();

        // Calls a method of the component by name, private ones too; false when it has none.
        internal static bool Call(Component component, string method, object value = null)
        {
            var info = component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (info == null) return false;
            info.Invoke(component, BindingFlags.DoNotWrapExceptions, null, info.GetParameters().Length == 0 ? null : new[] { value }, null);
            return true;
        }
    }
}
