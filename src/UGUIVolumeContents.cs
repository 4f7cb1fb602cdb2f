/*
 * A single volume slider. On change, it applies its value to the global, BGM or SE volume chosen
 * by soundtype and writes it straight to PlayerPrefs under the same keys UGUISoundVolume reads. SE
 * also sets the StageSE category.
 */
using UnityEngine;
using UnityEngine.UI;

public class UGUIVolumeContents : MonoBehaviour
{
    private enum SoundType
    {
        GLOBAL, BGM, SE
    }

    [SerializeField] private SoundType soundtype;
    [SerializeField] private Slider volume;

    private string savetag;

    public float Volume
    {
        get { return volume.value; }
        set { volume.value = value; }
    }

    public void OnChanged()
    {
        if (soundtype == SoundType.GLOBAL)
        {
            savetag = "global_volume";
            AudioController.SetGlobalVolume(volume.value);
        }
        else if (soundtype == SoundType.BGM)
        {
            savetag = "bgm_volume";
            AudioController.SetCategoryVolume("BGM", volume.value);
        }
        else if (soundtype == SoundType.SE)
        {
            savetag = "se_volume";
            AudioController.SetCategoryVolume("SE", volume.value);
            AudioController.SetCategoryVolume("StageSE", volume.value);
        }

        PlayerPrefs.SetFloat(savetag, volume.value);
    }
}
