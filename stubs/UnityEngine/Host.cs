// Stand-in for the Unity engine (not Unity itself): the host's part. It registers scenes and prefabs, loads a
// scene, and runs one frame a call: Awake, Start, FixedUpdate, physics, Update, coroutines, LateUpdate, destroys,
// then a pending scene load. Time, Debug, Application and SceneManager stand in for Unity's as well.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<GameObject> destroying = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static int pendingScene = -1;
		private static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>The objects in the scene, in the order they were made.</summary>
		public static IEnumerable<GameObject> Objects => objects.Where(o => o.live).ToList();

		public static void RegisterScene(int index, Action build)
		{
			scenes[index] = build;
		}

		/// <summary>Destroys every object and builds the scene registered under index. Statics stay.</summary>
		public static void LoadScene(int index)
		{
			pendingScene = -1;
			foreach (GameObject o in Objects.Where(o => o.transform.parent == null))
				DestroyNow(o);
			objects.Clear();
			destroying.Clear();
			coroutines.Clear();
			Resources.prefabs.Clear();
			Physics2D.contacts.Clear();
			scenes[index]();
		}

		/// <summary>Makes an object outside the scene, registered for Resources.Load when a name is given.</summary>
		public static GameObject Prefab(string name, string resource = null)
		{
			GameObject o = new GameObject(name) { prefab = true };
			if (resource != null)
				Resources.prefabs[resource] = o;
			return o;
		}

		/// <summary>The keys held and the axis values for the frames that follow.</summary>
		public static void Hold(IEnumerable<KeyCode> keys, IDictionary<string, float> axes = null)
		{
			Input.held = new HashSet<KeyCode>(keys);
			Input.axes = new Dictionary<string, float>(axes ?? new Dictionary<string, float>());
		}

		public static void Frame()
		{
			Input.NextFrame();
			foreach (MonoBehaviour b in Live<MonoBehaviour>())
				Awake(b);
			foreach (MonoBehaviour b in Live<MonoBehaviour>().Where(b => b.enabled && !b.started))
			{
				b.started = true;
				Send(b, "Start");
			}
			Update("FixedUpdate");
			Physics2D.Step();
			Update("Update");
			foreach (Coroutine c in coroutines.ToList())
			{
				if (c.owner.gameObject.destroyed || ((c.wait -= Time.deltaTime) <= 0 && !c.Step()))
					coroutines.Remove(c);
			}
			Update("LateUpdate");
			while (destroying.Count > 0)
			{
				GameObject o = destroying[0];
				destroying.RemoveAt(0);
				DestroyNow(o);
			}
			if (pendingScene >= 0)
				LoadScene(pendingScene);
		}

		internal static List<T> Live<T>()
		{
			return Objects.SelectMany(o => o.components.OfType<T>()).ToList();
		}

		internal static void Send(GameObject o, string message, object argument)
		{
			foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToList())
				Send(b, message, argument);
		}

		private static void Send(MonoBehaviour b, string message, object argument = null)
		{
			(Type, string) key = (b.GetType(), message);
			if (!messages.TryGetValue(key, out MethodInfo method))
				messages[key] = method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			method?.Invoke(b, method.GetParameters().Length == 0 ? null : new[] { argument });
		}

		private static void Awake(MonoBehaviour b)
		{
			if (!b.awoken)
			{
				b.awoken = true;
				Send(b, "Awake");
			}
		}

		private static void Update(string message)
		{
			foreach (MonoBehaviour b in Live<MonoBehaviour>().Where(b => b.enabled && b.started))
				Send(b, message);
		}

		private static void DestroyNow(GameObject o)
		{
			if (o.destroyed)
				return;
			foreach (Transform child in o.transform.children.ToList())
				DestroyNow(child.gameObject);
			Send(o, "OnDestroy", null);
			o.destroyed = true;
			o.transform.parent = null;
			objects.Remove(o);
		}

		/// <summary>
		/// Copies the object with its children and components; fields that pointed inside the original point at
		/// the copy's counterpart. The copy is awake at once.
		/// </summary>
		internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
		{
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(original, null, copies);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (KeyValuePair<Object, Object> pair in copies.Where(p => p.Key is Component && !(p.Key is Transform)))
			{
				for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(f => !f.IsDefined(typeof(NonSerializedAttribute))))
					{
						object value = f.GetValue(pair.Key);
						if (value is Object o && copies.TryGetValue(o, out Object counterpart))
							value = counterpart;
						else if (value is Array a)
							value = a.Clone();
						f.SetValue(pair.Value, value);
					}
				}
			}
			foreach (MonoBehaviour b in copies.Values.OfType<MonoBehaviour>())
				Awake(b);
			return copy;
		}

		private static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> copies)
		{
			GameObject copy = new GameObject(original.name) { tag = original.tag };
			copies[original] = copy;
			copies[original.transform] = copy.transform;
			copy.transform.parent = parent;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			foreach (Component c in original.components.Where(c => !(c is Transform)))
				copies[c] = copy.AddComponent(c.GetType());
			foreach (Transform child in original.transform.children)
				CloneTree(child.gameObject, copy.transform, copies);
			return copy;
		}
	}

	public static class Time
	{
		public static float deltaTime => 0.02f;
	}

	public static class Debug
	{
		/// <summary>Draws nothing: Unity shows these lines in the editor only.</summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color)
		{
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		LinuxPlayer = 13,
	}

	public static class Application
	{
		public static RuntimePlatform platform => OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : RuntimePlatform.LinuxPlayer;
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>The scene is loaded at the end of the frame.</summary>
		public static void LoadScene(int sceneBuildIndex)
		{
			Host.pendingScene = sceneBuildIndex;
		}
	}
}
