using System.Collections;
using System.Collections.Generic;
using Shell;
using UnityEngine;

namespace Dravarex.Mobile
{
  /// <summary>
  /// A pack of levels, shipped under Resources/Packages: its title, icon, purchase key and its
  /// scenes in the order they are played.
  /// </summary>
  [CreateAssetMenu]
  public class PackageData : ScriptableObject, IEnumerable<UnitySceneAsset>
  {
    [SerializeField]
    string m_Title;
    public Sprite Icon;
    public bool unlocked;
    public string PurchaseKey;
    [SerializeField]
    List<UnitySceneAsset> m_Scenes = new List<UnitySceneAsset>();

    public int sceneCount
    {
      get { return m_Scenes.Count; }
    }

    public string GetTitle()
    {
      return m_Title;
    }

    /// <summary>
    /// The level's place in the pack, or -1 when the pack does not hold it.
    /// </summary>
    public int FindLevelIndex(string level)
    {
      return m_Scenes.FindIndex(x => x.name == level);
    }

    public UnitySceneAsset GetScene(int index)
    {
      return m_Scenes[index];
    }

    public IEnumerator<UnitySceneAsset> GetEnumerator()
    {
      return m_Scenes.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }
  }
}
