/*
 * Scrollable list of ninja tools that can be shown, opened and closed, and from which entries are
 * dragged onto scene objects. DragDropNingu entries call back into this class; each drag position
 * is mapped from the UI camera to the background camera and tested against 2D colliders, and
 * during moves only colliders tagged ningu count as targets. Hits are passed to listeners through
 * OnDragDropMove and OnDragDropRelease, taps through OnPress. Init must run first, since it stores
 * the manager and background camera that the hit test and IGetNingu use.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Malee;

public class UINingu : MonoBehaviour, UI.IUIObject
{
    /// <summary>
    /// Each value is also that tool's position in items, so the enum order must match the list.
    /// </summary>
    public enum Index
    {
        // 口寄せ
        口寄せ,

        // 木遁
        木遁,

        // 火遁
        火遁,

        // 風遁
        風遁,

        // 水遁
        水遁,

        // 手裏剣
        手裏剣,

        // 忍者刀
        忍者刀,
    }

    [System.Serializable]
    public class DragDropNinguList : ReorderableArray<DragDropNingu> { }

    /// ///// ///// ///// ///// ///// ///// ///// ///// ///// ///// /////
    /// Event
    /// ///// ///// ///// ///// ///// ///// ///// ///// ///// ///// /////
    public event System.Action<DragDropNingu> OnPress;

    /// <summary>
    /// hitobj is the GameObject under the dragged entry, item the entry itself.
    /// </summary>
    public delegate void ItemEvent(GameObject hitobj, DragDropNingu item);
    public event ItemEvent OnDragDropMove;
    public event ItemEvent OnDragDropRelease;

    /// ///// ///// ///// ///// ///// ///// ///// ///// ///// ///// /////
    /// Member
    /// ///// ///// ///// ///// ///// ///// ///// ///// ///// ///// /////
    public const string DefaultTag = "Untagged";

    [SerializeField] private UIWidget body = null;
    [SerializeField] private Animator scroll_anima = null;
    [SerializeField] private UIScrollView scroll = null;
    [SerializeField] private UIGrid grid = null;

    [Reorderable]
    [SerializeField] private DragDropNinguList items = null;

    /// <summary>
    /// UiCameraが見ている画面の3d空間のカメラ、UIを映しているカメラ
    /// </summary>
    [SerializeField] private Camera uicamera = null;
    /// <summary>
    /// プレイヤーが見ている画面の3d空間を映しているカメラ、背景、表へ移動するオブジェクトを映しているカメラ
    /// </summary>
    private Camera viewcamera;
    private BaseGameManager manager;


    
    /// <summary>
    /// 忍具リストが開いている時がtrue
    /// </summary>
    private bool isopen;

    /// <summary>
    /// 忍具リストが開く、閉じるアニメーション中はtrue
    /// </summary>
    private bool isplaying;


    /// <summary>
    /// Visibility is the body's alpha: setting gives 1 or 0, and only an alpha of at least 1 reads
    /// as active.
    /// </summary>
    public bool IsActive
    {
        get
        {
            return body.alpha >= 1;
        }
        set
        {
            body.alpha = (value == false ? 0 : 1);
        }
    }

    public bool IsOpen
    {
        get
        {
            return isopen;
        }
        set
        {
            isopen = value;
        }
    }

    public bool IsPlaying
    {
        get
        {
            return isplaying;
        }
    }

    /// <summary>
    /// 忍具画像のタップ+ドラックアンドドロップイベント用
    /// </summary>
    public bool IsLock { get; set; }

    /// <summary>
    /// Reads or sets whether the entry at index is shown; an index past the end reads false and is
    /// ignored on set, and every set refreshes the scroll and grid.
    /// </summary>
    public bool this[int index]
    {
        get
        {
            bool ret = false;

            if(items.Count > index)
            {
                ret = items[index].IsActive;
            }

            return ret;
        }
        set
        {
            if (items.Count > index)
            {
                items[index].IsActive = value;
            }
            ScrollUpdate();
        }
    }

    /// ///// ///// ///// ///// ///// ///// ///// ///// ///// ///// /////
    /// Init
    /// ///// ///// ///// ///// ///// ///// ///// ///// ///// ///// /////
    public void Init(BaseGameManager _manager)
    {
        isopen = false;
        
        manager = _manager;
        viewcamera = manager.GetCameraCon.GetBgCamera.GetCamera;

        // In the scene with ID 1 the list starts hidden and is shown by IGetNingu.
        if (SceneMerge.GetActiveSceneID() == 1)
        {
            IsActive = false;
        }
    }

    /// ///// ///// ///// ///// ///// ///// ///// ///// ///// ///// /////
    /// Methodss
    /// ///// ///// ///// ///// ///// ///// ///// ///// ///// ///// /////
    /// <summary>
    /// スクロールボタンをタップしたイベント
    /// </summary>
    public void OnScroll()
    {
        if (isplaying // 開閉中は押すことが出来ない
         || IsLock // EventLock中は押すことが出来ない
        ) return;

        ScrollSwitch();
    }

    /// <summary>
    /// リストを開く、閉じる時に呼び出されるメソッド
    /// </summary>
    public void ScrollSwitch()
    {
        // isplaying stays true until OpenFinish or CloseFinish clears it, and OnScroll ignores
        // taps until then.
        isplaying = true;

        // The animation is chosen from the state before the toggle, so an open list plays close.
        string playanima = isopen ? "close" : "open";

        isopen = !isopen;
        
        // The scroll sound is restarted rather than layered.
        if (AudioController.IsPlaying("scroll"))
        {
            AudioController.Stop("scroll");
        }

        AudioController.Play("scroll");

        scroll_anima.Play(playanima);
    }

    private void ScrollUpdate()
    {
        scroll.UpdatePosition();
        grid.Reposition();
    }

    #region response animaparam

    private void OpenFinish()
    {
        // After opening, the scroll and grid are refreshed; closing only clears the flag.
        isplaying = false;
        ScrollUpdate();
    }

    private void CloseFinish()
    {
        isplaying = false;
    }

    #endregion

    /// <summary>
    /// 忍具を追加する
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public IEnumerator IGetNingu(UINingu.Index index, string calltag)
    {
        // Adds one tool: after an optional dialogue named by calltag, or half a second, the tool's
        // close-up is shown, its entry turned on, and the list opened if closed; input is locked
        // throughout and released at the end.
        manager.EventLock(true, true);

        if (!string.IsNullOrEmpty(calltag))
        {
            yield return manager.TextWindowEventShow_Stage(calltag);
        }
        else
        {
            yield return CoroutineCommon.Wait(0.5f);
        }

        manager.EventLock(true, true);
        
        // ＵＩを表示しつつグリアラに忍具を追加する
        // ※忍法紹介の文が重なる問題の解消のため
        if (SceneMerge.GetActiveSceneID() == 1)
        {
            IsActive = true;
        }

        yield return CoroutineCommon.Wait(0.5f);

        // UpScreenに表示する名前
        string upname = string.Empty;

        // Every Index value has its own close-up name, the tool name plus (忍具).
        switch (index)
        {
            // 口寄せ
            case Index.口寄せ:
                upname = "口寄せ(忍具)";
                break;

            // 忍者刀
            case Index.忍者刀:
                upname = "忍者刀(忍具)";
                break;

            // 手裏剣
            case Index.手裏剣:
                upname = "手裏剣(忍具)";
                break;

            // 木遁
            case Index.木遁:
                upname = "木遁(忍具)";
                break;

            case Index.水遁:
                upname = "水遁(忍具)";
                break;

            case Index.火遁:
                upname = "火遁(忍具)";
                break;

            case Index.風遁:
                upname = "風遁(忍具)";
                break;
        }

        // UpScreen表示処理
        manager.GetUpScreen.Show(false, upname);

        manager.EventLock(true, true);
        items[(int)index].IsActive = true;

        // まだ開いていないと、表示したのがわからないので開く
        if (!IsOpen)
        {
            ScrollSwitch();
            // Waits until the open animation clears isplaying before the grid is repositioned.
            yield return new WaitWhile(() => IsPlaying);
        }

        grid.Reposition();
        yield return null;

        manager.EventLock(false, true);
    }

    private Collider2D IsItemHit(DragDropNingu item)
    {
        // アイテムの位置をBGカメラから見るように変換
        var viewpos = uicamera.WorldToViewportPoint(item.transform.position);
        var worldpos = viewcamera.ViewportToWorldPoint(viewpos);
        // z is zeroed for the 2D overlap test.
        worldpos.z = 0;

        // オブジェクトがあるかどうか
        return Physics2D.OverlapPoint(worldpos);
    }

    /// <summary>
    /// 忍者道具を複数手に入れる
    /// </summary>
    public void GetItems(params int[] indexs)
    {
        // Each argument is an items index; the grid is repositioned once after all are shown.
        for (int i = 0; i < indexs.Length; i++)
        {
            items[indexs[i]].IsActive = true;
        }

        grid.Reposition();
    }

    /// ///// ///// ///// ///// ///// ///// ///// ///// ///// ///// /////
    /// Event
    /// ///// ///// ///// ///// ///// ///// ///// ///// ///// ///// /////
    private void OnEvent(ItemEvent onevent, GameObject hitobj, DragDropNingu item)
    {
        if (null != onevent)
        {
            onevent(hitobj, item);
        }
    }

    /// <summary>
    /// 忍具画像のAttachedEventTriggerComponentでMousePressを受け取るためのメソッド
    /// </summary>
    /// <param name="item"></param>
    public void OnItemPress(DragDropNingu item)
    {
        if (null != OnPress)
        {
            OnPress(item);
        }
    }

    /// <summary>
    /// DragDropNinguItemのOnDragDropMoveで呼び出す
    /// 忍具をドラックアンドドロップしてる時
    /// </summary>
    /// <param name="item">押されたアイテム</param>
    public void OnItemDragDropMove(DragDropNingu item)
    {
        // Over a ningu-tagged collider the move goes to listeners; over anything else or nothing,
        // the entry is marked unusable. A hit never sets IsUse back to true, so once a drag passes
        // over no target its drop is ignored even if it ends on one.
        var hitobj = IsItemHit(item);

        if (hitobj)
        {
            var gameobj = hitobj.gameObject;
            if (gameobj != null && gameobj.tag == "ningu")
            {
                // 忍具とアイテムが当たった時
                OnEvent(OnDragDropMove, gameobj, item);
                return;
            }
        }
        
        // 忍具と何も当たらなかった時
        item.IsUse = false;
    }

    /// <summary>
    /// 忍具をドラックアンドドロップを終える時
    /// </summary>
    /// <param name="surface"></param>
    /// <param name="item"></param>
    public void OnItemDragDropRelease(GameObject surface, DragDropNingu item)
    {
        // 使われないオブジェクトなら何もしない
        if (!item.IsUse)
        {
            // Drops marked unusable are ignored, and the list is not refreshed then.
            return;
        }

        var hitobj = IsItemHit(item);

        // オブジェクトがあった場合
        if (hitobj)
        {
            // The release goes to listeners for whatever collider lies under the entry; the ningu
            // tag is checked only during moves.
            var gameobj = hitobj.gameObject;

            // 忍具が使われた時
            if (item.IsUse)
            {
                OnEvent(OnDragDropRelease, gameobj, item);
            }
        }
        
        // The scroll and grid are refreshed after each usable drop.
        ScrollUpdate();
    }
}
