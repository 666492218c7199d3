// Stand-in for Unity's services: Time, Application (the game's target platform, Android), Debug
// (to the console), PlayerPrefs (kept in a file in persistentDataPath), Resources (data assets from
// the program's Resources/ folder) and Input (state the host sets).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal static double exactTime;
        private static float frameDelta;

        public static float deltaTime { get { return frameDelta; } }

        internal static void Advance(float delta)
        {
            frameDelta = delta;
            exactTime += delta;
        }

        internal static void Reset()
        {
            exactTime = 0;
            frameDelta = 0;
        }
    }

    public enum RuntimePlatform
    {
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
    }

    public static class Application
    {
        public static int targetFrameRate = -1;

        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        /// <summary>
        /// Where saved data goes; the host points it at its data folder.
        /// </summary>
        public static string persistentDataPath = "save";
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("ERROR: " + message);
        }
    }

    /// <summary>
    /// Saved as one "key\tvalue" line each in PlayerPrefs.txt, written on every change.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values;
        private static string loadedFrom;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = new Dictionary<string, string>();
                    if (File.Exists(loadedFrom))
                    {
                        foreach (string line in File.ReadAllLines(loadedFrom))
                        {
                            string[] parts = line.Split('\t');
                            if (parts.Length == 2)
                            {
                                values[parts[0]] = parts[1];
                            }
                        }
                    }
                }
                return values;
            }
        }

        internal static void Unload()
        {
            values = null;
        }

        public static string GetString(string key)
        {
            return Values.TryGetValue(key, out string value) ? value : string.Empty;
        }

        public static int GetInt(string key)
        {
            // Every value is stored as text here, so GetInt reads a number saved with SetString,
            // and GetString reads one saved with SetInt; Unity keeps each key's type and returns
            // the default across types.
            return Values.TryGetValue(key, out string value) && int.TryParse(value, out int number) ? number : 0;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            Save();
        }

        public static void SetInt(string key, int value)
        {
            SetString(key, value.ToString());
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + p.Value));
        }
    }

    public class TextAsset : Object
    {
        private readonly string content;

        public TextAsset(string text)
        {
            content = text;
        }

        public string text { get { return content; } }
    }

    /// <summary>
    /// Data files under the program's Resources/ folder load as TextAssets; the game's art is not
    /// here, so every other asset is null, as a missing one is in Unity.
    /// </summary>
    public static class Resources
    {
        private static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (systemTypeInstance != typeof(TextAsset) && systemTypeInstance != typeof(Object))
            {
                return null;
            }
            string directory = Path.GetDirectoryName(Path.Combine(Folder, path));
            if (!Directory.Exists(directory))
            {
                return null;
            }
            string file = Directory.GetFiles(directory, Path.GetFileName(path) + ".*").FirstOrDefault();
            return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
        }

        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            // Always empty in this stub; Unity returns the assets it finds at that path.
            return new Object[0];
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Finished at once and frees nothing in this stub, where Unity unloads unused assets
            // over later frames.
            return new AsyncOperation { isDone = true, progress = 1 };
        }
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4,
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>
    /// Input state as the host sets it: mouse button 0 and its position, touches, axes and the
    /// accelerometer. Down and up hold for the one frame in which the button changed.
    /// </summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static Vector3 acceleration;
        public static readonly List<Touch> touches = new List<Touch>();
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static bool held;
        private static bool heldLastFrame;

        public static int touchCount { get { return touches.Count; } }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        public static void SetMouseButton(bool down)
        {
            held = down;
        }

        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        public static float GetAxis(string axisName)
        {
            return axes.TryGetValue(axisName, out float value) ? value : 0f;
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && held;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && held && !heldLastFrame;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && !held && heldLastFrame;
        }

        internal static void EndFrame()
        {
            heldLastFrame = held;
        }

        internal static void Reset()
        {
            held = false;
            heldLastFrame = false;
            mousePosition = Vector3.zero;
            acceleration = Vector3.zero;
            touches.Clear();
            axes.Clear();
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Loads scenes by build index at the next frame: every root object not kept by
    /// DontDestroyOnLoad is destroyed and the scene is built from the builder the host registered
    /// for that index (the stand-in's one addition for the host).
    /// </summary>
    public static class SceneManager
    {
        private static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        private static int pendingIndex = -1;
        private static AsyncOperation pendingOperation;

        public static void RegisterScene(int sceneBuildIndex, Action builder)
        {
            builders[sceneBuildIndex] = builder;
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            LoadSceneAsync(sceneBuildIndex);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            pendingIndex = sceneBuildIndex;
            pendingOperation = new AsyncOperation();
            return pendingOperation;
        }

        internal static void ProcessPendingLoad()
        {
            if (pendingIndex < 0)
            {
                return;
            }
            int index = pendingIndex;
            AsyncOperation operation = pendingOperation;
            pendingIndex = -1;
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (!go.destroyed && go.transform.parent is null && !go.keepOnLoad)
                {
                    Engine.DestroyNow(go);
                }
            }
            if (builders.TryGetValue(index, out Action builder))
            {
                Engine.BuildScene(builder);
            }
            else
            {
                Debug.LogError("Scene " + index + " is not registered");
            }
            operation.progress = 1f;
            operation.isDone = true;
        }

        internal static void Reset()
        {
            builders.Clear();
            pendingIndex = -1;
        }
    }
}
