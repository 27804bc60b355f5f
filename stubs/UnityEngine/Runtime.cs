// Stand-in for Unity's player loop (lifecycle messages, SendMessage, coroutines, Invoke, level
// loading) and its static services (Time, Input, Application, PlayerPrefs, Resources, Debug,
// Screen, Random). The host's side of it is the class Host at the end of this file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	static class Engine
	{
		internal class Invocation
		{
			public string method;
			public float time;
		}

		internal static readonly List<GameObject> roots = new List<GameObject>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static readonly List<Action> endOfFrame = new List<Action>();

		/// <summary>Engine parts that advance once a frame after Update (animation, visibility...).</summary>
		internal static readonly List<Action> perFrame = new List<Action>();

		internal static void Reset()
		{
			foreach (GameObject root in roots.ToList())
				DestroyNow(root);
			roots.Clear();
			destroyQueue.Clear();
			endOfFrame.Clear();
		}

		internal static IEnumerable<GameObject> AllObjects()
		{
			var stack = new Stack<Transform>(roots.ToList().Select(r => r.transform).Reverse());
			while (stack.Count > 0)
			{
				Transform t = stack.Pop();
				yield return t.gameObject;
				for (int i = t.children.Count - 1; i >= 0; i--)
					stack.Push(t.children[i]);
			}
		}

		internal static IEnumerable<GameObject> ActiveObjects()
		{
			return AllObjects().Where(go => !go.destroyed && go.activeInHierarchy);
		}

		static List<MonoBehaviour> LiveBehaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject go in ActiveObjects().ToList())
				foreach (Component c in go.components.ToList())
					if (c is MonoBehaviour m && m.enabled && !m.destroyed)
						list.Add(m);
			return list;
		}

		internal static MethodInfo Find(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo found))
				return found;
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(flags).Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod)
					.OrderBy(m => m.GetParameters().Length).FirstOrDefault();
			methods[(type, name)] = found;
			return found;
		}

		internal static object Call(Component target, string name, object value, out bool found)
		{
			MethodInfo m = Find(target.GetType(), name);
			found = m != null;
			if (m == null)
				return null;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new[] { value ?? Default(ps[0].ParameterType) };
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		static object Default(Type t)
		{
			return t.IsValueType ? Activator.CreateInstance(t) : null;
		}

		internal static object Call(Component target, string name)
		{
			return Call(target, name, null, out bool _);
		}

		internal static bool Send(GameObject go, string name, object value)
		{
			bool received = false;
			foreach (Component c in go.components.ToList())
			{
				if (c is MonoBehaviour && !c.destroyed)
				{
					// A receiver that returns an IEnumerator runs as a coroutine.
					if (Call(c, name, value, out bool found) is IEnumerator routine)
						((MonoBehaviour)c).StartCoroutine(routine);
					received |= found;
				}
			}
			return received;
		}

		/// <summary>Awake and OnEnable for a component that has just come alive (an Animation's auto-play).</summary>
		internal static void Awaken(Component c)
		{
			(c as Animation)?.AutoPlay();
			if (!(c is MonoBehaviour m) || m.destroyed || !m.gameObject.activeInHierarchy)
				return;
			if (!m.awoken)
			{
				m.awoken = true;
				Call(m, "Awake");
			}
			if (m.enabled && !m.enableCalled && m.gameObject.activeInHierarchy)
			{
				m.enableCalled = true;
				Call(m, "OnEnable");
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!(b is MonoBehaviour m))
				return;
			if (m.enabled)
				Awaken(m);
			else if (m.enableCalled)
			{
				m.enableCalled = false;
				Call(m, "OnDisable");
			}
		}

		internal static void ActivationChanged(GameObject go, bool nowActive)
		{
			if (nowActive)
			{
				foreach (GameObject g in Subtree(go).Where(g => g.activeInHierarchy).ToList())
					foreach (Component c in g.components.ToList())
						Awaken(c);
				return;
			}
			foreach (GameObject g in Subtree(go).ToList())
			{
				foreach (Component c in g.components.ToList())
				{
					if (c is MonoBehaviour m)
					{
						m.coroutines.Clear();
						if (m.enableCalled)
						{
							m.enableCalled = false;
							Call(m, "OnDisable");
						}
					}
				}
			}
		}

		static IEnumerable<GameObject> Subtree(GameObject go)
		{
			yield return go;
			foreach (Transform child in go.transform.children.ToList())
				foreach (GameObject g in Subtree(child.gameObject))
					yield return g;
		}

		/// <summary>Brings a built object tree into the scene and wakes it.</summary>
		internal static void AddToScene(GameObject root)
		{
			foreach (GameObject g in Subtree(root))
				g.inScene = true;
			if (root.transform.parent == null && !roots.Contains(root))
				roots.Add(root);
			if (root.activeInHierarchy)
				ActivationChanged(root, true);
		}

		internal static void QueueDestroy(Object obj, float time)
		{
			destroyQueue.Add(new KeyValuePair<Object, float>(obj, time));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
				return;
			if (obj is GameObject go)
			{
				foreach (GameObject g in Subtree(go).Reverse().ToList())
				{
					foreach (Component c in g.components.ToList())
						DestroyComponent(c);
					g.destroyed = true;
				}
				if (go.transform.parent != null)
					go.transform.parent.children.Remove(go.transform);
				roots.Remove(go);
			}
			else if (obj is Component c)
			{
				DestroyComponent(c);
				c.gameObject.components.Remove(c);
			}
			else
				obj.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour m)
			{
				m.coroutines.Clear();
				m.invocations.Clear();
				if (m.enableCalled)
				{
					m.enableCalled = false;
					Call(m, "OnDisable");
				}
				if (m.awoken)
					Call(m, "OnDestroy");
			}
			c.destroyed = true;
		}

		internal static void AtEndOfFrame(Action action)
		{
			endOfFrame.Add(action);
		}

		internal static void Frame()
		{
			Time.Advance();
			List<MonoBehaviour> live = LiveBehaviours();
			// FixedUpdate runs exactly once a frame here, with the same deltaTime as Update and
			// only after Start has been called. Unity runs it zero or more times a frame on its
			// own fixed timestep.
			foreach (MonoBehaviour m in live)
				Run(m, "FixedUpdate");
			foreach (MonoBehaviour m in live.Where(m => !m.started).ToList())
			{
				m.started = true;
				if (Call(m, "Start") is IEnumerator routine)
					m.StartCoroutine(routine);
			}
			foreach (MonoBehaviour m in live)
				Run(m, "Update");
			foreach (Action step in perFrame.ToList())
				step();
			foreach (GameObject go in ActiveObjects().ToList())
			{
				foreach (MonoBehaviour m in go.components.OfType<MonoBehaviour>().ToList())
				{
					foreach (Invocation i in m.invocations.Where(i => i.time <= Time.time).ToList())
					{
						m.invocations.Remove(i);
						Call(m, i.method);
					}
					foreach (Coroutine c in m.coroutines.ToList())
						c.Step();
					m.coroutines.RemoveAll(c => c.done);
				}
			}
			foreach (MonoBehaviour m in live)
				Run(m, "LateUpdate");
			GUILayout.BeginPass();
			foreach (MonoBehaviour m in live)
				Run(m, "OnGUI");
			GUILayout.EndPass();
			foreach (var entry in destroyQueue.Where(e => e.Value <= Time.time).ToList())
			{
				destroyQueue.Remove(entry);
				DestroyNow(entry.Key);
			}
			foreach (Action action in endOfFrame.ToList())
			{
				endOfFrame.Remove(action);
				action();
			}
			Input.EndFrame();
		}

		static void Run(MonoBehaviour m, string method)
		{
			if (m.started && m.enabled && !m.destroyed && m.gameObject.activeInHierarchy)
				Call(m, method);
		}

		internal static void LoadScene(string sceneName, bool additive)
		{
			string path = Path.Combine(Application.scenesPath, sceneName + ".json");
			if (!File.Exists(path))
			{
				Debug.LogError("Level '" + sceneName + "' couldn't be loaded: no scene file " + path);
				return;
			}
			if (!additive)
			{
				foreach (GameObject root in roots.Where(r => !r.keepOnLoad).ToList())
					DestroyNow(root);
				Application.loadedLevelName = sceneName;
			}
			foreach (GameObject root in Assets.LoadScene(path))
				AddToScene(root);
		}
	}

	public class YieldInstruction
	{
		internal virtual bool KeepWaiting { get { return false; } }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		readonly float seconds;
		float until = float.NaN;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}

		internal override bool KeepWaiting
		{
			get
			{
				if (float.IsNaN(until))
					until = Time.time + seconds;
				return Time.time < until;
			}
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		/// <summary>
		/// This reads 0 until the load has happened and 1 after, while Unity reports fractional
		/// progress during a load.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		internal override bool KeepWaiting { get { return !isDone; } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		object waitingFor;
		int lastFrame = -1;

		internal Coroutine(IEnumerator routine)
		{
			stack.Push(routine);
		}

		internal override bool KeepWaiting { get { return !done; } }

		static bool Waits(object y)
		{
			if (y is YieldInstruction yi)
				return yi.KeepWaiting;
			if (y is WWW www)
				return !www.isDone;
			return false;
		}

		internal void Step()
		{
			if (done || lastFrame == Time.frameCount)
				return;
			lastFrame = Time.frameCount;
			if (waitingFor != null && Waits(waitingFor))
				return;
			waitingFor = null;
			while (stack.Count > 0)
			{
				IEnumerator top = stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					done = true;
					return;
				}
				if (!moved)
				{
					stack.Pop();
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested)
				{
					stack.Push(nested);
					continue;
				}
				if (Waits(y))
					waitingFor = y;
				return;
			}
			done = true;
		}
	}

	public static class Time
	{
		public const float FrameStep = 1f / 60f;
		public static float timeScale = 1f;
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }

		internal static void Advance()
		{
			// Every frame lasts exactly 1/60 s scaled by timeScale. realtimeSinceStartup counts
			// those frames, not wall-clock time as Unity's does.
			deltaTime = FrameStep * timeScale;
			time += deltaTime;
			realtimeSinceStartup += FrameStep;
			frameCount++;
		}

		internal static void Reset()
		{
			timeScale = 1f;
			time = 0f;
			deltaTime = 0f;
			realtimeSinceStartup = 0f;
			frameCount = 0;
		}
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended
	}

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum KeyCode
	{
		None,
		Escape,
		Menu
	}

	public static class Input
	{
		static readonly HashSet<string> buttonsHeld = new HashSet<string>();
		static readonly HashSet<string> buttonsDown = new HashSet<string>();
		static readonly HashSet<string> buttonsUp = new HashSet<string>();
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
		static bool mouseHeld, mouseDown, mouseUp;
		static Touch? touch;

		public static Vector3 mousePosition { get; internal set; }
		public static int touchCount { get { return touch.HasValue ? 1 : 0; } }

		public static Touch GetTouch(int index)
		{
			if (index != 0 || !touch.HasValue)
				throw new ArgumentException("Index out of bounds.");
			return touch.Value;
		}

		public static bool GetButtonDown(string name) { return buttonsDown.Contains(name); }
		public static bool GetButtonUp(string name) { return buttonsUp.Contains(name); }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
		/// <summary>
		/// Only button 0 exists here: the other mouse buttons always read as up, where Unity tracks
		/// them.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }

		/// <summary>Touch and mouse button 0 go down or up, at a screen position; "Jump" follows them.</summary>
		internal static void SetPointer(bool down, Vector2 at)
		{
			mousePosition = at;
			if (down == mouseHeld)
				return;
			mouseHeld = down;
			mouseDown = down;
			mouseUp = !down;
			touch = new Touch { position = at, phase = down ? TouchPhase.Began : TouchPhase.Ended };
			SetButton("Jump", down);
		}

		internal static void SetButton(string name, bool down)
		{
			if (down && buttonsHeld.Add(name))
				buttonsDown.Add(name);
			else if (!down && buttonsHeld.Remove(name))
				buttonsUp.Add(name);
		}

		internal static void PressKey(KeyCode key)
		{
			keysDown.Add(key);
		}

		internal static void EndFrame()
		{
			buttonsDown.Clear();
			buttonsUp.Clear();
			if (keysDown.Count > 0)
			{
				// A key pressed through the host reads as down for one frame and as up the next,
				// with no held state in between, while Unity reports up only when the key is
				// released.
				keysUp.UnionWith(keysDown);
				keysDown.Clear();
			}
			else
				keysUp.Clear();
			mouseDown = mouseUp = false;
			if (touch.HasValue)
			{
				if (touch.Value.phase == TouchPhase.Ended)
					touch = null;
				else
					touch = new Touch { position = touch.Value.position, phase = TouchPhase.Stationary };
			}
		}

		internal static void Reset()
		{
			buttonsHeld.Clear();
			EndFrame();
			keysUp.Clear();
			mouseHeld = false;
			touch = null;
		}
	}

	public enum RuntimePlatform
	{
		WindowsPlayer,
		IPhonePlayer,
		Android
	}

	public static class Application
	{
		public static RuntimePlatform platform = Setting("GAME_PLATFORM", "Android") is string p && Enum.TryParse(p, out RuntimePlatform rp) ? rp : RuntimePlatform.Android;
		public static string persistentDataPath = Path.GetFullPath(Setting("GAME_DATA_PATH", "persistent"));
		internal static string scenesPath = "Scenes";
		public static string loadedLevelName { get; internal set; }

		internal static string Setting(string name, string fallback)
		{
			string value = Environment.GetEnvironmentVariable(name);
			return string.IsNullOrEmpty(value) ? fallback : value;
		}

		public static void LoadLevel(string name)
		{
			Engine.AtEndOfFrame(() => Engine.LoadScene(name, false));
		}

		public static void LoadLevelAdditive(string name)
		{
			Engine.AtEndOfFrame(() => Engine.LoadScene(name, true));
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			var op = new AsyncOperation();
			// The whole scene loads at once at the end of this frame, not in the background over
			// several frames as in Unity.
			Engine.AtEndOfFrame(() =>
			{
				Engine.LoadScene(name, false);
				op.isDone = true;
			});
			return op;
		}

		public static void OpenURL(string url)
		{
			// This only logs the address, while Unity opens it.
			Debug.Log("Application.OpenURL: " + url);
		}

		public static void Quit()
		{
			// This only logs, while Unity closes the player.
			Debug.Log("Application.Quit");
		}
	}

	/// <summary>Settings kept in a JSON file under Application.persistentDataPath.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> values;
		// The file the values were read from: they are saved back there, even when the data path
		// has changed since (a new save folder takes effect at the next Reload).
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, JsonElement> Values
		{
			get
			{
				if (values == null)
				{
					loadedFrom = FilePath;
					values = File.Exists(loadedFrom)
						? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(loadedFrom))
						: new Dictionary<string, JsonElement>();
				}
				return values;
			}
		}

		internal static void Reload()
		{
			values = null;
		}

		internal static IEnumerable<KeyValuePair<string, string>> All()
		{
			return Values.OrderBy(v => v.Key).Select(v => new KeyValuePair<string, string>(v.Key, v.Value.ToString()));
		}

		static void Set(string key, object value)
		{
			Values[key] = JsonSerializer.SerializeToElement(value);
			// Every change is written to the file at once, while Unity keeps changes in memory
			// until Save or quit.
			Save();
		}

		public static void Save()
		{
			string text = JsonSerializer.Serialize(Values);
			Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
			File.WriteAllText(loadedFrom, text);
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static void DeleteKey(string key)
		{
			if (Values.Remove(key))
				Save();
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }

		public static int GetInt(string key, int defaultValue = 0)
		{
			return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? (int)e.GetDouble() : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
		}
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		internal static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static Object Load(string path)
		{
			if (loaded.TryGetValue(path, out Object asset))
				return asset;
			string file = Path.Combine(Folder, path + ".json");
			asset = File.Exists(file) ? Assets.LoadAsset(file, path) : null;
			loaded[path] = asset;
			return asset;
		}

		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			// This covers only assets already loaded through Load and the scene's active objects.
			// Unity's version also returns inactive objects and every loaded asset.
			return loaded.Values.Where(type.IsInstanceOfType).Concat(Object.FindObjectsOfType(type)).Distinct().ToArray();
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			// This unloads nothing and is done at once, unlike Unity, which frees unused assets.
			return new AsyncOperation { isDone = true };
		}

		internal static void Reset()
		{
			loaded.Clear();
		}
	}

	public static class Debug
	{
		public static bool isDebugBuild { get { return Application.Setting("GAME_DEBUG_BUILD", "1") == "1"; } }

		static void Write(string kind, object message)
		{
			string line = kind + ": " + message;
			Host.Logged(line);
			Console.Error.WriteLine(line);
		}

		public static void Log(object message) { Write("Log", message); }
		public static void Log(object message, Object context) { Write("Log", message); }
		public static void LogWarning(object message) { Write("Warning", message); }
		public static void LogWarning(object message, Object context) { Write("Warning", message); }
		public static void LogError(object message) { Write("Error", message); }
		public static void LogError(object message, Object context) { Write("Error", message); }
		public static void LogException(Exception exception) { Write("Exception", exception); }
		/// <summary>
		/// This draws nothing, while Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public struct Resolution
	{
		public int width;
		public int height;
	}

	public static class Screen
	{
		public static int width = int.Parse(Application.Setting("GAME_SCREEN_WIDTH", "1280"));
		public static int height = int.Parse(Application.Setting("GAME_SCREEN_HEIGHT", "720"));
		public static float dpi = 320f;
		public static int sleepTimeout;

		public static Resolution currentResolution
		{
			get { return new Resolution { width = width, height = height }; }
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Random
	{
		/// <summary>
		/// The fixed seed gives the same sequence after every start, while Unity seeds its
		/// generator differently at each launch.
		/// </summary>
		static System.Random generator = new System.Random(1);

		public static float value { get { return (float)generator.NextDouble(); } }

		public static int Range(int min, int max)
		{
			return max <= min ? min : generator.Next(min, max);
		}

		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		internal static void Reset()
		{
			generator = new System.Random(1);
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		/// <summary>
		/// The type is ignored here: unlike in Unity, adding a component does not also add the
		/// components it requires.
		/// </summary>
		public RequireComponent(Type type)
		{
		}
	}

	/// <summary>
	/// The host's side of the engine: loads the start scene, runs frames, sets input and delivers
	/// the taps NGUI's camera would. The example program and the tests drive the game through it.
	/// </summary>
	public static class Host
	{
		/// <summary>Starts afresh: clears the scene, time, input and loaded assets, reads the saved
		/// settings again, and loads a scene from the folder of scene files.</summary>
		public static void Start(string scenesFolder, string scene)
		{
			Engine.Reset();
			ResetGameStatics();
			Time.Reset();
			Input.Reset();
			Resources.Reset();
			Random.Reset();
			Physics.Reset();
			AudioListener.Reset();
			GUILayout.Reset();
			PlayerPrefs.Reload();
			Directory.CreateDirectory(Application.persistentDataPath); // a device's data folder always exists
			Application.scenesPath = scenesFolder;
			Engine.LoadScene(scene, false);
		}

		/// <summary>Every line the game logs ("Log: ...", "Warning: ...", "Error: ...", "Exception: ..."), as it is written.</summary>
		public static event Action<string> Log;

		internal static void Logged(string line)
		{
			Log?.Invoke(line);
		}

		static List<KeyValuePair<FieldInfo, Func<object>>> gameStatics;

		/// <summary>A new start is a new process: the static fields of the game assembly (the
		/// scripts and plug-ins) take their first values again, and collections are made anew.</summary>
		static void ResetGameStatics()
		{
			Assembly game = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == "Assembly-CSharp");
			if (game == null)
				return;
			if (gameStatics == null)
			{
				gameStatics = new List<KeyValuePair<FieldInfo, Func<object>>>();
				const BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
				foreach (Type type in game.GetTypes().Where(t => !t.ContainsGenericParameters))
				{
					System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(type.TypeHandle);
					foreach (FieldInfo field in type.GetFields(flags).Where(f => !f.IsLiteral && !f.IsInitOnly))
						gameStatics.Add(new KeyValuePair<FieldInfo, Func<object>>(field, FirstValue(field.GetValue(null))));
				}
			}
			foreach (var entry in gameStatics)
				entry.Key.SetValue(null, entry.Value());
		}

		static Func<object> FirstValue(object value)
		{
			if (value is ICollection collection && collection.Count == 0 && value.GetType().GetConstructor(Type.EmptyTypes) != null)
				return () => Activator.CreateInstance(value.GetType());
			return () => value;
		}

		public static void RunFrames(int count)
		{
			for (int i = 0; i < count; i++)
				Engine.Frame();
		}

		/// <summary>The active object at a path of names from a root, such as "UI Root/Camera/Button".</summary>
		public static GameObject Find(string path)
		{
			string[] parts = path.Split(new[] { '/' }, 2);
			foreach (GameObject root in Engine.roots.ToList())
			{
				if (root.name != parts[0] || !root.activeInHierarchy)
					continue;
				Transform t = parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
				if (t != null && t.gameObject.activeInHierarchy)
					return t.gameObject;
			}
			return null;
		}

		public static string PathOf(GameObject go)
		{
			string path = go.name;
			for (Transform t = go.transform.parent; t != null; t = t.parent)
				path = t.name + "/" + path;
			return path;
		}

		public static IEnumerable<GameObject> ActiveObjects()
		{
			return Engine.ActiveObjects();
		}

		/// <summary>What NGUI's camera sends for a tap: OnPress(true), OnPress(false), OnClick. With no
		/// object at path, presses the GUILayout button of that text drawn last frame (it answers in the
		/// next frame's OnGUI).</summary>
		public static bool Click(string path)
		{
			GameObject target = Find(path);
			if (target == null)
				return GUILayout.Press(path);
			Engine.Send(target, "OnPress", true);
			Engine.Send(target, "OnPress", false);
			Engine.Send(target, "OnClick", null);
			return true;
		}

		/// <summary>Touch and mouse button 0 down or up at a screen position in pixels (origin bottom-left; default the middle).</summary>
		public static void Pointer(bool down, Vector2? at = null)
		{
			Input.SetPointer(down, at ?? new Vector2(Screen.width / 2f, Screen.height / 2f));
		}

		public static void Key(KeyCode key)
		{
			Input.PressKey(key);
		}

		public static IEnumerable<KeyValuePair<string, string>> Prefs()
		{
			return PlayerPrefs.All();
		}
	}
}
