/*
 * Keeps one persistent tracker that polls the current EventSystem every frame, remembers the
 * current and previous selected objects, and raises an event with the new selection whenever it
 * changes. The static accessors create the instance on first use, so callers need no scene setup.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// A tracker on the last and current selected gameobject for the EventSystem component
/// </summary>
public class EventSystemTrackHistory : MonoBehaviour
{
	private static EventSystemTrackHistory m_Instance;
	[NotEditable(NotEditableIn.All)]
	[SerializeField]
	GameObject m_CurrentSelected;
	[NotEditable(NotEditableIn.All)]
	[SerializeField]
	GameObject m_LastSelected;

	[SerializeField]
	OnSelectHistoryUpdateEvent m_OnSelectEvent = new OnSelectHistoryUpdateEvent();

	public static GameObject currentSelected { get { return GetInstance().m_CurrentSelected; } }
	public static GameObject lastSelected { get { return GetInstance().m_LastSelected; } }
	public static OnSelectHistoryUpdateEvent onSelectEvent { get { return GetInstance().m_OnSelectEvent; } }


  public static EventSystemTrackHistory GetInstance()
	{
		// Unity's bool test on an object also treats a destroyed instance as missing, so a new one
		// is made then.
		if (!m_Instance)
		{
			GameObject go = new GameObject("EventSystemSelectHistory");
			m_Instance = go.AddComponent<EventSystemTrackHistory>();
			DontDestroyOnLoad(go);
		}
		return m_Instance;
	}
	void Awake()
	{
		// A second copy removes only its own component, not its GameObject, and the first instance
		// stays.
		if (m_Instance && m_Instance != this)
		{
			Debug.LogWarning("Multiple instances of EventSystemTrackHistory arent allowed");
			Destroy(this);
			return;
		}
		m_Instance = this;
	}

	void Update()
	{
		EventSystem s = EventSystem.current;
		if (!s)
			return;

		// This also fires when the selection is cleared, passing null to listeners.
		if (m_CurrentSelected != s.currentSelectedGameObject)
		{
			m_LastSelected = m_CurrentSelected;
			m_CurrentSelected = s.currentSelectedGameObject;
			m_OnSelectEvent.Invoke(m_CurrentSelected);
		}
	}

	[System.Serializable]
	public class OnSelectHistoryUpdateEvent : UnityEvent<GameObject> { }
}
