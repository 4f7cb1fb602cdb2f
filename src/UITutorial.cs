/*
 * Tutorial panel shown and hidden by enabling its canvas, with an explanatory text shown the first
 * time. A PlayerPrefs flag records that first showing; Hide then turns the text off for later
 * openings and notifies listeners through OnCloseEvent.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITutorial : MonoBehaviour
{
    [SerializeField] private Canvas body;
    [SerializeField] private ScrollRect scroll = null;
    [SerializeField] private GameObject text = null;

    /// <summary>
    /// Hideした後に呼ばれる
    /// </summary>
    public event System.Action OnCloseEvent = null;

    public void Show()
    {
        body.enabled = true;

        // 初回のみ
        if (PlayerPrefs.GetInt("tutorial", 0) == 0)
        {
            PlayerPrefs.SetInt("tutorial", 1);
            text.SetActive(true);
            // A normalized vertical position of 1 scrolls the text to its top.
            scroll.verticalNormalizedPosition = 1;
        }
    }

    public void Hide()
    {
        AudioController.Play("btn_close");
        body.enabled = false;

        // Once the flag is 1 the text is turned off on every hide, so it stays off in later shows.
        if (PlayerPrefs.GetInt("tutorial") == 1)
        {
            text.SetActive(false);
        }

        if (null != OnCloseEvent)
        {
            OnCloseEvent();
        }
    }
}
