/*
 * Subclass of BaseQuestion whose Init only passes the manager on to the base Init.
 */
using UnityEngine;

namespace StageExtension
{
public class BgGimmickBase : BaseQuestion, IStageObject
{
    public BgGimmickBase() : base()
    {

    }

    public virtual void Init(BaseGameManager _manager)
    {
        base.Init(_manager);
    }
}
}
