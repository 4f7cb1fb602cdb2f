/*
 * Shows the current stage number, as label text, as a sprite from a list or as user-supplied text,
 * depending on labeltype.
 */
using System.Collections.Generic;

using UnityEngine;

public class UIStageNumber : MonoBehaviour, UI.IUIObject
{
    [SerializeField]
    private UILabel         number_label;

    [SerializeField]
    private UI2DSprite       number_sprite;

    public enum     LabelType
    {
        LABEL,
        SPRITE,
        USER
    }

    [SerializeField]
    private LabelType       labeltype;

    [SerializeField]
    private List<string>    labels;

    [Malee.Reorderable]
    [SerializeField]
    private StageExtension.SpriteList   sprites;

    public void Init(BaseGameManager _manager)
    {
        int stageid = SceneMerge.GetActiveSceneID();

        if(labeltype == LabelType.LABEL)
        {
            number_label.text = stageid.ToString();
        }
        else if(labeltype == LabelType.SPRITE)
        {
            // The sprite list is zero-based. For example, stage 1 shows sprites[0]. A stage beyond
            // the list leaves the sprite unchanged.
            if(sprites.Count > (stageid-1))
            {
                number_sprite.sprite2D = sprites[(stageid-1)];
            }
        }
        else if(labeltype == LabelType.USER)
        {
            // labels is indexed by stageid as it is. For example, stage 2 shows labels[2].
            number_label.text = labels[stageid];
        }
    }
}
