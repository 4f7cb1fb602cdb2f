/*
 * Declares only Init, through which a stage object gets the BaseGameManager.
 */
namespace StageExtension
{
    /// <summary>
    /// ステージのオブジェクト。StageBehavior.Initが子の全てに対してInitを呼ぶ
    /// </summary>
    public interface IStageObject
    {
        void Init(BaseGameManager _manager);
    }
}
