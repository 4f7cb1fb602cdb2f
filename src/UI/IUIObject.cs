/*
 * Declares only Init, through which a UI part gets the BaseGameManager.
 */
namespace UI
{
    /// <summary>
    /// ステージのUI部品。UIManagerがステージ開始時にInitを呼ぶ
    /// </summary>
    public interface IUIObject
    {
        void Init(BaseGameManager _manager);
    }
}
