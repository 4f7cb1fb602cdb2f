using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The raft plan of stage 8 (close-up "イカダ設計図"): each part found is drawn onto the plan,
/// and then its finish event is raised. The raft is complete once all five are drawn.
/// </summary>
public class Ship : MonoBehaviour
{
    [SerializeField] private GameObject oar = null;        //オール
    [SerializeField] private GameObject woodbase = null;   //土台
    [SerializeField] private GameObject support = null;    //支柱
    [SerializeField] private GameObject rope = null;       //ロープ
    [SerializeField] private GameObject sail = null;       //帆

    /// <summary>
    /// 部品を描いてから終了イベントを送るまでの時間
    /// </summary>
    [SerializeField] private float interval = 1f;

    public event Action OnOarFinish;
    public event Action OnWoodBaseFinish;
    public event Action OnSupportFinish;
    public event Action OnRopeFinish;
    public event Action OnSailFinish;

    public bool IsComplete
    {
        get
        {
            return oar.activeSelf && woodbase.activeSelf && support.activeSelf
                && rope.activeSelf && sail.activeSelf;
        }
    }

    public void GetOar()
    {
        StartCoroutine(IPartsShow(oar, () => { if (OnOarFinish != null) OnOarFinish(); }));
    }

    public void GetWoodBase()
    {
        StartCoroutine(IPartsShow(woodbase, () => { if (OnWoodBaseFinish != null) OnWoodBaseFinish(); }));
    }

    public void GetSupport()
    {
        StartCoroutine(IPartsShow(support, () => { if (OnSupportFinish != null) OnSupportFinish(); }));
    }

    public void GetRope()
    {
        StartCoroutine(IPartsShow(rope, () => { if (OnRopeFinish != null) OnRopeFinish(); }));
    }

    public void GetSail()
    {
        StartCoroutine(IPartsShow(sail, () => { if (OnSailFinish != null) OnSailFinish(); }));
    }

    /// <summary>
    /// The part is drawn at once, so IsComplete already counts it when its finish event runs.
    /// </summary>
    private IEnumerator IPartsShow(GameObject parts, Action finish)
    {
        parts.SetActive(true);
        yield return new WaitForSeconds(interval);
        finish();
    }
}
