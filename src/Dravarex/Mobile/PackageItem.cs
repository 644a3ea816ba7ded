/*
 * Builds a pack tile from the pack data and saved level data. Awake fills in the icon and title
 * once, then walks every scene in the pack to collect per-scene completion, whether any scene was
 * played and whether any scene name matches the saved checkpoint. From that it shows either a
 * count and fill bar or the m_News object. OnEnable re-reads the unlock state each time the tile
 * is shown. Open routes the pack to the level selector if it is unlocked, or to the acquire menu
 * if not.
 */
using Shell;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Dravarex.Mobile
{
  public class PackageItem : MonoBehaviour
  {
    [Header("Mobile Version"), Header("Pack"), SerializeField]
    PackageData m_Pack;
    [Header("Open"), SerializeField]
    AcquireMenu m_Acquire;
    [SerializeField]
    CompleteListLevelSelector m_Selector;
    [Header("Visuals"), SerializeField]
    GameObject m_Flag;
    [SerializeField]
    GameObject m_News;
    [SerializeField]
    Image m_Thumbnail;
    [SerializeField, FormerlySerializedAs("m_Progess")]
    GameObject m_Progress;
    [SerializeField]
    Image m_ProgressBar;
    [SerializeField]
    TMP_Text m_Title;
    [SerializeField]
    TMP_Text m_ProgressText;
    [SerializeField]
    TMP_Text m_ProgressTextAlt;
    [SerializeField]
    TMP_Text m_ShortText;
    [SerializeField]
    GameObject m_Plus;

    bool unlocked;
    private void Awake()
    {
      unlocked = m_Pack.unlocked;
      m_Thumbnail.sprite = m_Pack.Icon;
      m_Title.text = m_Pack.GetTitle();

      //Being played info
      bool played = false;
      List<bool> complete = null;
      string cp = LevelDataHelper.GetCheckpoint();
      // A null checkpoint becomes empty so that Equals below needs no null check.
      if (cp == null)
        cp = string.Empty;
      bool hasCp = false;
      if (m_Pack.sceneCount > 0)
      {
        complete = new List<bool>();
        foreach (UnitySceneAsset s in m_Pack)
        {
          string name = s.name;
          // hasCp stays true once any scene name matches the checkpoint.
          hasCp |= (cp.Equals(name));
          LevelData d = LevelDataHelper.GetLevelDataByName(name);
          played |= d.played;
          complete.Add(d.complete);
        }
      }

      //Display
      if (played)
      {
        m_News.SetActive(false);
        m_Progress.SetActive(true);
        m_Flag.SetActive(hasCp);
        int s = 0, c = 0;
        foreach (bool co in complete)
        {
          if (co) c++;
          s++;
        }
        string t = string.Format("{0}/{1}", c, s);
        m_ProgressText.text = t;
        m_ProgressTextAlt.text = t;
        // The float cast avoids integer division; for example 3 of 5 complete gives "3/5" and a
        // fill of 0.6.
        m_ProgressBar.fillAmount = (float)c / s;
      }
      else
      {
        m_News.SetActive(true);
        m_Progress.SetActive(false);
        m_Flag.SetActive(false);
      }

    }

    void OnEnable()
    {
      // The unlock state is read again here because it can change after Awake, for example after a
      // purchase.
      SetPropertyUtility.SetStruct(ref unlocked, m_Pack.unlocked);
      // Only unlocked packs with a non-empty purchase key swap m_ShortText for m_Plus.
      if (unlocked && !string.IsNullOrEmpty(m_Pack.PurchaseKey))
      {
        m_ShortText.gameObject.SetActive(false);
        m_Plus.SetActive(true);
      }
    }

    public void Open()
    {

      // Reads the pack's live unlock state rather than the cached field.
      if (m_Pack.unlocked)
      {
        m_Selector.Pack = m_Pack;
        m_Selector.gameObject.SetActive(true);
      }
      else
      {
        m_Acquire.Pack = m_Pack;
        m_Acquire.gameObject.SetActive(true);
      }
    }
  }
}
