/*
 * Plays the game's music and sound effects from six AudioSource components on one object that
 * survives scene loads. The first three sources loop background music, wind and magma, and the
 * last three play one-shot effects in turn. Start must run before any play call, because it reads
 * the music and sound on/off flags from GameData and assigns the sources. Afterwards
 * HandleGameDataChangeEvent keeps those flags current. Each source's volume is the user volume
 * times a fixed per-source scaler.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first copy in Awake; later copies are destroyed before they can overwrite it.
    /// </summary>
    public static AudioManager Instance;

    public AudioClip bgm_MainPanel;
    public AudioClip bgm_game;

    public AudioClip wind_down;

    public AudioClip wind_up;

    public AudioClip magma;

    public AudioClip clickBtn;

    public AudioClip get_coin;

    public AudioClip gold2;

    public AudioClip jump;

    public AudioClip get_tool;

    public AudioClip heartRevive;

    public AudioClip death;

    /// <summary>
    /// Only read in Start, where it is clamped to 0..1 before scaling.
    /// </summary>
    public float backgroundMusicVolume;
    /// <summary>
    /// Clamped only in Start; ChangeSoundVolum stores its value unclamped, and PlaySoundEffect
    /// multiplies it into every effect's volume.
    /// </summary>
    public float soundEffectsVolume;

    AudioSource backgroundAudio;
    AudioSource windAudio;
    AudioSource magmaAudio;
    AudioSource[] soundEffectsAudio;
    /// <summary>
    /// Index of the one-shot source the next effect uses; it wraps modulo the array length, so the
    /// fourth effect in a row reuses the first source and cuts off whatever it was still playing.
    /// </summary>
    int nextSoundEffectsAudioIndex;

    /// <summary>
    /// Per-source multipliers on the user volume, e.g. a sound volume of 1 gives wind 0.5 and magma
    /// 0.14.
    /// </summary>
    private float bgMusicDefaultScaler = 0.5f;
    private float windAudioDefaultScaler = 0.5f;
    private float magmaAudioDefaultScaler = 0.14f;
    private float soundAudioDefaultScaler = 1.4f;

    //是否可以播放声音
    bool isCanPlayMusic = false;
    bool isCanPlaySound = false;

    public AudioSource BackMusicAudio
    {
        get { return backgroundAudio; }
    }

    public void Awake()
    {
        // Kept alive across scene loads, so the copy that a reloaded scene brings is destroyed and
        // Instance keeps pointing to the first one.
        if (Instance != null && Instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(this.gameObject);
    }

    public void Start()
    {
        Init();

        // The handler touches windAudio and magmaAudio, which are only assigned by the lines
        // below.
        GameData.Instance.GameDataChangeEvent += HandleGameDataChangeEvent;


        // Roles follow component order on this object: 0 music, 1 wind, 2 magma, 3 to 5 effects;
        // fewer than six components throws here.
        AudioSource[] audioSources = transform.GetComponents<AudioSource>();
        backgroundAudio = audioSources[0];
        windAudio = audioSources[1];
        magmaAudio = audioSources[2];
        soundEffectsAudio = new AudioSource[3];
        soundEffectsAudio[0] = audioSources[3];
        soundEffectsAudio[1] = audioSources[4];
        soundEffectsAudio[2] = audioSources[5];

        this.backgroundAudio.loop = true;
        // E.g. backgroundMusicVolume 0.8 gives 0.8 × 0.5 = 0.4; 1.3 is clamped to 1 first, giving
        // 0.5.
        this.backgroundAudio.volume = Mathf.Clamp01(backgroundMusicVolume) * bgMusicDefaultScaler;
        this.windAudio.loop = true;
        this.windAudio.volume = Mathf.Clamp01(soundEffectsVolume) * windAudioDefaultScaler;
        this.magmaAudio.loop = true;
        this.magmaAudio.volume = Mathf.Clamp01(soundEffectsVolume) * magmaAudioDefaultScaler;
        this.soundEffectsAudio[0].volume = Mathf.Clamp01(soundEffectsVolume) * soundAudioDefaultScaler;
        this.soundEffectsAudio[1].volume = Mathf.Clamp01(soundEffectsVolume) * soundAudioDefaultScaler;
    }
    void Init()
    {
        isCanPlayMusic = GameData.Instance.IsCanPlayBgm;
        isCanPlaySound = GameData.Instance.IsCanPlaySounEffect;
    }

    /// <summary>
    /// 播放背景音乐
    /// </summary>
    public void PlayBackgroundMusic()
    {

        if (isCanPlayMusic)
        {
            backgroundAudio.Play();
        } else
        {
            backgroundAudio.Pause();
        }
    }

    /// <summary>
    /// 切换背景音乐
    /// </summary>
    /// <param name="typeIndex"></param>
    /// <param name="isNeedPlay"></param>
    public void ChangeBGM(int typeIndex, bool isNeedPlay)
    {
        // Any typeIndex other than 1 or 2 keeps the current clip, and that clip can still be
        // started below.
        switch (typeIndex)
        {
            case 1:
                backgroundAudio.clip = bgm_MainPanel;
                break;
            case 2:
                backgroundAudio.clip = bgm_game;
                break;
        }

        if (isNeedPlay && isCanPlayMusic)
        {
            backgroundAudio.Play();
        }
    }
    /// <summary>
    /// 设置声音大小
    /// </summary>
    /// <param name="value"></param>
    public void ChangeSoundVolum(float value)
    {
        // Value is expected in 0..1 and is not clamped here; e.g. 0.5 gives effects 0.7, wind 0.25
        // and magma 0.07.
        soundEffectsAudio[0].volume = value * soundAudioDefaultScaler;
        soundEffectsAudio[1].volume = value * soundAudioDefaultScaler;
        soundEffectsVolume = value;
        windAudio.volume = value * windAudioDefaultScaler;
        magmaAudio.volume = value * magmaAudioDefaultScaler;
    }
    /// <summary>
    /// 设置音乐大小
    /// </summary>
    /// <param name="value"></param>
    public void ChangeMusicVolum(float value)
    {
        // E.g. 0.6 gives a source volume of 0.3; backgroundMusicVolume itself is not changed.
        backgroundAudio.volume = value * bgMusicDefaultScaler;
    }
    /// <summary>
    /// 播放音效
    /// </summary>
    /// <param name="soundEffect"></param>
    public void PlaySoundEffect(SoundEffects soundEffect)
    {

        // When effects are off, the call returns before the rotation index moves.
        if (!isCanPlaySound)
        {
            return;
        }

        // Pitch is always 1 here; an enum value without a case leaves clip null.
        AudioClip clip = null;
        float pitch = 1f;
        float clipVolume = 1;
        switch (soundEffect)
        {
            case SoundEffects.ClickBtn:
                clip = clickBtn;
                // Final volume is clipVolume × soundEffectsVolume × 1.4, e.g. 0.4 × 1 × 1.4 = 0.56
                // for a click.
                clipVolume = 0.4f;
                break;
            case SoundEffects.Get_Coin:
                clip = get_coin;
                clipVolume = 0.8f;
                break;
            case SoundEffects.Gold2:
                clip = gold2;
                break;
            case SoundEffects.Jump:
                clip = jump;
                clipVolume = 0.08f;
                break;
            case SoundEffects.Magma:
                clip = magma;
                break;
            case SoundEffects.Wind_Down:
                clip = wind_down;
                break;
            case SoundEffects.Wind_Up:
                clip = wind_up;
                break;
            case SoundEffects.GetTool:
                clip = get_tool;
                clipVolume = 0.34f;
                break;
            case SoundEffects.HeartRevive:
                clip = heartRevive;
                break;
            case SoundEffects.Death:
                clip = death;
                break;
        }


        this.soundEffectsAudio[nextSoundEffectsAudioIndex].pitch = pitch;
        this.soundEffectsAudio[nextSoundEffectsAudioIndex].clip = clip;
        this.soundEffectsAudio[nextSoundEffectsAudioIndex].volume = clipVolume * soundEffectsVolume * soundAudioDefaultScaler;
        this.soundEffectsAudio[nextSoundEffectsAudioIndex].Play();
        // With three sources the index runs 0, 1, 2, 0, …
        nextSoundEffectsAudioIndex = (nextSoundEffectsAudioIndex + 1) % this.soundEffectsAudio.Length;
    }

    //播放特殊BGM<风井  岩浆>
    public void PlaySpecialBGM(SoundEffects soundEffect, bool playState)
    {
        // Only starting is skipped while sound is off; pausing always goes through.
        if (!isCanPlaySound && playState)
        {
            return;
        }

        // Enum values other than these three do nothing here.
        switch (soundEffect)
        {
            case SoundEffects.Magma:
                if (playState)
                {
                    magmaAudio.clip = magma;
                    magmaAudio.Play();
                } else
                {
                    magmaAudio.Pause();
                }
                break;
            case SoundEffects.Wind_Down:
                if (playState)
                {
                    // Wind_Down and Wind_Up share windAudio, so starting one replaces the other.
                    windAudio.clip = wind_down;
                    windAudio.Play();
                } else
                {
                    windAudio.Pause();
                }
                break;
            case SoundEffects.Wind_Up:
                if (playState)
                {
                    windAudio.clip = wind_up;
                    windAudio.Play();
                } else
                {
                    windAudio.Pause();
                }
                break;
        }

    }
    /// <summary>
    /// 状态改变 数据处理
    /// </summary>
    /// <param name="type"></param>
    public void HandleGameDataChangeEvent(GameDataType type)
    {
        // A music change starts or pauses the background source at once. A sound change mutes the
        // two looping sources rather than pausing them, so they keep their place and become
        // audible again when re-enabled. One-shot effects are only gated by isCanPlaySound.
        if (type == GameDataType.Music)
        {
            isCanPlayMusic = GameData.Instance.IsCanPlayBgm;
            PlayBackgroundMusic();
        } else if (type == GameDataType.Sound)
        {
            isCanPlaySound = GameData.Instance.IsCanPlaySounEffect;
            windAudio.mute = !isCanPlaySound;
            magmaAudio.mute = !isCanPlaySound;
        }
    }

}
