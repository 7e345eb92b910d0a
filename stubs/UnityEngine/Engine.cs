// Stand-in for the Unity engine's player loop and services (UnityEngine): Engine runs fixed
// simulated frames for stubs/Player and the tests; Time, Screen, Input, Application, PlayerPrefs
// and Debug behave as the game uses them. Not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// The host's loop, only for stubs/Player and the tests: Reset starts an empty scene, Step runs
    /// one frame (Start, Update, tweens, web answers, destroys), Quit sends OnApplicationQuit. As in
    /// Unity, an exception in a message is printed and the frame goes on.
    /// </summary>
    public static class Engine
    {
        internal static bool m_buildingAsset;
        internal static readonly List<MonoBehaviour> m_listBehaviour = new List<MonoBehaviour>();
        internal static readonly List<Action> m_listNextFrame = new List<Action>();
        private static readonly List<GameObject> m_listRoot = new List<GameObject>();
        private static readonly List<Object> m_listDestroy = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> m_dicMessage = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// The scene's root objects, in creation order.
        /// </summary>
        public static IReadOnlyList<GameObject> roots => m_listRoot;

        public static void Reset(string dataPath)
        {
            __Reset(dataPath);
        }

        public static void Step()
        {
            __Step();
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++)
            {
                __Step();
            }
        }

        public static void Quit()
        {
            __Quit();
        }

        private static void __Reset(string dataPath)
        {
            m_listRoot.Clear();
            m_listBehaviour.Clear();
            m_listDestroy.Clear();
            m_listNextFrame.Clear();
            Time.time = 0;
            Input.__Reset();
            Random.InitState(Environment.TickCount);
            Application.persistentDataPath = dataPath;
            Directory.CreateDirectory(dataPath);
            PlayerPrefs.__Load();
            Resources.UnloadUnusedAssets();
            DG.Tweening.DOTween.__Clear();
            PathologicalGames.PoolManager.Pools.Clear();
            EventSystems.EventSystem.current = null;
        }

        private static void __Quit()
        {
            foreach (var mono in m_listBehaviour.ToArray())
            {
                __Send(mono, "OnApplicationQuit");
            }
            PlayerPrefs.Save();
        }

        private static void __Step()
        {
            Time.time += Time.deltaTime;
            Input.__BeginFrame();
            var next = m_listNextFrame.ToArray();
            m_listNextFrame.Clear();
            foreach (var action in next)
            {
                action();
            }
            foreach (var mono in m_listBehaviour.ToArray())
            {
                if (!mono.m_destroyed && mono.isActiveAndEnabled)
                {
                    // Each behaviour gets Start just before its own first Update, interleaved with
                    // the others, whereas Unity runs the Start of every new behaviour before any
                    // Update of that frame.
                    if (!mono.m_started)
                    {
                        mono.m_started = true;
                        __Send(mono, "Start");
                    }
                    __Send(mono, "Update");
                }
            }
            DG.Tweening.DOTween.__Step(Time.deltaTime);
            var destroy = m_listDestroy.ToArray();
            m_listDestroy.Clear();
            foreach (var obj in destroy)
            {
                __Destroy(obj);
            }
        }

        /// <summary>
        /// Every component of the type in the scene, depth first from the roots.
        /// </summary>
        internal static IEnumerable<T> __All<T>()
        {
            var stack = new Stack<Transform>(m_listRoot.Select(go => go.transform).Reverse());
            while (stack.Count > 0)
            {
                var tran = stack.Pop();
                foreach (var com in tran.gameObject.m_listComponent.OfType<T>())
                {
                    yield return com;
                }
                for (int i = tran.childCount - 1; i >= 0; i--)
                {
                    stack.Push(tran.GetChild(i));
                }
            }
        }

        internal static void __AddRoot(GameObject go)
        {
            if (!go.m_isAsset)
            {
                m_listRoot.Add(go);
            }
        }
        internal static void __RemoveRoot(GameObject go)
        {
            m_listRoot.Remove(go);
        }
        internal static void __QueueDestroy(Object obj)
        {
            m_listDestroy.Add(obj);
        }

        /// <summary>
        /// Awake for every behaviour below that is in the scene, active and not yet awake.
        /// </summary>
        internal static void __WakeTree(GameObject go)
        {
            if (go.m_isAsset || !go.activeInHierarchy)
            {
                return;
            }
            foreach (var com in go.m_listComponent.ToArray())
            {
                if (com is MonoBehaviour mono && !mono.m_awoken)
                {
                    mono.m_awoken = true;
                    __Send(mono, "Awake");
                }
            }
            foreach (Transform child in go.transform)
            {
                __WakeTree(child.gameObject);
            }
        }

        private static void __Destroy(Object obj)
        {
            // A component passed to Destroy takes its whole GameObject with it, where Unity
            // removes only that component.
            var go = obj is Component com ? com.gameObject : obj as GameObject;
            if (go == null)
            {
                return;
            }
            if (go.transform.parent != null)
            {
                go.transform.SetParent(null, false);
            }
            m_listRoot.Remove(go);
            __MarkDestroyed(go);
        }
        private static void __MarkDestroyed(GameObject go)
        {
            foreach (Transform child in go.transform)
            {
                __MarkDestroyed(child.gameObject);
            }
            foreach (var com in go.m_listComponent)
            {
                if (com is MonoBehaviour mono)
                {
                    // OnDestroy goes to each behaviour here, even ones that never woke, where
                    // Unity sends it only to objects that were once active.
                    __Send(mono, "OnDestroy");
                    m_listBehaviour.Remove(mono);
                }
                com.m_destroyed = true;
            }
            go.m_destroyed = true;
        }

        private static void __Send(MonoBehaviour mono, string message)
        {
            var key = (mono.GetType(), message);
            if (!m_dicMessage.TryGetValue(key, out var method))
            {
                for (var type = mono.GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                m_dicMessage[key] = method;
            }
            try
            {
                method?.Invoke(mono, null);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine("exception: " + e.InnerException);
            }
        }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at a thirtieth of a second, where Unity measures each frame; Time.time advances by
        /// this much per Step.
        /// </summary>
        public static float deltaTime => 1f / 30;
        public static float time { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed portrait 1080 by 1920, whatever the host.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
    }

    /// <summary>
    /// One finger that is also mouse button 0: a press is down on its first frame, held on it,
    /// and up on the next.
    /// </summary>
    public static class Input
    {
        private static bool m_pending;
        private static bool m_down;
        private static bool m_held;
        private static bool m_up;
        internal static GameObject m_pressUI;

        public static Vector3 mousePosition { get; private set; }
        /// <summary>
        /// The press counts as a touch too, where Unity reports no touches for a mouse; only button
        /// 0 ever reads true.
        /// </summary>
        public static int touchCount => m_held ? 1 : 0;
        public static bool GetMouseButtonDown(int button) => button == 0 && m_down;
        public static bool GetMouseButton(int button) => button == 0 && m_held;
        public static bool GetMouseButtonUp(int button) => button == 0 && m_up;

        public static Touch GetTouch(int index)
        {
            if (index >= touchCount)
            {
                throw new ArgumentException("Index out of bounds.");
            }
            return new Touch { fingerId = 0, position = new Vector2(mousePosition.x, mousePosition.y) };
        }

        /// <summary>
        /// Only stubs/Player and the tests call this: a press at a screen point on the next frame,
        /// on the UI object given (null for none).
        /// </summary>
        public static void Press(Vector3 screenPoint, GameObject ui)
        {
            mousePosition = screenPoint;
            m_pressUI = ui;
            m_pending = true;
        }

        internal static void __BeginFrame()
        {
            m_up = m_held && !m_pending;
            m_down = m_pending;
            m_held = m_pending;
            m_pending = false;
        }
        internal static void __Reset()
        {
            m_pending = m_down = m_held = m_up = false;
            m_pressUI = null;
        }
    }

    public static class Application
    {
        /// <summary>
        /// Set by stubs/Player (--data) and the tests.
        /// </summary>
        public static string persistentDataPath { get; set; } = "data";
    }

    /// <summary>
    /// Values kept in memory and written to prefs.json under persistentDataPath by Save.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> m_dicValue = new Dictionary<string, object>();
        private static string m_path => Path.Combine(Application.persistentDataPath, "prefs.json");

        /// <summary>
        /// Only ints and strings are kept; Unity also stores floats.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0) => m_dicValue.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => m_dicValue.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => m_dicValue.ContainsKey(key);
        public static void SetInt(string key, int value) => m_dicValue[key] = value;
        public static void SetString(string key, string value) => m_dicValue[key] = value;

        public static void Save()
        {
            File.WriteAllText(m_path, JsonSerializer.Serialize(m_dicValue));
        }

        internal static void __Load()
        {
            m_dicValue = new Dictionary<string, object>();
            if (File.Exists(m_path))
            {
                foreach (var pair in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(m_path)))
                {
                    m_dicValue[pair.Key] = pair.Value.ValueKind == JsonValueKind.Number ? pair.Value.GetInt32() : pair.Value.GetString();
                }
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }
}
