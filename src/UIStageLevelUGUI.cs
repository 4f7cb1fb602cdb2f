/*
 * One uGUI stage button. IsRelease recolors the button and shows or hides the release objects and
 * the animator, IsClear toggles the clear mark, and OnLevel passes the button itself to
 * OnLevelClick subscribers.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UI;

public class UIStageLevelUGUI : MonoBehaviour
{
    [SerializeField]
    private uGUIChildColor button;

    [SerializeField]
    private GameObject release;

    [SerializeField]
    private GameObject release_number;

    [SerializeField]
    private GameObject clear;

    [SerializeField]
    private Animator anima;

    public int Index { get; set; }
    public event Action<UIStageLevelUGUI> OnLevelClick;

    [SerializeField]
    private Color pre_color = Color.white;

    private bool isrelease;
    public bool IsRelease
    {
        get
        {
            return isrelease;
        }
        set
        {
            isrelease = value;
            // Released buttons use plain white and locked ones use pre_color. Each target is
            // null-checked, so any of them may be left unassigned.
            var color = isrelease ? Color.white : pre_color;

            if (button != null)
            {
                button.SetColor(color);
            }

            if (release != null)
            {
                release.SetActive(isrelease);
            }

            if (release_number != null)
            {
                release_number.SetActive(isrelease);
            }

            if (anima != null)
            {
                anima.enabled = isrelease;
            }
        }
    }

    public bool IsClear
    {
        get
        {
            // clear must be assigned; activeSelf reflects only this object's own active flag.
            return clear.activeSelf;
        }
        set
        {
            clear.SetActive(value);
        }
    }

    public void OnLevel()
    {
        // Does nothing without subscribers.
        if (OnLevelClick != null)
        {
            OnLevelClick(this);
        }
    }
}
