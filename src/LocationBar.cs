/*
 * Shows the current background's name in a label when the UI is initialised.
 */
using UnityEngine;

public class LocationBar : MonoBehaviour, UI.IUIObject
{
    [SerializeField] private UILabel label = null;

    public void Init(BaseGameManager _manager)
    {
        label.text = _manager.GetBgObj.GetBgName;
    }
}
