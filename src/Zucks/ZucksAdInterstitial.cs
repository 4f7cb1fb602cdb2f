using System;
using ZucksAdNetwork;
using AdData;
using AdExtension;

namespace Zucks
{
    /// <summary>
    /// Zucks 広告インステ クラス
    /// </summary>
    public class ZucksAdInterstitial:ZucksAdNetworkInterstitial_Custom
    {
        /// <summary>
        /// インステクラス初期化処理
        /// </summary>
        /// <param name="data">Zucksのインステデータ</param>
        public void Init(AdData.ZucksData.InsteData data)
        {
            this.frameId.android = data.ID;

            // The test frame IDs overwrite data.ID assigned above. The iOS ID is set only on this
            // path.
            if(data.IsTestMode)
            {
                this.frameId.android="YOUR_TEST_INTERSTITIAL_FRAME_ID_ANDROID";
                this.frameId.iOS="YOUR_TEST_INTERSTITIAL_FRAME_ID_IOS";
            }
            // Each Init call adds these handlers again. Calling Init twice on one instance makes
            // each game-side event fire twice.
            this.OnReceiveAd+= HandleReceiveAd;
            this.OnLoadFailAd+= HandleLoadFailAd;
            this.OnShowAd+= HandleShowAd;
            this.OnShowFailAd+= HandleShowFailAd;
            this.OnCancelDisplayRate+= HandleCancelDisplayRate;
            this.OnTapAd+= HandleTapAd;
            this.OnDismissAd+= HandleDismissAd;
            
            // Handlers are attached before Load so that a load result or load failure is not
            // missed.
            this.Load();
        }
        /// <summary>
        /// 広告情報データ返却
        /// </summary>
        public event MessageReceiveDelegate OnLoad;

        /// <summary>
        /// 広告情報ロード失敗
        /// </summary>
        public event MessageReceiveDelegate OnLoadFailed;

        /// <summary>
        /// 広告返却
        /// </summary>
        public event MessageReceiveDelegate OnShow;

        /// <summary>
        /// 広告返却失敗
        /// </summary>
        public event MessageReceiveDelegate OnShowFailed;

        /// <summary>
        /// 広告返却キャンセル
        /// </summary>
        public event MessageReceiveDelegate OnCancel;

        /// <summary>
        /// 広告タップ
        /// </summary>
        public event MessageReceiveDelegate OnTap;

        /// <summary>
        /// 広告クローズ
        /// </summary>
        public event MessageReceiveDelegate OnClose;

        /// <summary>
        /// 広告通知受渡し処理
        /// </summary>
        /// <param name="action">反応デリゲート</param>
        /// <param name="sender">送信者</param>
        /// <param name="e">送信者情報</param>
        private void MessageReceive(MessageReceiveDelegate action,object sender, EventArgs e)
        {
            // An event with no subscribers is null. This check lets a notification arrive before
            // the game has subscribed.
            if(action!=null)
            {
                action(sender,e);
            }
        }

        /// <summary>
        /// 広告情報ロード完了
        /// </summary>
        /// <param name="sender">送信者</param>
        /// <param name="e">送信者情報</param>
        private void HandleReceiveAd (object sender, EventArgs e)
        {
            AdDebug.Log("Zucksインステ広告情報ロード完了");
            MessageReceive(this.OnLoad,sender,e);
        }
        /// <summary>
        /// 広告情報ロード失敗
        /// </summary>
        /// <param name="sender">送信者情報</param>
        /// <param name="e">送信者イベント情報</param>
        private void HandleLoadFailAd (object sender, EventArgs e)
        {
            AdDebug.Log("Zucksインステ広告情報ロードエラー");
            MessageReceive(this.OnLoadFailed,sender,e);
        }
        /// <summary>
        /// 広告表示
        /// </summary>
        /// <param name="sender">送信者情報</param>
        /// <param name="e">送信者イベント情報</param>
        private void HandleShowAd (object sender, EventArgs e)
        {
            AdDebug.Log("Zucksインステ広告表示");
            MessageReceive(this.OnShow,sender,e);
        }
        /// <summary>
        /// 広告表示失敗
        /// </summary>
        /// <param name="sender">送信者情報</param>
        /// <param name="e">送信者イベント情報</param>
        private void HandleShowFailAd (object sender, EventArgs e)
        {
            AdDebug.Log("Zucksインステ広告表示エラー");
            // Load runs before the notification. A new ad is already requested when OnShowFailed
            // subscribers run, and stays requested even if one of them throws.
            this.Load();
            MessageReceive(this.OnShowFailed,sender,e);
        }
        /// <summary>
        /// 広告表示キャンセル
        /// </summary>
        /// <param name="sender">送信者情報</param>
        /// <param name="e">送信者イベント情報</param>
        private void HandleCancelDisplayRate (object sender, EventArgs e)
        {
            AdDebug.Log("Zucksインステ表示率キャンセル");
            // Unlike show failure and close, a display-rate cancel does not request a new ad.
            MessageReceive(this.OnCancel,sender,e);
        }
        /// <summary>
        /// 広告タップ
        /// </summary>
        /// <param name="sender">送信者情報</param>
        /// <param name="e">送信者イベント情報</param>
        private void HandleTapAd (object sender, EventArgs e)
        {
            AdDebug.Log("Zucksインステ広告タップ");
            MessageReceive(this.OnTap,sender,e);
        }
        /// <summary>
        /// 広告クローズ
        /// </summary>
        /// <param name="sender">送信者情報</param>
        /// <param name="e">送信者イベント情報</param>
        private void HandleDismissAd (object sender, EventArgs e)
        {
            AdDebug.Log("Zucksインステ広告クローズ");
            // Load runs before OnClose, so the next interstitial is already being fetched when the
            // game reacts to the close.
            this.Load();
            MessageReceive(this.OnClose,sender,e);
        }

        /// <summary>
        /// 広告通知用デリゲート
        /// </summary>
        /// <param name="sender">送信者</param>
        /// <param name="e">送信者情報</param>
        public delegate void MessageReceiveDelegate(object sender, EventArgs e);
    }
}
