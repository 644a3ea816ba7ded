using UnityEngine;

namespace Dravarex.Mobile
{
  /// <summary>
  /// The list of the levels of an unlocked pack.
  /// </summary>
  public class CompleteListLevelSelector : MonoBehaviour
  {
    public PackageData Pack;
  }
}
