/*
 * Switches off the assigned Behaviour whenever the GameEvent is raised, and listens only while
 * this component is enabled.
 */
using Shell;
using UnityEngine;

public class DisableBehaviourOnEvent : MonoBehaviour
{
    public GameEvent Event;
    public Behaviour Component;
    
    void OnEnable() {
        Event.RegisterListener(Disable);
    }
    
    void OnDisable() {
        Event.UnregisterListener(Disable);
    }
    
    void Disable() {
        Component.enabled = false;
    }
}
