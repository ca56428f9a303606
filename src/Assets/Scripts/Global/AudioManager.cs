/*
 * Plays music, one-shot effects and voice lines through three AudioSources on a single lazily
 * created object that persists across scenes. The static path strings name Resources clips, which
 * InitSound loads into a shared pool. Every effect and voice call passes through CanPlay, which
 * applies the mute flag, the saved sound volume and a per-path minimum interval. Music can fade in
 * over unscaled time; effect and voice volume is set at each call, so a changed setting affects
 * only later sounds.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 音乐与音效：背景音乐一个声道（循环），音效一个声道，少女/指引语音一个声道（可停止）
/// 音量开关保存在 GameRunningData 的 musicVolume / soundVolume（设置界面修改）
/// </summary>
public class AudioManager : MonoBehaviour
{
    #region 音效路径
    public static string ClickFilePath = "Sound/UI/Click";
    public static string SelectFilePath = "Sound/UI/Select";
    public static string BackFilePath = "Sound/UI/Back";
    public static string OpenFilePath = "Sound/UI/Open";
    public static string CloseDoorFilePath = "Sound/UI/CloseDoor";
    public static string Switch1FilePath = "Sound/UI/Switch1";
    public static string PlayFilePath = "Sound/UI/Play";
    public static string GoldAddFilePath = "Sound/UI/GoldAdd";
    public static string GainGemsFilePath = "Sound/UI/GainGems";
    public static string PowerAddFilePath = "Sound/UI/PowerAdd";
    public static string LevelUpFilePath = "Sound/UI/LevelUp";
    public static string StarFilePath = "Sound/UI/Star";
    public static string StarUpFilePath = "Sound/UI/StarUp";
    public static string EvoultionSuccessFilePath = "Sound/UI/EvoultionSuccess";
    public static string CharacterOnFilePath = "Sound/UI/CharacterOn";
    public static string CharacterOffFilePath = "Sound/UI/CharacterOff";
    public static string GameWinFilePath = "Sound/Battle/GameWin";
    public static string GameLoseFilePath = "Sound/Battle/GameLose";
    public static string GoFilePath = "Sound/Battle/Go";
    public static string ChangeWeaponFilePath = "Sound/Battle/ChangeWeapon";
    public static string changeWeaponAmmoSound = "Sound/Battle/ChangeWeaponAmmo";
    public static string healFilePath = "Sound/Battle/Heal";
    public static string ResurrectionFilePath = "Sound/Battle/Resurrection";
    public static string Breaking_NormalexplodeSoundFilePath = "Sound/Battle/Breaking_Normalexplode";

    public static string LogoBgMusicFilePath = "Sound/Music/LogoBg";
    public static string MenuBgMusicFilePath = "Sound/Music/MenuBg";
    public static string[] BattleBgMusicFilePath = new string[] { "Sound/Music/BattleBg1", "Sound/Music/BattleBg2", "Sound/Music/BattleBg3" };
    public static string BossFilePath = "Sound/Music/Boss";
    public static string EndlessBossFilePath = "Sound/Music/EndlessBoss";

    //少女提示语音
    public static string[] GirlTip1001_1002 = new string[] { "Sound/GirlTip/1001", "Sound/GirlTip/1002" };
    public static string GirlTip1024 = "Sound/GirlTip/1024";
    public static string GirlTip1025 = "Sound/GirlTip/1025";
    public static string GirlTip2037 = "Sound/GirlTip/2037";
    #endregion

    /// <summary>加载场景时静音（不播放音效）</summary>
    public static bool MuteFlag;
    /// <summary>已加载的声音</summary>
    public static Dictionary<string, AudioClip> AudioClipPool = new Dictionary<string, AudioClip>();

    private static AudioManager m_pIns;
    /// <summary>
    /// First access creates the object. AddComponent runs Awake immediately, so the three sources
    /// exist before the instance is returned, and static calls like PlaySound create it on demand.
    /// </summary>
    public static AudioManager Instance
    {
        get
        {
            if (m_pIns == null)
            {
                GameObject obj = new GameObject("AudioManager");
                // Kept across scene loads so the music keeps playing.
                DontDestroyOnLoad(obj);
                m_pIns = obj.AddComponent<AudioManager>();
            }
            return m_pIns;
        }
    }

    public string currMusicPath;
    private AudioSource musicSource;
    private AudioSource soundSource;
    private AudioSource voiceSource;
    /// <summary>
    /// Volume units per second, equal to 1 / fadeTime; 0 disables the fade.
    /// </summary>
    private float musicFadeSpeed;
    //每个音效上次播放的时间
    private Dictionary<string, float> lastPlayTime = new Dictionary<string, float>();

    void Awake()
    {
        musicSource = gameObject.AddComponent<AudioSource>();
        // Only the music source loops; effects use PlayOneShot, and voice plays its clip once.
        musicSource.loop = true;
        soundSource = gameObject.AddComponent<AudioSource>();
        voiceSource = gameObject.AddComponent<AudioSource>();
    }

    void Update()
    {
        //背景音乐淡入
        if (musicFadeSpeed > 0f && musicSource.volume < GameRunningData.Instance.musicVolume)
        {
            // Volume rises at a fixed rate: fadeTime 2 gives 0.5 per second, so a setting of 1 is
            // reached in 2 s but a setting of 0.5 in 1 s. Unscaled time keeps the fade moving
            // while the game is paused.
            musicSource.volume = Mathf.MoveTowards(musicSource.volume, GameRunningData.Instance.musicVolume, musicFadeSpeed * Time.unscaledDeltaTime);
        }
    }

    /// <summary>加载声音并放入 AudioClipPool</summary>
    public static AudioClip InitSound(string path)
    {
        AudioClip clip;
        // A cached null, from a failed load or a destroyed clip, is loaded again, so a missing
        // clip is looked up on every call.
        if (!AudioClipPool.TryGetValue(path, out clip) || clip == null)
        {
            clip = Resources.Load<AudioClip>(path);
            AudioClipPool[path] = clip;
        }
        return clip;
    }

    /// <summary>
    /// 播放背景音乐（循环）
    /// </summary>
    /// <param name="fadeTime">淡入时间（秒），0 为立即以设置的音量播放</param>
    public void PlayMusic(string path, float fadeTime)
    {
        // Requesting the current track while it plays does nothing, so screens can ask for their
        // music repeatedly without restarting it.
        if (string.IsNullOrEmpty(path) || (path == currMusicPath && musicSource.isPlaying))
            return;
        currMusicPath = path;
        musicSource.clip = InitSound(path);
        // With a fade, volume starts at 0 and Update raises it; with fadeTime 0 the saved volume
        // applies at once.
        musicFadeSpeed = fadeTime > 0f ? 1f / fadeTime : 0f;
        musicSource.volume = fadeTime > 0f ? 0f : GameRunningData.Instance.musicVolume;
        musicSource.Play();
    }

    public void PauseMusic(bool pause)
    {
        if (pause)
            musicSource.Pause();
        else
            musicSource.UnPause();
    }

    /// <summary>设置界面：音乐开关</summary>
    public void UpdateMusicVolume(float volume)
    {
        GameRunningData.Instance.musicVolume = volume;
        GameRunningData.Save();
        // Applied directly, which also ends a running fade, because Update only raises volume
        // while it is below the setting.
        musicSource.volume = volume;
    }

    /// <summary>设置界面：音效开关</summary>
    public void UpdateSoundVolum(float volume)
    {
        GameRunningData.Instance.soundVolume = volume;
        // No source is touched: each play computes its own volume, so only later sounds use the
        // new value.
        GameRunningData.Save();
    }

    //能否播放：静音、音效关闭、同一音效在 interval 秒内播放过 都不播放
    private static bool CanPlay(string path, float interval)
    {
        // These checks return false before any time is recorded, so a skipped sound does not delay
        // the next one.
        if (MuteFlag || string.IsNullOrEmpty(path) || GameRunningData.Instance.soundVolume <= 0f)
            return false;
        float last;
        // With interval 0.1, a sound played at 10.00 is refused at 10.05 and plays at 10.12;
        // interval 0 never refuses.
        if (Instance.lastPlayTime.TryGetValue(path, out last) && Time.realtimeSinceStartup - last < interval)
            return false;
        Instance.lastPlayTime[path] = Time.realtimeSinceStartup;
        return true;
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    /// <param name="interval">同一音效两次播放的最小间隔（秒）</param>
    /// <param name="volume">音量（乘以设置的音效音量）</param>
    public static void PlaySound(string path, float interval = 0f, float volume = 1f)
    {
        if (!CanPlay(path, interval))
            return;
        // PlayOneShot on the shared source lets effects overlap; volume 0.5 with a setting of 0.8
        // plays at 0.4.
        Instance.soundSource.PlayOneShot(InitSound(path), volume * GameRunningData.Instance.soundVolume);
    }

    /// <summary>
    /// 播放语音（少女提示、新手指引），新的语音打断上一个
    /// </summary>
    /// <returns>播放的声道，可以 Stop；没有播放时为 null</returns>
    public static AudioSource PlaySound2(string path, float interval = 0f, float volume = 1f)
    {
        if (!CanPlay(path, interval))
            return null;
        AudioSource source = Instance.voiceSource;
        // Stopping first makes each new voice line cut off the previous one.
        source.Stop();
        source.clip = InitSound(path);
        source.volume = volume * GameRunningData.Instance.soundVolume;
        source.Play();
        // The caller may keep this source to Stop it, but a later PlaySound2 reuses the same
        // source for another line.
        return source;
    }
}
