/*
 * Gives a GameObject a stored string id and, in play mode, keeps a static map from id to object.
 * Awake creates an id if none is stored. OnEnable and OnDisable add and remove the map entry, so
 * GetObject finds only enabled objects. If two enabled objects share an id, the one enabled last
 * wins, and disabling either removes the entry.
 */
using System.Collections.Generic;
using UnityEngine;
using Shell;

[@ExecuteInEditMode]
public class ObjectGUID : MonoBehaviour, ISerializationCallbackReceiver
{
    [Header("IDs")]
[SerializeField]
    private string m_Guid;

    protected void Awake() {
        if(Application.isPlaying && string.IsNullOrEmpty(Guid)) {
            Guid = CreateGuid();
        }
    }

    void OnEnable() {
        if(Application.isPlaying) {
            hash[m_Guid] = gameObject;
        }
    }

    void OnDisable() {
        if(Application.isPlaying) {
            hash.Remove(m_Guid);
        }
    }

    public bool IsPrefab {
        get {
            return false;
        }
    }

    public string Guid {
        get {
            return m_Guid;
        }
        protected set {
            m_Guid = value;
        }
    }
    
    public void OnAfterDeserialize() {}
    
    public void OnBeforeSerialize() {
        if(IsPrefab) {
            m_Guid = string.Empty;
        }
    }

    public void AssingNewGuid() {
        Guid = CreateGuid();
    }
    
    public static string CreateGuid() {
        // Removing the four hyphens leaves 32 hexadecimal characters.
        return System.Guid.NewGuid().ToString().Replace("-", string.Empty);
    }
    
    static Dictionary<string, GameObject> hash = new Dictionary<string, GameObject>();

    /// <summary>
    /// Returns null when no enabled object is registered under the id.
    /// </summary>
    public static GameObject GetObject(string Guid) {
        GameObject tmp = null;
        
        if(hash.TryGetValue(Guid, out tmp)) {
            return tmp;
        }

        return null;
    }
}
