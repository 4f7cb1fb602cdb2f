/*
 * Shows one of two GameObjects as the closed or open lid, with optional sound, and reports the
 * state from the open object's active flag.
 */
using UnityEngine;
using EscapeSystem;

/// <summary>箱の開け閉めで使用するクラス</summary>
public class CylinderCover : MonoBehaviour
{
    #region エディタ用

    //閉じているときに出すゲームオブジェクト
    [SerializeField]
    private GameObject close;
    //開いているときに出すゲームオブジェクト
    [SerializeField]
    private GameObject open;

    #endregion

    //ふたが開いているかどうか
    public bool IsOpen
    {
        get
        {
            // IsOpen reads only open.activeSelf and ignores the close object.
            return open.activeSelf;
        }
    }

    //ふたを開くか、閉じるかを切り替え
    public void CoverSwitch(bool isopen, bool issound)
    {
        if (issound)
        {
            AudioController.Play("box");
        }
        // The two objects are always set opposite each other; the parameterless overloads below
        // play the sound.
        close.SetActive(!isopen);
        open.SetActive(isopen);
    }

    //ふたを開く
    public void CoverOpen(bool issound)
    {
        CoverSwitch(true, issound);
    }
    public void CoverOpen()
    {
        CoverOpen(true);
    }

    //ふたを閉じる
    public void CoverClose(bool issound)
    {
        CoverSwitch(false, issound);
    }
    public void CoverClose()
    {
        CoverClose(true);
    }
}
