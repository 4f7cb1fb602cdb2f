/*
 * Turns a mouse drag on this object's collider into one of four swipe events. OnMouseDown stores
 * the world-space start point and arms the limiter. Releasing the button or leaving the collider
 * computes the drag vector, and Check fires the direction whose axis dominates and exceeds
 * threshold. Check then disarms the limiter, so one press triggers at most once.
 */
using UnityEngine;
using UnityEngine.Events;

public class Swipe : MonoBehaviour
{
    // スワイプの開始位置と終了位置
    private Vector3 start_pos;
    private Vector3 end_pos;
    // スワイプの方向
    private Vector3 direction;
    // 1回のスワイプで1回の処理だけ行うためのリミッター
    private bool limiter;

    [SerializeField]
    private UnityEvent swipe_start;
    [SerializeField]
    private UnityEvent swipe_up;
    [SerializeField]
    private UnityEvent swipe_down;
    [SerializeField]
    private UnityEvent swipe_left;
    [SerializeField]
    private UnityEvent swipe_right;
    /// <summary>
    /// Converts the mouse's screen position to world space, so it must be assigned before any drag.
    /// </summary>
    [SerializeField]
    private Camera camera;

    // スワイプした判定になる距離（数値が高いほど遠くスワイプしないと判定してくれない）
    [SerializeField]
    private float threshold = 0.1f;
    // 補助用（コードをスッキリさせるため）
    private Vector3 dir_zero = new Vector3(0.0f, 0.0f, 0.0f);

    void OnMouseDown()
    {
        // ドラッグ開始位置をScreen座標系からWorld座標系に変換して保存
        start_pos = camera.ScreenToWorldPoint(Input.mousePosition);
        limiter = true;
    }

    void OnMouseUp()
    {
        if (limiter)
        {
            // ドラッグ終了位置をScreen座標系からWorld座標系に変換して保存
            end_pos = camera.ScreenToWorldPoint(Input.mousePosition);
            // ドラッグ開始位置から、ドラッグ終了位置への方向
            direction = end_pos - start_pos;
            // 方向を計算するメソッド
            Check();
        }
    }
    /// <summary>
    /// Leaving the collider mid-drag ends the swipe early, the same as releasing. The limiter then
    /// stops OnMouseUp from firing a second time.
    /// </summary>
    void OnMouseExit()
    {
        if (limiter)
        {
            // ドラッグ終了位置をScreen座標系からWorld座標系に変換して保存
            end_pos = camera.ScreenToWorldPoint(Input.mousePosition);
            // ドラッグ開始位置から、ドラッグ終了位置への方向
            direction = end_pos - start_pos;
            // 方向を計算するメソッド
            Check();
        }
    }

    void Check()
    {
        // Disarmed first, so any later end event from the same press does nothing.
        limiter = false;

        float width = Mathf.Abs(direction.x);
        float height = Mathf.Abs(direction.y);

        // An axis wins only when it is strictly larger than the other and past threshold. For
        // example, (0.3, 0.1) fires right, (0.05, 0.02) fires nothing, and a tie such as (0.2,
        // 0.2) fires nothing.
        if (height < width && threshold < width)
        {
            // 横方向

            if (0 < direction.x)
            {
                // 右
                if (swipe_right != null)
                    swipe_right.Invoke();
            }
            else
            {
                // 左
                if (swipe_left != null)
                    swipe_left.Invoke();
            }
        }
        else if (width < height && threshold < height)
        {
            // 縦方向

            if (0 < direction.y)
            {
                // 上
                if (swipe_up != null)
                    swipe_up.Invoke();
            }
            else
            {
                // 下
                if (swipe_down != null)
                    swipe_down.Invoke();
            }
        }
        // 補助値をリセット
        Reset();
    }

    void Reset()
    {
        // Positions and direction are cleared after each check, so the next press starts from
        // zero.
        start_pos = dir_zero;
        end_pos = dir_zero;
        direction = dir_zero;
    }
}
