// Stand-in for the Unity engine, which cannot run here: the engine's own part, which scripts never call.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Loads and unloads scenes, runs frames and sets serialized fields, as the engine and a scene file do.
    /// </summary>
    public static class Engine
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// Builds the scene, then calls Awake on each new script in creation order, then Start on each.
        /// </summary>
        public static void LoadScene(Action build)
        {
            build();
            for (int i = 0; i < Component.all.Count; i++)
            {
                if (Component.all[i] is MonoBehaviour script && !script.destroyed && !script.awoken)
                {
                    script.awoken = true;
                    Call(script, "Awake");
                }
            }
            for (int i = 0; i < Component.all.Count; i++)
            {
                if (Component.all[i] is MonoBehaviour script && !script.destroyed && !script.started)
                {
                    script.started = true;
                    Call(script, "Start");
                }
            }
        }

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (MonoBehaviour script in Component.all.OfType<MonoBehaviour>().ToList())
            {
                if (!script.destroyed && script.enabled)
                {
                    Call(script, "Update");
                }
            }
        }

        /// <summary>
        /// Destroys every root object but those kept on load; with everything, those too.
        /// </summary>
        public static void UnloadScene(bool everything)
        {
            foreach (GameObject go in GameObject.all.ToList())
            {
                if (go.transform.parent == null && (everything || !go.keptOnLoad))
                {
                    Object.Destroy(go);
                }
            }
            GameObject.all.RemoveAll(go => go.destroyed);
            Component.all.RemoveAll(c => c.destroyed);
        }

        public static void SetSerializedField(Object target, string field, object value)
        {
            target.GetType().GetField(field, Members).SetValue(target, value);
        }

        internal static void Call(MonoBehaviour script, string method)
        {
            script.GetType().GetMethod(method, Members, Type.EmptyTypes)?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }
}
