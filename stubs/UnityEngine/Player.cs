// Stand-in for the Unity player: Player is the host's part (scenes, frames, mouse, pause, the GUI
// texts drawn), beside the engine's Time, Input, Application, Screen, SceneManager, GUILayout,
// Debug and Random. Nothing is rendered.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Drives a headless imitation of the Unity player loop. Frame advances Time, then runs Start
    /// once on each awoken, enabled behaviour, then Update, LateUpdate and OnGUI. It then clears
    /// the one-frame mouse flags, runs queued destructions and, last, any scene load requested
    /// through SceneManager. Press, Move and Release set the mouse state that Input and GUILayout
    /// read. LoadScene holds Awake back until a builder from scenes has made the whole scene.
    /// </summary>
    public static class Player
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
        internal static int deferAwake;
        internal static int pendingScene = -1;
        internal static bool mouseHeld, mouseDown, mouseUp;
        internal static Vector3 mousePosition;
        internal static List<string> drawingTexts = new List<string>();
        static readonly Dictionary<(Type, string), MethodInfo> _messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>The scene builders by build index.</summary>
        public static Action[] scenes;

        /// <summary>The texts that GUILayout drew in the last frame.</summary>
        public static IReadOnlyList<string> guiTexts { get; private set; } = new List<string>();

        public static void Press(Vector2 point)
        {
            mousePosition = point;
            mouseHeld = mouseDown = true;
        }

        public static void Move(Vector2 point)
        {
            mousePosition = point;
        }

        public static void Release(Vector2 point)
        {
            mousePosition = point;
            mouseHeld = false;
            mouseUp = true;
        }

        /// <summary>Start, Update, LateUpdate and OnGUI, then destructions and a pending scene load.</summary>
        public static void Frame(float deltaTime)
        {
            Time.unscaledDeltaTime = deltaTime;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.timeSinceLevelLoad += Time.deltaTime;
            var behaviours = Running().ToList();
            foreach (var behaviour in behaviours)
            {
                if (!behaviour.started && IsRunning(behaviour))
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            Broadcast(behaviours, "Update");
            Broadcast(behaviours, "LateUpdate");
            GUILayout.row = 0;
            drawingTexts = new List<string>();
            Broadcast(behaviours, "OnGUI");
            guiTexts = drawingTexts;
            mouseDown = mouseUp = false;
            DestroyQueued();
            if (pendingScene >= 0)
            {
                LoadScene(pendingScene);
            }
        }

        public static void Pause(bool pause)
        {
            Broadcast(Running().ToList(), "OnApplicationPause", pause);
        }

        static IEnumerable<MonoBehaviour> Running()
        {
            return objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components).OfType<MonoBehaviour>().Where(b => b.enabled && b.awoken);
        }

        static bool IsRunning(MonoBehaviour behaviour)
        {
            return behaviour && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        static void Broadcast(List<MonoBehaviour> behaviours, string message, params object[] args)
        {
            foreach (var behaviour in behaviours.Where(b => b.started && IsRunning(b)))
            {
                Send(behaviour, message, args);
            }
        }

        /// <summary>Calls the message by name on the class or its bases, public or not.</summary>
        static void Send(Component component, string message, params object[] args)
        {
            var key = (component.GetType(), message);
            if (!_messages.TryGetValue(key, out var method))
            {
                for (var type = component.GetType(); method == null && type != null; type = type.BaseType)
                {
                    method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                }
                _messages[key] = method;
            }
            try
            {
                method?.Invoke(component, args);
            }
            catch (TargetInvocationException e)
            {
                // As in Unity, a script's exception is logged and the frame goes on.
                Console.WriteLine("Exception: " + e.InnerException);
            }
        }

        /// <summary>Awakes the behaviours of an active hierarchy that have not had Awake yet.</summary>
        internal static void AwakeHierarchy(GameObject root)
        {
            if (deferAwake > 0 || !root.activeInHierarchy)
            {
                return;
            }
            foreach (var behaviour in root.GetComponentsInChildren<MonoBehaviour>().Where(b => !b.awoken))
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
        }

        static void DestroyQueued()
        {
            while (destroyQueue.Count > 0)
            {
                var obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (!obj)
            {
                return;
            }
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToList())
                {
                    DestroyNow(child.gameObject);
                }
                foreach (var component in go.components.ToList())
                {
                    DestroyNow(component);
                }
                go.transform.SetParent(null);
                objects.Remove(go);
                kept.Remove(go);
            }
            else if (obj is MonoBehaviour behaviour && behaviour.awoken)
            {
                Send(behaviour, "OnDestroy");
            }
            obj.destroyed = true;
        }

        /// <summary>Destroys every object not kept, builds the scene, then Awakes it.</summary>
        static void LoadScene(int index)
        {
            pendingScene = -1;
            foreach (var root in objects.Where(go => go.transform.parent == null && !kept.Contains(go)).ToList())
            {
                DestroyNow(root);
            }
            Application.loadedLevel = index;
            Time.timeSinceLevelLoad = 0f;
            deferAwake++;
            scenes[index]();
            deferAwake--;
            foreach (var root in objects.Where(go => go.transform.parent == null).ToList())
            {
                AwakeHierarchy(root);
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static float timeSinceLevelLoad { get; internal set; }
    }

    public static class Input
    {
        public static Vector3 mousePosition { get { return Player.mousePosition; } }
        /// <summary>
        /// The button argument is ignored in this stub, so every button reads the one simulated
        /// mouse state, unlike Unity, which tracks each button apart.
        /// </summary>
        public static bool GetMouseButton(int button) { return Player.mouseHeld; }
        public static bool GetMouseButtonDown(int button) { return Player.mouseDown; }
        public static bool GetMouseButtonUp(int button) { return Player.mouseUp; }
    }

    public static class Application
    {
        public static bool isPlaying { get { return true; } }
        public static int loadedLevel { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed sizes in this stub, unlike Unity, where width and height follow the actual window
        /// or display.
        /// </summary>
        public static int width { get { return 1024; } }
        public static int height { get { return 768; } }
    }

    /// <summary>Rows of a fixed height, from the top of the screen down, a row a call.</summary>
    public static class GUILayout
    {
        public const float rowHeight = 24f;
        internal static int row;

        static bool MouseInRow()
        {
            return (int)((Screen.height - Input.mousePosition.y) / rowHeight) == row++;
        }

        public static void Label(string text)
        {
            Player.drawingTexts.Add(text);
            row++;
        }

        public static bool Toggle(bool value, string text)
        {
            Player.drawingTexts.Add(text);
            return MouseInRow() && Input.GetMouseButtonDown(0) ? !value : value;
        }

        public static float HorizontalSlider(float value, float leftValue, float rightValue)
        {
            return MouseInRow() && Input.GetMouseButton(0) ? Mathf.Lerp(leftValue, rightValue, Input.mousePosition.x / Screen.width) : value;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            Console.WriteLine("Error: " + string.Format(format, args));
        }
    }

    public static class Random
    {
        static System.Random _random = new System.Random();

        public static void InitState(int seed)
        {
            _random = new System.Random(seed);
        }

        public static float Range(float minInclusive, float maxInclusive)
        {
            // NextDouble stays below 1, so maxInclusive itself is never returned in this stub,
            // unlike Unity, where both ends of the float range are inclusive.
            return minInclusive + (maxInclusive - minInclusive) * (float)_random.NextDouble();
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            return maxExclusive <= minInclusive ? minInclusive : _random.Next(minInclusive, maxExclusive);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Player.pendingScene = sceneBuildIndex;
        }
    }
}
