// Stands in for Unity (UnityEngine): only the members that the game and the example call.
// Unity is a whole engine and is not rebuilt; this does the little that its callers need.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        // Copies the object and its children into the active scene. A public field that points
        // into the original points at the copy; an event starts empty.
        public static GameObject Instantiate(GameObject original)
        {
            Dictionary<object, object> copies = new Dictionary<object, object>();
            GameObject copy = Copy(original, copies);
            copy.name = original.name + "(Clone)";
            // Only public fields of MonoBehaviours are carried over; Unity also copies serialized
            // private fields and the transform's position, rotation and scale, which here stay at
            // their defaults.
            foreach (KeyValuePair<object, object> pair in copies.Where(p => p.Key is MonoBehaviour))
            {
                foreach (FieldInfo field in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    object value = field.GetValue(pair.Key);
                    if (value is UnityEventBase)
                    {
                        value = Activator.CreateInstance(value.GetType());
                    }
                    else if (value != null && copies.ContainsKey(value))
                    {
                        value = copies[value];
                    }
                    field.SetValue(pair.Value, value);
                }
            }
            return copy;
        }

        private static GameObject Copy(GameObject original, Dictionary<object, object> copies)
        {
            GameObject copy = new GameObject(original.name);
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            foreach (Component component in original.components)
            {
                copies[component] = copy.AddComponent(component.GetType());
            }
            for (int i = 0; i < original.transform.childCount; i++)
            {
                Copy(original.transform.GetChild(i).gameObject, copies).transform.parent = copy.transform;
            }
            return copy;
        }

        public static void Destroy(Object obj)
        {
            // Unity destroys at the end of the frame and also accepts components; here a
            // GameObject leaves the scene at once, and any other Object fails the cast.
            GameObject gameObject = (GameObject)obj;
            gameObject.transform.parent = null;
            gameObject.Leave();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public Transform transform { get; private set; }

        // Like Unity, a new object goes into the active scene.
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        internal Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        // Takes the object and its children out of the scene.
        internal void Leave()
        {
            Engine.objects.Remove(this);
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.Leave();
            }
        }

        // "A/B/C": the root object A of the active scene, then down by child names.
        public static GameObject Find(string name)
        {
            string[] names = name.Split('/');
            // Unity's Find searches the whole hierarchy for a name with no slash and skips
            // inactive objects; here such a name matches root objects only, and nothing is ever
            // inactive.
            GameObject found = SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects().FirstOrDefault(o => o.name == names[0]);
            for (int i = 1; i < names.Length && found != null; i++)
            {
                Transform parent = found.transform;
                found = Enumerable.Range(0, parent.childCount).Select(parent.GetChild)
                    .Select(t => t.gameObject).FirstOrDefault(o => o.name == names[i]);
            }
            return found;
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

    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool started;
    }

    public class Transform : Component
    {
        private Transform parentTransform;
        private readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition = Vector3.zero;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                parentTransform?.children.Add(this);
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero
        {
            get { return new Vector3(0, 0, 0); }
        }

        public static Vector3 one
        {
            get { return new Vector3(1, 1, 1); }
        }
    }

    public class Sprite : Object
    {
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            // Messages go to standard error, where the tests capture them; Unity writes them to
            // its console and log file.
            Console.Error.WriteLine(message);
        }
    }

    // Kept in a small text file in the working directory, written at each SetInt.
    public static class PlayerPrefs
    {
        private const string FilePath = "PlayerPrefs.txt";
        private static readonly Dictionary<string, int> values = File.Exists(FilePath)
            ? File.ReadAllLines(FilePath).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key)
        {
            return values.GetValueOrDefault(key);
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
            File.WriteAllLines(FilePath, values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        // The upper bound is excluded.
        public static int Range(int minInclusive, int maxExclusive)
        {
            return random.Next(minInclusive, maxExclusive);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            return Engine.prefabs.GetValueOrDefault(path) as T;
        }
    }
}
