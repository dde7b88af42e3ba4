// The host's side of the Unity stand-in (Unity's player loop has no public API): registers scene builders, runs frames, sends typed input, quits and resets.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        private static readonly List<string> logErrors = new List<string>();
        private static readonly List<string> openedUrls = new List<string>();

        static Host()
        {
            Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            LogEnabled = true;
        }

        // Raised at the very end of each frame (Input clears its pressed keys here).
        public static event Action FrameEnded;

        public static bool QuitRequested { get; private set; }

        // What Application.internetReachability reports.
        public static NetworkReachability Reachability { get; set; }

        // Every Debug.LogError/LogException message since the last Reset.
        public static List<string> LogErrors
        {
            get { return logErrors; }
        }

        // Every address given to Application.OpenURL since the last Reset.
        public static List<string> OpenedUrls
        {
            get { return openedUrls; }
        }

        // False silences Debug's console output (LogErrors still collects).
        public static bool LogEnabled { get; set; }

        // The builder creates the scene's objects. While it runs no message is sent; when it returns every
        // active object gets Awake and OnEnable (as when Unity loads a scene), and Start before its first Update.
        public static void RegisterScene(string name, Action build)
        {
            CoreRuntime.RegisterScene(name, build);
        }

        // One frame: Time advances; Start for new components; Update; Invoke timers and coroutines; LateUpdate;
        // deferred Destroys; a pending scene load; then FrameEnded.
        public static void Frame(float deltaTime)
        {
            CoreRuntime.Frame(deltaTime);
            if (FrameEnded != null)
            {
                FrameEnded();
            }
        }

        // Frames for that many seconds at fps; with realTime each frame also waits for the clock. Stops early on quit.
        public static void Run(float seconds, float fps = 30f, bool realTime = false)
        {
            float step = 1f / fps;
            int frames = Math.Max(1, (int)Math.Round(seconds * fps));
            Stopwatch clock = Stopwatch.StartNew();
            for (int i = 0; i < frames && !QuitRequested; i++)
            {
                Frame(step);
                if (realTime)
                {
                    int wait = (int)((i + 1) * step * 1000f - clock.ElapsedMilliseconds);
                    if (wait > 0)
                    {
                        Thread.Sleep(wait);
                    }
                }
            }
        }

        // OnApplicationQuit to every component of the scene, then QuitRequested. Application.Quit ends up here at the end of its frame.
        public static void Quit()
        {
            if (QuitRequested)
            {
                return;
            }
            CoreRuntime.SendToAll("OnApplicationQuit");
            QuitRequested = true;
        }

        internal static void RequestQuit()
        {
            CoreRuntime.RequestQuit();
        }

        // OnApplicationPause(paused) to every component of the scene.
        public static void Pause(bool paused)
        {
            CoreRuntime.SendToAll("OnApplicationPause", paused);
        }

        // OnApplicationFocus(focused) to every component of the scene.
        public static void Focus(bool focused)
        {
            CoreRuntime.SendToAll("OnApplicationFocus", focused);
        }

        // Marks go (and everything under it) as a prefab: out of the scene, never updated, not found by Find, no messages;
        // Instantiate makes live scene copies, each taking the original's activeSelf. Call it right after creating the root,
        // before adding components (inside a scene builder no message is sent anyway, so any order works there).
        public static void Prefab(GameObject go)
        {
            go.isPrefab = true;
        }

        // The scene's root objects (prefabs excluded).
        public static IEnumerable<GameObject> SceneObjects()
        {
            return CoreRuntime.SceneRoots();
        }

        // Calls method on the named scene object (a '/' path works too; active objects first, then inactive ones) as
        // Unity's SendMessage: on every component that has it, private and base-class methods too. arg is converted
        // to the method's parameter type (int, float, double, long, bool, string, enum, or a drag's PointerEventData
        // from "x y"); a method whose parameter takes none of these does not receive it. Only when no component takes
        // the call as typed, the method with the other argument count is called. Returns the last return value.
        public static object SendMessage(string gameObjectName, string method, string arg)
        {
            GameObject go = CoreRuntime.FindGameObject(gameObjectName, false) ?? CoreRuntime.FindGameObject(gameObjectName, true);
            if (go == null)
            {
                throw new InvalidOperationException("No GameObject named '" + gameObjectName + "' in the scene.");
            }
            int parameterCount = arg == null ? 0 : 1;
            object result = null;
            bool received = false;
            foreach (int count in new[] { parameterCount, 1 - parameterCount })
            {
                foreach (Component component in go.components.ToArray())
                {
                    if (component.destroyed)
                    {
                        continue;
                    }
                    MethodInfo info = CoreRuntime.FindMethod(component.GetType(), method, count);
                    if (info == null || (count == 1 && !Takes(info.GetParameters()[0].ParameterType)))
                    {
                        continue;
                    }
                    received = true;
                    object[] args = new object[0];
                    if (count == 1)
                    {
                        args = new object[] { Convert(arg, info.GetParameters()[0].ParameterType) };
                    }
                    result = CoreRuntime.Call(info, component, args);
                }
                if (received)
                {
                    break;
                }
            }
            if (!received)
            {
                throw new InvalidOperationException("No component of '" + gameObjectName + "' has a method '" + method + "'.");
            }
            return result;
        }

        private static bool Takes(Type type)
        {
            return type == typeof(object) || type == typeof(EventSystems.PointerEventData) || typeof(IConvertible).IsAssignableFrom(type);
        }

        private static object Convert(string arg, Type type)
        {
            if (arg == null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (type == typeof(string) || type == typeof(object))
            {
                return arg;
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, arg, true);
            }
            if (type == typeof(EventSystems.PointerEventData))
            {
                // A drag to the screen point "x y".
                string[] xy = arg.Split(' ');
                return new EventSystems.PointerEventData { position = new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture)) };
            }
            return System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
        }

        // Destroys every object (prefabs and DontDestroyOnLoad ones too) and clears time, quit, logs, URLs and
        // reachability, so each test starts clean. Registered scenes are kept.
        public static void Reset()
        {
            CoreRuntime.ResetAll();
            PlayerPrefs.Forget();
            QuitRequested = false;
            Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            logErrors.Clear();
            openedUrls.Clear();
        }
    }
}
