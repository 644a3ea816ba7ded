using UnityEngine;

namespace Dravarex.Mobile
{
  /// <summary>
  /// The purchase screen of a locked pack. Buying is the store's part: no store is in these
  /// scripts, and nothing here unlocks the pack.
  /// </summary>
  public class AcquireMenu : MonoBehaviour
  {
    public PackageData Pack;
  }
}
