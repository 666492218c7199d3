/*
 * Runs the settings panel, with a slider and an on/off icon for sound effects and another pair for
 * music. Every press, drag or hover on a slider bar funnels into ChangeVolum, which keeps the
 * toggle consistent with the slider. A value of 0 switches the channel off, and a value above 0
 * switches it on. The toggle methods remember the last non-zero slider value, so switching back on
 * restores it. The on/off flags are stored in GameData, and volumes are sent to AudioManager. A
 * restore-purchase button forwards to GameBridge.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SetPanel : MonoBehaviour
{
    public GameObject sliderBar_sound;
    public GameObject sliderBar_music;
    public UISlider volumSlider_sound;
    public UISlider volumSlider_music;
    public UISprite soundSprite;
    public UISprite musicSprite;

    /// <summary>
    /// These mirror GameData's on/off flags. They are read once in Start and written back by the
    /// toggle methods.
    /// </summary>
    private bool isCanPlayMusic;
    private bool isCanPlaySound;

    /// <summary>
    /// The last non-zero volume per channel, restored when the channel is switched back on. It
    /// starts at 1 and is replaced in Start by AudioManager's stored volumes.
    /// </summary>
    private float currentSoundValue = 1;
    private float currentMusicValue = 1;

    public TweenScale bgTweenScale;

    public GameObject restoreBtnObj;

    private void Start()
    {
        // On Android the two icons are shifted down and the restore-purchase button is hidden.
        if (Application.platform == RuntimePlatform.Android)
        {
            soundSprite.transform.localPosition -= Vector3.up * 37;
            musicSprite.transform.localPosition -= Vector3.up * 49;
            restoreBtnObj.SetActive(false);
        }
        // Listeners are added in Start, not OnEnable, so they are attached once for the panel's
        // lifetime and never removed.
        UIEventListener.Get(sliderBar_sound).onPress += HandleSoundSliderPress;
        UIEventListener.Get(sliderBar_sound).onDragStart += HandleSoundSliderDragStart;
        UIEventListener.Get(sliderBar_sound).onDrag += HandleSoundSliderDrag;
        UIEventListener.Get(sliderBar_sound).onHover += HandleSoundSliderHover;

        UIEventListener.Get(sliderBar_music).onPress += HandleMusicSliderPress;
        UIEventListener.Get(sliderBar_music).onDragStart += HandleMusicSliderDragStart;
        UIEventListener.Get(sliderBar_music).onDrag += HandleMusicSliderDrag;
        UIEventListener.Get(sliderBar_music).onHover += HandleMusicSliderHover;

        isCanPlayMusic = GameData.Instance.IsCanPlayBgm;
        isCanPlaySound = GameData.Instance.IsCanPlaySounEffect;
        UpdateSoundIcon(isCanPlaySound);
        UpdateMusicIcon(isCanPlayMusic);

        currentSoundValue = AudioManager.Instance.soundEffectsVolume;
        currentMusicValue = AudioManager.Instance.backgroundMusicVolume;
        UpdateSoundSlider(currentSoundValue);
        UpdateMusicSlider(currentMusicValue);
    }

    private void Update()
    {

    }

    private void OnEnable()
    {
        bgTweenScale.ResetToBeginning();
        bgTweenScale.PlayForward();
    }

    private void OnDisable()
    {

    }

    #region 拖动SliderBar事件
    /// <summary>
    /// sound Press事件
    /// </summary>
    /// <param name="obj">触发对象</param>
    /// <param name="isPressed">按下或抬起</param>
    public void HandleSoundSliderPress(GameObject obj, bool isPressed)
    {
        ChangeVolum(1);
    }

    public void HandleSoundSliderDrag(GameObject obj, Vector2 delta)
    {
        ChangeVolum(1);
    }

    public void HandleSoundSliderDragStart(GameObject obj)
    {
        ChangeVolum(1);
    }

    public void HandleSoundSliderHover(GameObject obj, bool isOver)
    {
        ChangeVolum(1);
    }

    public void HandleMusicSliderPress(GameObject obj, bool isPressed)
    {
        ChangeVolum(2);
    }

    public void HandleMusicSliderDrag(GameObject obj, Vector2 delta)
    {
        ChangeVolum(2);
    }

    public void HandleMusicSliderDragStart(GameObject obj)
    {
        ChangeVolum(2);
    }
    public void HandleMusicSliderHover(GameObject obj, bool isOver)
    {
        ChangeVolum(2);
    }

    /// <summary>
    /// Type 1 means sound, and any other value means music. For example, dragging the sound slider
    /// to 0 while sound is on calls OnClickSoundBtn, which turns it off. That keeps the remembered
    /// value, because a zero slider is not saved. Dragging it to 0.4 while off first stores 0.4,
    /// and the toggle then turns sound on at 0.4. In every case the raw slider value is finally
    /// passed to AudioManager.
    /// </summary>
    private void ChangeVolum(int type)
    {
        switch (type)
        {
            case 1:
                float temp = volumSlider_sound.value;
                if (temp == 0)
                {
                    if (isCanPlaySound)
                    {
                        OnClickSoundBtn();
                    }
                }
                else
                {
                    currentSoundValue = temp;
                    if (!isCanPlaySound)
                    {
                        OnClickSoundBtn();
                    }
                }
                AudioManager.Instance.ChangeSoundVolum(temp);
                break;
            default:
                float temp2 = volumSlider_music.value;
                if (temp2 == 0)
                {
                    if (isCanPlayMusic)
                    {
                        OnClickMusicBtn();
                    }
                }
                else
                {
                    currentMusicValue = temp2;
                    if (!isCanPlayMusic)
                    {
                        OnClickMusicBtn();
                    }
                }
                AudioManager.Instance.ChangeMusicVolum(temp2);
                break;
        }
    }
    #endregion

    //点击关闭按钮
    public void OnClickCloseBtn()
    {
        UIManager.Instance.ShowHidePanel("SetPanel",false,3);
    }

    //音乐开关
    public void OnClickMusicBtn()
    {
        AudioManager.Instance.PlaySoundEffect(SoundEffects.ClickBtn);
        isCanPlayMusic = !isCanPlayMusic;
        
        if (isCanPlayMusic)
        {
            volumSlider_music.value = currentMusicValue;
            AudioManager.Instance.ChangeMusicVolum(currentMusicValue);
        }
        else
        {
            // A zero slider value is not saved, so the previous non-zero volume survives for the
            // next switch-on.
            currentMusicValue = volumSlider_music.value > 0 ? volumSlider_music.value : currentMusicValue;
            volumSlider_music.value = 0;
        }
        // The new state is persisted through GameData, which is where Start reads it on the next
        // load.
        GameData.Instance.IsCanPlayBgm = isCanPlayMusic;
        UpdateMusicIcon(isCanPlayMusic);
    }

    //音效开关
    public void OnClickSoundBtn()
    {
        AudioManager.Instance.PlaySoundEffect(SoundEffects.ClickBtn);
        isCanPlaySound = !isCanPlaySound;
        
        if (isCanPlaySound)
        {
            volumSlider_sound.value = currentSoundValue;
            AudioManager.Instance.ChangeSoundVolum(currentSoundValue);
        }
        else
        {
            // This works the same as the music toggle: only a non-zero slider value replaces the
            // remembered sound volume.
            currentSoundValue = volumSlider_sound.value > 0 ? volumSlider_sound.value : currentSoundValue;
            volumSlider_sound.value = 0;
            
        }
        GameData.Instance.IsCanPlaySounEffect = isCanPlaySound;
        UpdateSoundIcon(isCanPlaySound);
    }


    /// <summary>
    /// 更新sound图标
    /// </summary>
    /// <param name="isSoundOpen"></param>
    private void UpdateSoundIcon(bool isSoundOpen)
    {
        soundSprite.spriteName = isSoundOpen ? "setPanel_open": "setPanel_close";
    }

    /// <summary>
    /// 更新Music图标
    /// </summary>
    /// <param name="isMusicOpen"></param>
    private void UpdateMusicIcon(bool isMusicOpen)
    {
        musicSprite.spriteName = isMusicOpen ? "setPanel_musicOpen" : "setPanel_musicClose";
    }

    private void UpdateSoundSlider(float value)
    {
        volumSlider_sound.value = value;
    }

    private void UpdateMusicSlider(float value)
    {
        volumSlider_music.value = value;
    }


    public void OnClickRestoreBuyBtn()
    {
        AudioManager.Instance.PlaySoundEffect(SoundEffects.ClickBtn);
        GameBridge.Instance.OnRestoreBuy();
        GameBridge.Instance.OnClickTriggerEvent("G_点击恢复购买",string.Empty);
    }
}
