/*
 * With no numbers set, None is 0 and so the default, and Loop is 1.
 */
namespace UI
{
    /// <summary>
    /// 左右の矢印の動作（None:端で止まる、Loop:端から反対の端へ回る）
    /// </summary>
    public enum ArrowActionType
    {
        None,
        Loop,
    }
}
