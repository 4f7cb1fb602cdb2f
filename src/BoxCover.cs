/*
 * Swaps a container between its closed and open child objects by setting one active and the other
 * inactive, and can play a sound chosen by the GameObject name: "locker" if the name contains
 * "locker", otherwise "box". IsOpen reads the open child's active state, and the no-argument
 * overloads always play the sound.
 */
using UnityEngine;

public class BoxCover : MonoBehaviour
{
    [SerializeField]
    GameObject close;
    [SerializeField]
    GameObject open;
 
    public bool IsOpen { get { return open.activeSelf; } }

    /// <summary>
    /// The sound plays before the objects are swapped, and only when issound is true.
    /// </summary>
    public void CoverSwitch(bool isopen, bool issound)
    {
        if (issound)
        {
            if (name.Contains("locker"))
            {
                AudioController.Play("locker");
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
