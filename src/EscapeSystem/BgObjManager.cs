/*
 * Keeps the scene's background groups in one list and switches which of them is visible. Init
 * rebuilds that list from the child BgObjGroup components, ordered so that groups sharing a
 * Location sit together, then numbers them per location and picks a current location. ActiveStage,
 * EventGroupActive and FirstEventGroupActive all hide and show through the shared nowobj
 * reference. Show and Hide toggle close-up groups stored under the fixed location key アップ and
 * track NowBgUp and the show tag. The remaining methods look groups up by location and tag to
 * return objects, events or names, or to recolour or clean them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace EscapeSystem
{
    [AddComponentMenu("EscapeSystem/BgObj/Manager/BgObjManager")]
    public class BgObjManager : MonoBehaviour
    {
        //=============================
        //初期化変数
        [SerializeField]
        List<BgObjGroup> bggroups = new List<BgObjGroup>();

        //=============================
        //安定していないマウスのコリジョン
        private bool iscoll;

        public bool IsColl
        {
            set
            {
                // Writes are dropped while the lock is on, so iscoll stays at the true value the
                // lock setter forced.
                if (IsCollLock) return;

                iscoll = value;
            }
            get
            {
                return iscoll;
            }
        }

        private bool iscolllock;
        public bool IsCollLock
        {
            set
            {
                iscolllock = value;
                // Switching the lock copies its value into iscoll: locking forces the collision
                // flag to true, and unlocking resets it to false.
                iscoll = iscolllock;
            }
            get
            {
                return iscolllock;
            }
        }
        //--------------------

        public List<BgObjGroup> GroupList
        {
            // Returns the live list, so callers that add or remove entries change what every
            // lookup in this class sees.
            get
            {
                return bggroups;
            }
        }

        /// <summary>
        /// 登録された背景の上げ下げ数
        /// </summary>
        public int GetGroupListCount
        {
            get
            {
                return bggroups.Count;
            }
        }

        /// <summary>
        /// 今の背景名
        /// </summary>
        public string GetBgName { get; private set; }
        /// <summary>
        /// 今の背景区別名
        /// </summary>
        public string GetLocationName { get; private set; }
        /// <summary>
        /// 今の背景タグ名
        /// </summary>
        public string GetBgTag { get; private set; }
        /// <summary>
        /// 生成完了したか
        /// </summary>
        public bool IsDone { get; private set; }

        //=============================
        //背景種類判別用のリスト
        private Dictionary<string, List<int>> locationlist = new Dictionary<string, List<int>>();

        /// <summary>
        /// Hands out the live dictionary itself; InitLocation replaces its lists each time it runs.
        /// </summary>
        public Dictionary<string, List<int>> GetLocationList
        {
            get
            {
                return locationlist;
            }
        }
        //------------------------
        //オブジェクトの表示状態で判別
        private GameObject nowobj = null;
        /// <summary>
        /// nowobj above is the one stage object treated as currently shown; bgshowtag holds the tag
        /// last matched by ActiveBg and is emptied by LocationHide.
        /// </summary>
        private string bgshowtag = String.Empty;

        public string GetBgShowTag
        {
            private set
            {
                bgshowtag = value;
            }
            get
            {
                return bgshowtag;
            }
        }

        /// <summary>
        /// Holds the close-up group last shown by ActiveBg; Hide clears it, and so does any
        /// ActiveBg call that hides a matching group.
        /// </summary>
        public BgObjGroup NowBgUp { get; private set; }
        //--------------------

        /// <summary>
        /// DefualtUpMenuのBgObjEvent
        /// </summary>
        [SerializeField]
        BgObjEvent upframe;

        /// <summary>
        /// DefualtUpMenuのBgObjEvent
        /// </summary>
        public BgObjEvent GetUpFrame
        {
            get
            {
                return upframe;
            }
        }

        #region ForEditor
        /// <summary>
        /// Rebuilds bggroups from scratch. Components are collected from this object and all its
        /// children, inactive ones included, grouped by Location and added group by group, so
        /// groups sharing a location end up next to each other. Each group's Init runs before it is
        /// listed. Example: components found with locations A, B, A are stored in the order A, A,
        /// B.
        /// </summary>
        public void EditorInit()
        {
            Transform cache = this.transform;

            //すべての子オブジェクトの取得
            List<Transform> objs = cache.GetAllChildren<Transform>(true);

            ///初期化
            bggroups.Clear();

            //背景グループを取得
            BgObjGroup[] bg_tmpgroups = cache.GetComponentsInChildren<BgObjGroup>(true);

            List<IGrouping<string, BgObjGroup>> makesets = bg_tmpgroups.GroupBy(g => g.Location).ToList();


            foreach (var set in makesets)
            {
                foreach (var item in set)
                {
                    if (item != null)
                    {
                        //背景オブジェクトの初期化
                        item.Init();

                        ///リストに登録
                        if (!bggroups.Contains(item))
                        {
                            bggroups.Add(item);
                        }
                    }
                }
            }

            // Runs only after the list is complete, because it reads IsActive across all groups.
            GetActiveBg();
        }

        /// <summary>
        /// Makes the first active group current. When none is active, the first group in the list
        /// is switched on and made current, so a visible current object exists after Init.
        /// </summary>
        void GetActiveBg()
        {
            if (bggroups.Where(bg => bg.IsActive).Count() >= 1)
            {
                nowobj = bggroups.Where(bg => bg.IsActive).FirstOrDefault().CacheGameObject;
            }
            else
            {
                //最初のアイテムを有効化にする
                nowobj = bggroups[0].CacheGameObject;
                nowobj.SetActive(true);
            }
        }
        #endregion

        #region 初期化
        /// <summary>
        /// Coroutine form of setup. The list must be rebuilt before InitLocation numbers it, and
        /// the caller resumes one frame later.
        /// </summary>
        public IEnumerator Init()
        {
            //--初期化--------------------------
            EditorInit();

            InitLocation();

            yield return null;
        }

        void AnchorInit()
        {
        }

        //--------------------------------------------

        //--------------------------------------------
        /// <summary>
        /// オブジェクトの初期化
        /// </summary>
        /// <param name="obj"></param>
        void AddList(Transform obj)
        {
            // Registers one transform's group the same way EditorInit does: Init first, then add
            // unless already listed. A transform without the component is ignored.
            BgObjGroup group = obj.GetComponent<BgObjGroup>();

            if (group != null)
            {
                group.Init();

                if (!bggroups.Contains(group))
                {
                    bggroups.Add(group);
                }
            }
        }

        void InitLocation()
        {
            // Ids are handed out consecutively across all locations, in the order GroupBy first
            // meets each location. Because EditorInit already stored same-location groups
            // together, each id equals that group's index in bggroups. Example: groups A, A, B
            // give A → [0, 1] and B → [2].
            int id = 0;

            List<IGrouping<string, BgObjGroup>> makesets = bggroups.GroupBy(g => g.Location).ToList();

            foreach (var set in makesets)
            {
                List<int> li = new List<int>();

                for (int j = 0; j < set.ToList().Count; j++)
                {
                    li.Add(id);
                    id++;
                }

                // Rerunning replaces a location's list instead of failing on the existing key.
                // Keys for locations that are no longer present keep their old lists.
                if (!locationlist.ContainsKey(set.Key))
                {
                    locationlist.Add(set.Key, li);
                }
                else
                { locationlist[set.Key] = li; }
            }

            // With an empty key, SetLocation skips its log and, when no location has that key,
            // falls back to the first key the dictionary enumerates.
            SetLocation(string.Empty);
        }

        /// <summary>
        /// 今の場所のデータをすべて
        /// </summary>
        /// <returns></returns>
        public List<int> GetLocations()
        {
            // The indexer throws when the current name is not a key, and also when the name is
            // still null before any location is set.
            return locationlist[GetLocationName];
        }

        /// <summary>
        /// 今の場所の Dectionary に保存しているデータの中から最大の値を取り出す
        /// </summary>
        /// <returns></returns>
        public int GetLocationMaxID()
        {
            // Takes the last entry, which is the largest because InitLocation appends ids in
            // increasing order. With A → [0, 1], the count is 2, index 1 is read and 1 is
            // returned.
            int last = locationlist[GetLocationName].Count;
            return locationlist[GetLocationName][last - 1];
        }

        /// <summary>
        /// 今の場所の Dectionary に保存しているデータの中から最小の値を取り出す
        /// </summary>
        /// <returns></returns>
        public int GetLocationMinID()
        {
            // The first entry is the smallest for the same reason; with B → [2] this returns 2.
            return locationlist[GetLocationName][0];
        }

        /// <summary>
        /// 今の場所のGuidを保存しているDectionaryに指定したデータがあった場合取り出す
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public int GetLocationID(int id)
        {
            // The argument is a position within the current location's list, not an id: with B →
            // [2], GetLocationID(0) returns 2.
            return locationlist[GetLocationName][id];
        }

        /// <summary>
        /// 今いる場所を対応した文字列から設定
        /// </summary>
        /// <param name="key"></param>
        public void SetLocation(string key)
        {
            // An unknown or empty key falls back to the first key the dictionary enumerates. If
            // the dictionary is empty, GetLocationName keeps its previous value.
            if (!locationlist.ContainsKey(key))
            {
                if (!String.IsNullOrEmpty(key))
                {
                    Debug.Log("[" + key + "]そんな場所はないよー！");
                }

                foreach (var k in locationlist.Keys)
                {
                    GetLocationName = k;
                    break;
                }
            }
            else
            {
                GetLocationName = key;
            }
        }


        /// <summary>
        /// Linear search for nowobj among the groups. It returns 0 both when nowobj is the first
        /// group and when nowobj is null or not found.
        /// </summary>
        public int NowStageID()
        {
            for (int i = 0; i < bggroups.Count; i++)
            {
                if (nowobj != null && nowobj == bggroups[i].CacheGameObject)
                {
                    return i;
                }
            }

            return 0;
        }
        #endregion

        #region アクティビティを管理
        /// <summary>
        /// ストーリーの表示状態を変更
        /// </summary>
        /// <param name="locationkey"></param>
        /// <param name="stagetag"></param>
        public void ActiveStage(string locationkey, string stagetag)
        {
            //登録されているオブジェクトの中から条件が合っているかどうか

            if (nowobj != null)
                nowobj.SetActive(false);

            //スペアのを対処
            bggroups.RemoveAll(bggroup => bggroup == null);

            // An empty locationkey matches every location, so only the tag decides.
            for (int i = 0; i < bggroups.Count; i++)
            {
                if (bggroups[i] == null)
                {
                    Debug.Log("i-------------->" + i);
                    continue;
                }

                // Every group is set explicitly below, so one call both shows the matches and
                // hides all the others.
                bool isactive = true;

                if (!string.IsNullOrEmpty(locationkey))
                {
                    isactive = bggroups[i].Location == locationkey;
                }

                // Tags are compared exactly and case-sensitively. With location key A and tag X,
                // only groups at A tagged X stay visible.
                isactive &= bggroups[i].Tag == stagetag;

                //背景オブジェクトの有効化
                bggroups[i].CacheGameObject.SetActive(isactive);

                // When several groups match, each one overwrites nowobj and the names in turn, so
                // the last match in list order becomes current. When none match, nowobj still
                // points at the object that was hidden above.
                if (isactive)
                {
                    nowobj = bggroups[i].CacheGameObject;
                    GetLocationName = bggroups[i].Location;
                    // Called for its side effect of refreshing GetBgName and GetBgTag; the
                    // returned tag is discarded.
                    GetStageTag(i);
                }
            }
        }

        #region 背景系
        /// <summary>
        /// Works only on groups whose Location equals locationkey exactly. The group with the
        /// matching tag is set to isview. When showing, every other group at that location is
        /// hidden, so only one close-up is open at a time; hiding leaves the others as they are.
        /// ShowEvent runs whenever isevent is true, whether showing or hiding.
        /// </summary>
        void ActiveBg(string locationkey, string stagetag, bool isview, bool isevent)
        {
            //登録されているオブジェクトの中から条件が合っているかどうか
            for (int i = 0; i < bggroups.Count; i++)
            {
                if (bggroups[i] == null)
                {
                    Debug.Log("ActiveBg Err-------------->" + i);
                    continue;
                }

                if (bggroups[i].Location != locationkey)
                {
                    continue;
                }

                if (bggroups[i].Tag == stagetag)
                {
                    //背景オブジェクトの有効化
                    bggroups[i].CacheGameObject.SetActive(isview);
                    // The show tag is updated on hide as well as on show; NowBgUp only on show.
                    GetBgShowTag = bggroups[i].Tag;
                    NowBgUp = isview ? bggroups[i] : null;

                    if (isevent)
                    {
                        bggroups[i].ShowEvent();
                    }
                }
                else
                {
                    if (isview)
                    {
                        // This runs only while showing, so !isview is always false here.
                        bggroups[i].CacheGameObject.SetActive(!isview);
                    }
                }
            }
        }

        /// <summary>
        /// 場所の背景 None
        /// </summary>
        /// <param name="locationkey"></param>
        /// <param name="stagetag"></param>
        public void LocationHide(string locationkey, string stagetag)
        {
            for (int i = 0; i < bggroups.Count; i++)
            {
                if (bggroups[i] == null)
                {
                    Debug.Log("LocationHide Err-------------->" + i);
                    continue;
                }

                // Both location and tag must match. HideEvent runs before the object is switched
                // off.
                if (bggroups[i].Location == locationkey && bggroups[i].Tag == stagetag)
                {
                    bggroups[i].HideEvent();
                    bggroups[i].CacheGameObject.SetActive(false);
                }
            }
            // The show tag is cleared even when no group matched.
            GetBgShowTag = string.Empty;
        }

        /// <summary>
        /// 背景アップを開始する！
        /// </summary>
        /// <param name="stagetag">表示する背景タグの名前</param>
        public void Show(string stagetag)
        {
            // Close-up views are the groups stored under the fixed location key アップ. This overload
            // always fires ShowEvent.
            ActiveBg("アップ", stagetag, true, true);
        }

        public void Show(string stagetag, bool isevent)
        {
            // Same as above, but the caller decides whether ShowEvent runs.
            ActiveBg("アップ", stagetag, true, isevent);
        }

        /// <summary>
        /// 背景アップを整形する
        /// </summary>
        /// <param name="stagetag"></param>
        public void Hide(string stagetag)
        {
            // Cleared up front, so NowBgUp ends up null even when no group carries the tag.
            NowBgUp = null;

            ActiveBg("アップ", stagetag, false, true);
        }
        #endregion

        /// <summary>
        /// ストーリーの表示状態を変更
        /// </summary>
        /// <param name="stagetag"></param>
        public void ActiveStage(string stagetag)
        {
            // An empty location key lets ActiveStage match the tag in any location.
            this.ActiveStage(string.Empty, stagetag);
        }

        /// <summary>
        /// 表示物を取得して表示状態を変更する
        /// </summary>
        /// <param name="id"></param>
        public void EventGroupActive(int id)
        {
            //EscapeBookの表示の邪魔を消しておく
            if (nowobj != null)
                nowobj.SetActive(false);

            // An out-of-range id throws before nowobj changes. The exception is logged and the
            // previously shown object is switched back on below, leaving the display as it was.
            try
            {
                ///背景の変更
                nowobj = bggroups[id].CacheGameObject;

                ///背景名の変更
                GetBgName = PublicMethod.StringBuild(new object[] { bggroups[id].Location, "の", bggroups[id].Tag });
                GetBgTag = bggroups[id].Tag;
            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
            }

            //EscapeBookの表示を基に戻しておく
            if (nowobj != null)
                nowobj.SetActive(true);
        }

        //最初の表示物を制御する
        public void FirstEventGroupActive(int id)
        {
            //EscapeBookの表示の邪魔を消しておく
            foreach (BgObjGroup gs in bggroups)
            {
                // Every group is switched off first, so only the object chosen below is left
                // visible.
                if (gs.CacheGameObject.activeSelf)
                {
                    gs.CacheGameObject.SetActive(false);
                }
            }

            // Only the first call picks bggroups[id]; once nowobj is set (Init sets it), later
            // calls show that object again.
            if (nowobj == null)
            {
                nowobj = bggroups[id].CacheGameObject;
            }
            nowobj.SetActive(true);
        }

        /// <summary>
        /// 背景アップの情報を返却
        /// </summary>
        /// <param name="locationname"></param>
        /// <param name="stagetag"></param>
        /// <returns></returns>
        public GameObject GetBg(string locationname, string stagetag)
        {
            // Returns the first group matching both location and tag, or null when there is none.
            for (int i = 0; i < bggroups.Count; i++)
            {
                if (bggroups[i].Location == locationname && bggroups[i].Tag == stagetag)
                {
                    return bggroups[i].CacheGameObject;
                }
            }

            return null;
        }
        #endregion

        #region アクティビティ以外
        /// <summary>
        /// 対応したイベントを返却する
        /// </summary>
        /// <param name="stagetag"></param>
        /// <param name="eventtag"></param>
        /// <returns></returns>
        public BgObjEvent GetBgObjEvent(string stagetag, string eventtag)
        {
            // Searches every group with this tag, whatever its location, and returns the first
            // event whose tag matches. A warning is logged only when the whole search fails.
            for (int i = 0; i < bggroups.Count; i++)
            {
                if (bggroups[i].Tag == stagetag)
                {
                    for (int j = 0; j < bggroups[i].EventList.Count; j++)
                    {
                        BgObjEvent evnt = bggroups[i].EventList[j];

                        if (evnt != null)
                        {
                            if (evnt.GetEventTag == eventtag)
                            {
                                return evnt;
                            }
                        }
                        else
                        {
                            // A null entry in the event list is skipped.
                            continue;
                        }
                    }
                }
            }

            Debug.LogWarningFormat("{0}に{1}はありません！！", stagetag, eventtag);

            return null;
        }

        /// <summary>
        /// 対応したイベントを返却する
        /// </summary>
        /// <typeparam name="T">Componentを継承したクラス</typeparam>
        /// <param name="stagetag">EventStarterにあるストーリーTag</param>
        /// <param name="eventtag">BgObjEventにあるBgObjEvent</param>
        /// <returns></returns>
        public T GetBgObjEventComponent<T>(string stagetag, string eventtag) where T : Component
        {
            // When the event is missing, the warning is logged twice: once inside GetBgObjEvent
            // and once below. When the event exists but has no T component, GetComponent's null is
            // returned without a warning.
            var evntobj = this.GetBgObjEvent(stagetag, eventtag);

            if (evntobj != null)
            {
                return evntobj.GetComponent<T>();
            }

            Debug.LogWarningFormat("{0}に{1}はありません！！", stagetag, eventtag);

            return null;
        }

        /// <summary>
        /// ステージタグを返却する
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public string GetStageTag(int id)
        {
            // An id at or past the end returns this placeholder and leaves the name properties
            // unchanged.
            string ret = "バグです";

            if (bggroups.Count <= id)
            {
                return ret;
            }

            ret = bggroups[id].Tag;

            //背景名の変更
            GetBgName = PublicMethod.StringBuild(new object[] { bggroups[id].Location, "の", bggroups[id].Tag });
            GetBgTag = bggroups[id].Tag;

            return ret;
        }

        /// <summary>
        /// 指定した背景タグの背景の色を変更
        /// </summary>
        /// <param name="bgtag"></param>
        /// <param name="color"></param>
        public void SetBgColor(string bgtag, Color color)
        {
            // Only the first group with this tag is recoloured; later groups sharing the tag keep
            // their colour.
            for (int i = 0; i < bggroups.Count; i++)
            {
                if (bggroups[i].Tag == bgtag)
                {
                    bggroups[i].BackGroundSprite.color = color;
                    break;
                }
            }
        }
        #endregion

        #region クリーン系

        /// <summary>
        /// Coroutine that cleans groups marked IsAutoClean, one per frame: Clean runs, the
        /// coroutine waits a frame, then the GameObject is destroyed. The entries stay in bggroups.
        /// Once destroyed they compare equal to null under Unity's equality, so the null checks
        /// elsewhere skip them and ActiveStage's RemoveAll drops them.
        /// </summary>
        public IEnumerator IClean()
        {
            for (int i = 0; i < bggroups.Count; i++)
            {
                if (bggroups[i] != null)
                {
                    if (bggroups[i].IsAutoClean)
                    {
                        bggroups[i].Clean();

                        yield return null;

                        // Checked again after the wait, because the object may have been destroyed
                        // during that frame.
                        if (bggroups[i].CacheGameObject != null)
                        {
                            Destroy(bggroups[i].CacheGameObject);
                        }
                    }
                }
            }
        }

        #endregion

    }
}
