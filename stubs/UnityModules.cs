// Stand-in for Unity's components and modules that the scripts use (renderers, colliders, the
// Animator, UI, events, the EventSystem and Unity Analytics): not Unity's code. They hold their
// values; nothing is drawn, simulated or sent. Analytics events are printed with their data.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Sprite : Object { }

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public Color color = Color.white;
		public string sortingLayerName = "Default";
	}

	public class MeshRenderer : Component { }

	public class BoxCollider2D : Component
	{
		public Vector2 size = new Vector2(1, 1);
		public Vector2 offset;
	}

	// Holds its parameters; there is no state machine to run.
	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> m_Parameters = new Dictionary<string, bool>();

		public void SetBool(string name, bool value) { m_Parameters[name] = value; }
		public bool GetBool(string name) { bool value; return m_Parameters.TryGetValue(name, out value) && value; }
		public void SetTrigger(string name) { m_Parameters[name] = true; }
	}

	public struct AnimatorStateInfo { }

	public class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}
}

namespace UnityEngine.Rendering
{
	public class SortingGroup : Behaviour { }
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Sprite sprite;
		public float fillAmount = 1;
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call) { m_Calls.Add(call); }
		public void Invoke(T0 arg0) { foreach (var call in m_Calls.ToList()) call(arg0); }
	}
}

namespace UnityEngine.EventSystems
{
	public interface IPointerClickHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}

	public class PointerEventData
	{
		public PointerEventData(EventSystem eventSystem) { }
	}

	// The host selects through SetSelectedGameObject; the last enabled EventSystem is current.
	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current { get; set; }
		public GameObject currentSelectedGameObject { get; private set; }

		public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }

		void OnEnable() { current = this; }
	}
}

namespace UnityEngine.Analytics
{
	// Stands in for the analytics service: each event is printed with its data, nothing is sent.
	public static class AnalyticsEvent
	{
		public static void Custom(string customEventName, IDictionary<string, object> eventData = null)
		{
			var data = eventData == null ? "" : " " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value));
			Console.WriteLine("[Analytics] " + customEventName + data);
		}

		public static void LevelStart(string levelName) { Level("level_start", levelName, null); }

		public static void LevelComplete(string levelName, IDictionary<string, object> eventData = null) { Level("level_complete", levelName, eventData); }

		static void Level(string name, string levelName, IDictionary<string, object> eventData)
		{
			var data = new Dictionary<string, object> { { "level_name", levelName } };
			foreach (var pair in eventData ?? new Dictionary<string, object>())
				data[pair.Key] = pair.Value;
			Custom(name, data);
		}
	}
}
