// Stands in for Unity's player loop and scene manager. The host (the example) registers the
// scenes and prefabs and runs the frames; Unity itself is not rebuilt.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
        internal static string activeScene = "";
        internal static string sceneToLoad;

        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly List<(IEnumerator routine, double resumeAt)> coroutines = new List<(IEnumerator, double)>();
        private static readonly Stopwatch clock = Stopwatch.StartNew();

        // The builder makes the scene's objects when the scene loads.
        public static void AddScene(string name, Action build)
        {
            scenes[name] = build;
        }

        // A prefab is in no scene: Find does not see it and no Awake or Start runs on it.
        public static void AddPrefab(string path, GameObject prefab)
        {
            prefab.Leave();
            prefabs[path] = prefab;
        }

        // A scene load or a coroutine is still pending.
        public static bool Waiting
        {
            get { return sceneToLoad != null || coroutines.Count > 0; }
        }

        public static void Frame()
        {
            if (sceneToLoad != null)
            {
                objects = new List<GameObject>();
                coroutines.Clear();
                activeScene = sceneToLoad;
                sceneToLoad = null;
                scenes[activeScene]();
            }
            // A coroutine that a Start begins in this frame goes on in a later one.
            var due = coroutines.Where(c => c.resumeAt <= clock.Elapsed.TotalSeconds).ToList();
            List<MonoBehaviour> behaviours = objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.awoken))
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                if (Call(behaviour, "Start") is IEnumerator routine)
                {
                    Step(routine);
                }
            }
            foreach (var coroutine in due)
            {
                coroutines.Remove(coroutine);
                Step(coroutine.routine);
            }
        }

        // Unity calls Awake and Start by name, private or not.
        private static object Call(MonoBehaviour behaviour, string name)
        {
            MethodInfo method = behaviour.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return method?.Invoke(behaviour, null);
        }

        // Runs the coroutine to its next yield; WaitForSeconds holds it for that much real time.
        private static void Step(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                float seconds = routine.Current is WaitForSeconds wait ? wait.seconds : 0;
                coroutines.Add((routine, clock.Elapsed.TotalSeconds + seconds));
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scene loads at the next frame.
        public static void LoadScene(string sceneName)
        {
            Engine.sceneToLoad = sceneName;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = Engine.activeScene };
        }
    }

    public struct Scene
    {
        public string name { get; internal set; }

        public GameObject[] GetRootGameObjects()
        {
            return Engine.objects.Where(o => o.transform.parent == null).ToArray();
        }
    }
}
