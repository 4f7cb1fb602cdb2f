/*
 * Raft blueprint icon in the toolbar that takes the place of the item box when shown and opens the
 * blueprint close-up when tapped. The stage behaviour it calls is found through the
 * BaseGameManager singleton on first use.
 */
using UnityEngine;

public class UIShip : MonoBehaviour
{
    /// ///// ///// ///// ///// ///// ///// ///// ///// ///// ///// /////
    /// Member
    /// ///// ///// ///// ///// ///// ///// ///// ///// ///// ///// /////
    [SerializeField] private GameObject itembox = null;
    [SerializeField] private GameObject self = null;

    private StageBehavior _stagebehavior;
    private StageBehavior stagebehavior
    {
        get
        {
            // Looked up on first use and cached; while no manager instance exists it stays null
            // and taps do nothing.
            if (_stagebehavior == null && Singleton<BaseGameManager>.Instance != null)
            {
                _stagebehavior = Singleton<BaseGameManager>.Instance.stagebehavior;
            }
            return _stagebehavior;
        }
    }

    public bool IsActive
    {
        get
        {
            return self.activeSelf;
        }
        set
        {
            // The item box and the icon are kept in opposite states, so showing the icon hides the
            // box.
            itembox.SetActive(!value);
            self.SetActive(value);
        }
    }

    /// ///// ///// ///// ///// ///// ///// ///// ///// ///// ///// /////
    /// Response
    /// ///// ///// ///// ///// ///// ///// ///// ///// ///// ///// /////
    /// <summary>
    /// 設計図アイコンをタップした
    /// </summary>
    public void OnIcon()
    {
        if (stagebehavior != null)
        {
            stagebehavior.OnBgUpShow("イカダ設計図");
        }
    }
}
