/*
 * A scene-persistent volume panel. On Awake it loads global, BGM and SE volumes from PlayerPrefs
 * (default 1), applies them to AudioController and sets the sliders to match. Slider changes apply
 * live, while Hide saves all three values and updates the playing music track. Show and Hide
 * toggle the canvas and notify listeners, which EventInit clears.
 */
using UnityEngine;
using UnityEngine.UI;

using System;

//サウンド音量調整
public class UGUISoundVolume : Singleton<UGUISoundVolume>
{
    [SerializeField] private Canvas self;
    [SerializeField] private Slider global;
    [SerializeField] private Slider bgm;
    [SerializeField] private Slider se;

    private Action showEvent;
    private Action hideEvent;
    public event Action OnShow
    {
        add { showEvent += value; }
        remove { showEvent -= value; }
    }
    public event Action OnHide
    {
        add { hideEvent += value; }
        remove { hideEvent -= value; }
    }

    private void Awake()
    {
        // When CheckInstance fails, this instance is neither kept across loads nor initialized.
        if (!CheckInstance()) return;
        DontDestroyOnLoad(this);

        Init();
    }

    //初期設定
    private void Init()
    {
        float globalval = PlayerPrefs.GetFloat("global_volume", 1);
        float bgmval = PlayerPrefs.GetFloat("bgm_volume", 1);
        float seval = PlayerPrefs.GetFloat("se_volume", 1);

        AudioController.SetGlobalVolume(globalval);
        AudioController.SetCategoryVolume("BGM", bgmval);
        AudioController.SetCategoryVolume("SE", seval);
        // The SE value also drives the StageSE category, so both always share one slider.
        AudioController.SetCategoryVolume("StageSE", seval);

        this.global.value = globalval;
        this.bgm.value = bgmval;
        this.se.value = seval;
    }

    public void EventInit()
    {
        // Drops every show and hide subscriber at once.
        showEvent = null;
        hideEvent = null;
    }

    public void Show()
    {
        AudioController.Play("btn");
        self.enabled = true;
        if (showEvent != null)
            showEvent();
    }

    public void Hide()
    {
        AudioController.Play("btn");
        DataSave();
        self.enabled = false;
        if (hideEvent != null)
            hideEvent();
    }

    //データ保存
    private void DataSave()
    {
        PlayerPrefs.SetFloat("global_volume", global.value);
        PlayerPrefs.SetFloat("bgm_volume", bgm.value);
        PlayerPrefs.SetFloat("se_volume", se.value);

        // The current track's own volume is also set to the BGM slider value, on top of the
        // category volume.
        BGMVolumeUpdate();
    }
     
    public void OnGlobalVolChanged()
    {
        AudioController.SetGlobalVolume(global.value);
    }
    public void OnBGMVolChanged()
    {
        AudioController.SetCategoryVolume("BGM", bgm.value);
    }
    public void OnSEVolChanged()
    {
        AudioController.SetCategoryVolume("SE", se.value);
        // StageSE follows the SE slider, as it does in Init.
        AudioController.SetCategoryVolume("StageSE", se.value);
    }

    private void BGMVolumeUpdate()
    {
        AudioObject music = AudioController.GetCurrentMusic();
        if (music != null)
        {
            music.volume = bgm.value;
        }
    }

    public void OnSEPlay()
    {
        AudioController.Play("btn");
    }
}
