using System;
using ZucksAdNetwork;
using AdData;
using AdExtension;

namespace Zucks
{
    /// <summary>
    /// Zucks 広告バナー クラス
    /// </summary>
    public class ZucksAdBanner:ZucksAdNetworkBanner_Custom
    {
        /// <summary>
        /// 広告バナー検証込の初期化処理
        /// </summary>
        /// <param name="data">初期化処理に必要な広告バナー検証データ</param>
        public void Init(AdData.ZucksData.BannerData data)
        {
            // Only the Android frame ID comes from data. The banner is always centred
            // horizontally, and its vertical position comes from data.Point.
            this.frameId.android = data.ID;
            this.x = PositionX.CENTER;
            this.y = data.Point;
            this.adSizeType = data.Size;

            // In test mode the test frame IDs replace the data.ID set above, and the iOS ID is set
            // as well. This happens only for BIG_BANNER and RECTANGLE_BANNER; any other size keeps
            // data.ID even when IsTestMode is true.
            if(data.IsTestMode)
            {
                if(this.adSizeType==AdSizeType.BIG_BANNER)
                {
                    this.frameId.android="YOUR_TEST_BANNER_FRAME_ID_ANDROID";
                    this.frameId.iOS = "YOUR_TEST_BANNER_FRAME_ID_IOS";
                }
                else if(this.adSizeType==AdSizeType.RECTANGLE_BANNER)
                {
                    this.frameId.android="YOUR_TEST_RECTANGLE_FRAME_ID_ANDROID";
                    this.frameId.iOS = "YOUR_TEST_RECTANGLE_FRAME_ID_IOS";
                }
            }

            this.sizeAdjust=true;
            // Each Init call adds these handlers again. Calling Init twice on one instance
            // delivers every notification twice to OnLoad, OnTap and OnFailed.
            this.OnReceiveAd+=HandleReceiveAd;
            this.OnTapAd+=HandleTapAd;
            this.OnFailAd+=HandleFailAd;
            // Handlers are attached before Load so that a result reported by the load is not
            // missed.
            this.Load();
        }
        /// <summary>
        /// 広告バナー返却
        /// </summary>
        public event MessageReceiveDelegate OnLoad;

        /// <summary>
        /// 広告タップ
        /// </summary>
        public event MessageReceiveDelegate OnTap;

        /// <summary>
        /// 広告情報ロード失敗
        /// </summary>
        public event MessageReceiveDelegate OnFailed;

        /// <summary>
        /// 広告バナー返却・タップ・情報ロード失敗メッセージ受渡し処理
        /// </summary>
        /// <param name="action">返却または、タップまたは、ロード失敗通知用デリゲート</param>
        /// <param name="sender">送信者の情報</param>
        /// <param name="e">送信イベントの情報</param>
        private void MessageReceive(MessageReceiveDelegate action,object sender, EventArgs e)
        {
            // An event with no subscribers is null. This check keeps a notification from throwing
            // when the game has not subscribed.
            if(action!=null)
            {
                action(sender,e);
            }
        }
        /// <summary>
        /// 広告バナー返却通知
        /// </summary>
        /// <param name="sender">送信者</param>
        /// <param name="e">送信するイベント情報</param>
        private void HandleReceiveAd (object sender, EventArgs e)
        {
            MessageReceive(this.OnLoad,sender,e);
        }
        /// <summary>
        /// 広告タップ通知
        /// </summary>
        /// <param name="sender">送信者</param>
        /// <param name="e">送信するイベント情報</param>
        private void HandleTapAd (object sender, EventArgs e)
        {
            MessageReceive(this.OnTap,sender,e);
        }
        /// <summary>
        ///広告情報ロード失敗通知
        /// </summary>
        /// <param name="sender">送信者</param>
        /// <param name="e">送信するイベント情報</param>
        private void HandleFailAd (object sender, EventArgs e)
        {
            MessageReceive(this.OnFailed,sender,e);
        }

        /// <summary>
        /// 広告通知用デリゲート
        /// </summary>
        /// <param name="sender">送信者</param>
        /// <param name="e">送信するイベント情報</param>
        public delegate void MessageReceiveDelegate(object sender, EventArgs e);
    }
}
