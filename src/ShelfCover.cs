/*
 * Swaps a shelf part between its closed and open child objects and can play a sound. Only an
 * object named exactly "drawer" plays "drawer"; every other name plays "box". All four open and
 * close overloads go through CoverSwitch, and IsOpen follows the open child.
 */
using UnityEngine;

public class ShelfCover : MonoBehaviour
{
    [SerializeField]
    GameObject close;
    [SerializeField]
    GameObject open;

    public bool IsOpen { get { return open.activeSelf; } }

    public void CoverSwitch(bool isopen, bool issound)
    {
        if (issound)
        {
            if(name == "drawer")
            {
                AudioController.Play("drawer");
            }
            else
            {
                AudioController.Play("box");
            }
        }
        close.SetActive(!isopen);
        open.SetActive(isopen);
    }

    public void CoverOpen(bool issound)
    {
        CoverSwitch(true, issound);
    }
    public void CoverOpen()
    {
        CoverOpen(true);
    }

    public void CoverClose(bool issound)
    {
        CoverSwitch(false, issound);
    }
    public void CoverClose()
    {
        CoverClose(true);
    }
}
