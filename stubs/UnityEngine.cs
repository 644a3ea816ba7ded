// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement): not Unity's code. It
// holds only the members the game's scripts call and runs them in Unity's order: objects and their
// components, messages, transforms, coroutines, time, Resources and scenes. Engine.Frame is the
// host's call that runs one frame. Nothing is rendered and there is no physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_Destroyed;
		string m_Name = "";

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		// Unity's null rule: a destroyed object equals null and is false.
		public static implicit operator bool(Object obj) { return (object)obj != null && !obj.m_Destroyed; }
		public static bool operator ==(Object a, Object b) { return a ? (object)a == b : !b; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return base.GetHashCode(); }
		/// <summary>
		/// Gives only the name here, while Unity's ToString adds the type in brackets.
		/// </summary>
		public override string ToString() { return name; }

		// The object goes at the end of the frame in which its delay has passed.
		public static void Destroy(Object obj, float t = 0)
		{
			if ((object)obj != null)
				Engine.s_Destroys.Add(Tuple.Create(obj, Time.time + t));
		}

		public static void DontDestroyOnLoad(Object target)
		{
			// Any object keeps its whole root here, while Unity keeps only root objects and, for a
			// child, warns and keeps nothing.
			var go = target as GameObject ?? ((Component)target).gameObject;
			go.transform.root.gameObject.m_Scene = Engine.s_Kept;
		}

		public static GameObject Instantiate(GameObject original)
		{
			var copy = original.Copy(null);
			copy.SetActive(original.activeSelf);
			return copy;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			// Only components on active objects are searched, so asking for GameObject or a
			// ScriptableObject type finds nothing here, though Unity also returns those objects.
			return Engine.s_Objects.Where(go => go.activeInHierarchy).SelectMany(go => go.m_Components).OfType<T>().ToArray();
		}

		public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal Scene m_Scene = SceneManager.GetActiveScene();
		internal bool m_Active = true;

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			transform = new Transform { m_GameObject = this };
			m_Components.Add(transform);
			Engine.s_Objects.Add(this);
		}

		public Transform transform { get; private set; }
		public Scene scene { get { return transform.root.gameObject.m_Scene; } }
		public bool activeSelf { get { return m_Active; } }
		public bool activeInHierarchy { get { return m_Active && (!transform.parent || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			var was = activeInHierarchy;
			m_Active = value;
			if (was != activeInHierarchy)
				Engine.Activate(this, value);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (!m_Components.Any(required.m_Type0.IsInstanceOfType))
					AddComponent(required.m_Type0);
			var component = (Component)Activator.CreateInstance(type);
			component.m_GameObject = this;
			m_Components.Add(component);
			if (component is MonoBehaviour behaviour && activeInHierarchy)
				behaviour.Wake();
			return component;
		}

		public T GetComponent<T>() { return m_Components.OfType<T>().FirstOrDefault(); }

		public T[] GetComponentsInChildren<T>()
		{
			var found = m_Components.OfType<T>().ToList();
			foreach (var child in transform.m_Children.Where(child => child.gameObject.m_Active))
				found.AddRange(child.gameObject.GetComponentsInChildren<T>());
			return found.ToArray();
		}

		// Copies the object, its components (field by field) and its children, inactive.
		internal GameObject Copy(Transform parent)
		{
			var copy = new GameObject(parent ? name : name + "(Clone)") { m_Active = false };
			var t = copy.transform;
			t.SetParent(parent, false);
			t.localPosition = parent ? transform.localPosition : transform.position;
			t.localRotation = parent ? transform.localRotation : transform.rotation;
			t.localScale = transform.localScale;
			foreach (var component in m_Components.Where(c => !(c is Transform)))
			{
				// MemberwiseClone copies references as they are, so a copied component still
				// points at the original's objects and components, where Unity's Instantiate
				// redirects references inside the copied hierarchy to the copies.
				var clone = component.Clone();
				clone.m_GameObject = copy;
				if (clone is MonoBehaviour behaviour)
					behaviour.m_Awoken = behaviour.m_Started = behaviour.m_Live = false;
				copy.m_Components.Add(clone);
			}
			foreach (var child in transform.m_Children)
				child.gameObject.Copy(t).m_Active = child.gameObject.m_Active;
			return copy;
		}
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }
		internal Component Clone() { return (Component)MemberwiseClone(); }
	}

	public class Behaviour : Component
	{
		bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value)
					return;
				m_Enabled = value;
				if (this is MonoBehaviour behaviour && behaviour.m_Awoken)
				{
					if (value)
						behaviour.Wake();
					else
						behaviour.Sleep(false);
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken, m_Started, m_Live;

		// Awake once, then OnEnable whenever the behaviour becomes enabled and active.
		internal void Wake()
		{
			if (!m_Awoken)
			{
				m_Awoken = true;
				Engine.Send(this, "Awake");
			}
			if (!m_Live && enabled && gameObject.activeInHierarchy)
			{
				m_Live = true;
				Engine.Send(this, "OnEnable");
			}
		}

		// Disabling keeps the coroutines running; deactivating and destroying stop them.
		internal void Sleep(bool stopCoroutines)
		{
			if (stopCoroutines)
				Engine.s_Coroutines.RemoveAll(c => c.m_Owner == this);
			if (m_Live)
			{
				m_Live = false;
				Engine.Send(this, "OnDisable");
			}
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var coroutine = new Coroutine(this, routine);
			coroutine.Step();
			return coroutine;
		}

		public void StopCoroutine(Coroutine routine) { Engine.s_Coroutines.Remove(routine); }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
		public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type); }
	}

	public class Transform : Component
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;
		public Transform parent { get { return m_Parent; } }
		public Transform root { get { return m_Parent ? m_Parent.root : this; } }
		public int childCount { get { return m_Children.Count; } }
		public Transform GetChild(int index) { return m_Children[index]; }
		public Vector3 lossyScale { get { return m_Parent ? Vector3.Scale(m_Parent.lossyScale, localScale) : localScale; } }

		public Vector3 position
		{
			get { return m_Parent ? m_Parent.position + m_Parent.rotation * Vector3.Scale(m_Parent.lossyScale, localPosition) : localPosition; }
			set { localPosition = m_Parent ? Vector3.Scale(Quaternion.Inverse(m_Parent.rotation) * (value - m_Parent.position), Inverse(m_Parent.lossyScale)) : value; }
		}

		public Quaternion rotation
		{
			get { return m_Parent ? m_Parent.rotation * localRotation : localRotation; }
			set { localRotation = m_Parent ? Quaternion.Inverse(m_Parent.rotation) * value : value; }
		}

		public void SetParent(Transform parent, bool worldPositionStays = true)
		{
			Vector3 position = this.position, scale = lossyScale;
			var rotation = this.rotation;
			if ((object)m_Parent != null)
				m_Parent.m_Children.Remove(this);
			m_Parent = parent;
			if ((object)parent != null)
				parent.m_Children.Add(this);
			if (worldPositionStays)
			{
				this.position = position;
				this.rotation = rotation;
				localScale = parent ? Vector3.Scale(scale, Inverse(parent.lossyScale)) : scale;
			}
		}

		static Vector3 Inverse(Vector3 v) { return new Vector3(1 / v.x, 1 / v.y, 1 / v.z); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_Owner;
		readonly IEnumerator m_Routine;
		internal object m_Wait;
		internal float m_ResumeAt;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { m_Owner = owner; m_Routine = routine; }

		// Runs the routine to its next yield and waits for what it yielded.
		internal void Step()
		{
			Engine.s_Coroutines.Remove(this);
			if (!m_Routine.MoveNext())
				return;
			m_Wait = m_Routine.Current;
			var seconds = m_Wait as WaitForSeconds;
			// Only WaitForSeconds and WaitForFixedUpdate are honoured: any other yielded value, a
			// Coroutine included, resumes on the next frame, whereas Unity waits for a yielded
			// coroutine to finish.
			m_ResumeAt = seconds == null ? 0 : Time.time + seconds.m_Seconds;
			Engine.s_Coroutines.Add(this);
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1;
		public static float timeSinceLevelLoad { get; internal set; }
	}

	/// <summary>
	/// The host's side of the stand-in (no Unity name): Frame runs one frame of the engine.
	/// </summary>
	public static class Engine
	{
		internal static readonly List<GameObject> s_Objects = new List<GameObject>();
		internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		internal static readonly List<Tuple<Object, float>> s_Destroys = new List<Tuple<Object, float>>();
		internal static readonly Scene s_Kept = new Scene { name = "DontDestroyOnLoad" };
		static readonly Dictionary<Tuple<Type, string>, MethodInfo> s_Messages = new Dictionary<Tuple<Type, string>, MethodInfo>();

		/// <summary>
		/// Start for new behaviours, the fixed step (skipped while time is stopped) with the
		/// coroutines waiting for it, Update, the other coroutines, then the destroys due.
		/// </summary>
		public static void Frame(float seconds = 0.02f)
		{
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.timeSinceLevelLoad += Time.deltaTime;
			foreach (var behaviour in LiveBehaviours().Where(b => !b.m_Started))
			{
				behaviour.m_Started = true;
				Send(behaviour, "Start");
			}
			// There is one fixed step per frame whatever fixedDeltaTime is, and no FixedUpdate or
			// LateUpdate message is ever sent; Unity runs as many fixed steps as the elapsed time
			// allows and calls both messages.
			if (Time.timeScale > 0)
				Resume(c => c.m_Wait is WaitForFixedUpdate);
			foreach (var behaviour in LiveBehaviours().Where(b => b.m_Started))
				if (behaviour.m_Live)
					Send(behaviour, "Update");
			Resume(c => !(c.m_Wait is WaitForFixedUpdate) && c.m_ResumeAt <= Time.time);
			foreach (var due in s_Destroys.Where(d => d.Item2 <= Time.time).ToList())
			{
				s_Destroys.Remove(due);
				Kill(due.Item1);
			}
		}

		static List<MonoBehaviour> LiveBehaviours()
		{
			return s_Objects.SelectMany(go => go.m_Components).OfType<MonoBehaviour>().Where(b => b.m_Live).ToList();
		}

		static void Resume(Func<Coroutine, bool> due)
		{
			foreach (var coroutine in s_Coroutines.Where(due).ToList())
				if (s_Coroutines.Contains(coroutine))
					coroutine.Step();
		}

		// Messages are found by name, private ones included; the most derived one is called.
		internal static void Send(MonoBehaviour target, string message)
		{
			var key = Tuple.Create(target.GetType(), message);
			MethodInfo method;
			if (!s_Messages.TryGetValue(key, out method))
			{
				for (var type = key.Item1; method == null && type != typeof(MonoBehaviour); type = type.BaseType)
					method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				s_Messages[key] = method;
			}
			if (method != null)
				method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
		}

		// Sends Awake/OnEnable (or OnDisable) through a hierarchy that became active (or inactive).
		internal static void Activate(GameObject go, bool active)
		{
			foreach (var behaviour in go.m_Components.OfType<MonoBehaviour>().ToList())
			{
				if (active)
					behaviour.Wake();
				else
					behaviour.Sleep(true);
			}
			foreach (var child in go.transform.m_Children.ToList())
				if (child.gameObject.m_Active)
					Activate(child.gameObject, active);
		}

		internal static void Kill(Object obj)
		{
			if (obj.m_Destroyed)
				return;
			if (obj is GameObject go)
			{
				if (go.activeInHierarchy)
				{
					go.m_Active = false;
					Activate(go, false);
				}
				foreach (var child in go.transform.m_Children.ToList())
					Kill(child.gameObject);
				foreach (var component in go.m_Components)
					component.m_Destroyed = true;
				go.transform.SetParent(null, false);
				s_Objects.Remove(go);
			}
			else if (obj is Component component && !(obj is Transform))
			{
				(component as MonoBehaviour)?.Sleep(true);
				component.gameObject.m_Components.Remove(component);
			}
			obj.m_Destroyed = true;
		}

		internal static void Unload()
		{
			foreach (var go in s_Objects.Where(go => !go.transform.parent && go.m_Scene.name != s_Kept.name).ToList())
				Kill(go);
		}
	}

	/// <summary>
	/// Assets by path, one object per path. A ScriptableObject takes its fields from
	/// Resources/&lt;path&gt;.json beside the program when that file exists; a field that holds an
	/// asset names that asset's path. Any other asset (a sprite) is a blank placeholder.
	/// </summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();
		static readonly string s_Root = Path.Combine(AppContext.BaseDirectory, "Resources");
		static readonly JsonSerializerOptions s_Json = new JsonSerializerOptions { IncludeFields = true };

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		public static T[] LoadAll<T>(string path) where T : Object
		{
			// A missing folder throws DirectoryNotFoundException here, while Unity's LoadAll
			// returns an empty array.
			return Directory.GetFiles(Path.Combine(s_Root, path), "*.json").OrderBy(file => file, StringComparer.Ordinal)
				.Select(file => Load<T>(path + "/" + Path.GetFileNameWithoutExtension(file))).ToArray();
		}

		static Object Load(string path, Type type)
		{
			Object asset;
			if (s_Loaded.TryGetValue(path, out asset))
				return asset;
			// A path with no file still yields a new, blank asset here, where Unity's
			// Resources.Load returns null.
			asset = (Object)Activator.CreateInstance(type);
			asset.name = Path.GetFileName(path);
			var file = Path.Combine(s_Root, path + ".json");
			if (File.Exists(file))
			{
				using (var json = JsonDocument.Parse(File.ReadAllText(file)))
					foreach (var property in json.RootElement.EnumerateObject())
					{
						var field = Field(type, property.Name);
						field.SetValue(asset, typeof(Object).IsAssignableFrom(field.FieldType)
							? Load(property.Value.GetString(), field.FieldType)
							: property.Value.Deserialize(field.FieldType, s_Json));
					}
			}
			return s_Loaded[path] = asset;
		}

		static FieldInfo Field(Type type, string name)
		{
			return type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) ?? Field(type.BaseType, name);
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogWarning(object message) { Log(message); }
		public static void LogError(object message) { Log(message); }
		public static void LogErrorFormat(string format, params object[] args) { LogFormat(format, args); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}

	public static class Application
	{
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
	}

	public static class Physics2D
	{
		public static bool autoSimulation { get; set; } = true;
		/// <summary>
		/// Does nothing and reports true, while Unity's Simulate advances the 2D physics by the
		/// step.
		/// </summary>
		public static bool Simulate(float step) { return true; }
	}

	public static class Random
	{
		static readonly System.Random s_Random = new System.Random();
		/// <summary>
		/// max is never returned here, since NextDouble stays below 1, while Unity's float Range
		/// includes max.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)s_Random.NextDouble() * (max - min); }
	}

	/// <summary>
	/// Nothing here ever calls these methods, where Unity calls them around serializing and after
	/// loading an asset.
	/// </summary>
	public interface ISerializationCallbackReceiver
	{
		void OnBeforeSerialize();
		void OnAfterDeserialize();
	}

	public class PropertyAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
	public class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
	public class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string tooltip) { } }
	public class SerializeField : Attribute { }
	public class HideInInspector : Attribute { }
	public class CreateAssetMenuAttribute : Attribute { }
	public class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public readonly Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
}

namespace UnityEngine.Serialization
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		static Scene s_Active = new Scene { name = "Main" };

		public static Scene GetActiveScene() { return s_Active; }

		// Unloads every object that DontDestroyOnLoad did not keep.
		public static void LoadScene(string sceneName)
		{
			// Unloading happens at once, inside the call, where Unity's LoadScene completes on the
			// next frame.
			Engine.Unload();
			s_Active = new Scene { name = sceneName };
			Time.timeSinceLevelLoad = 0;
		}
	}
}
