/*
 * Central sound-effect player, reached through a lazily cached scene lookup. Awake loads clips
 * from Resources into a table indexed by E_SOUND and into per-hand arrays of voice variants, and
 * takes a looping AudioSource from a child object. One-shot requests play on this object's
 * AudioSource or on one the caller passes. Hand results from Jokbo pick a random variant, and Play
 * and Stop drive the single looping source. Every playing path checks SettingData.SE, so turning
 * effects off silences new sounds while Stop still works.
 */
using UnityEngine;

public class GameSoundManager : MonoBehaviour
{
    /// <summary>
    /// Indexed by the integer value of E_SOUND. Awake sizes it to SND_MAX and fills only the slots
    /// it names, so every other index holds null.
    /// </summary>
    [HideInInspector]
    public AudioClip[] snd;

    /// <summary>
    /// Cached result of the scene lookup done by instance.
    /// </summary>
    private static GameSoundManager m_instance;
    /// <summary>
    /// Separate AudioSource reserved for the one looping clip started by Play; Awake takes it from
    /// the child named loopsound.
    /// </summary>
    private AudioSource LoopAS;

    /// <summary>
    /// Searches the scene only while the cache is empty or points to a destroyed object, because a
    /// destroyed Unity object compares as false. Returns null if no GameSoundManager exists in the
    /// scene.
    /// </summary>
    public static GameSoundManager instance
    {
        get
        {
            if (!m_instance)
            {

                m_instance = FindObjectOfType(typeof(GameSoundManager)) as GameSoundManager;

            }

            return m_instance;
        }
    }

    /// <summary>
    /// Voice variants for each hand type. Each declared size (three or four) matches the number of
    /// slots Awake loads, and PlayRandomSound picks from the whole array.
    /// </summary>
    [HideInInspector]
    public AudioClip[] snd_Single = new AudioClip[3];
    [HideInInspector]
    public AudioClip[] snd_Pair = new AudioClip[4];
    [HideInInspector]
    public AudioClip[] snd_Triple = new AudioClip[4];
    [HideInInspector]
    public AudioClip[] snd_Straight = new AudioClip[3];
    [HideInInspector]
    public AudioClip[] snd_Flush = new AudioClip[3];
    [HideInInspector]
    public AudioClip[] snd_FullHouse = new AudioClip[3];
    [HideInInspector]
    public AudioClip[] snd_FourCards = new AudioClip[4];
    [HideInInspector]
    public AudioClip[] snd_StaightFlush = new AudioClip[3];
    [HideInInspector]
    public AudioClip[] snd_Pass = new AudioClip[3];

    /// <summary>
    /// Must run before any play call, because every method reads snd or LoopAS. Resources.Load
    /// takes paths relative to a Resources folder, without the file extension, and yields null for
    /// a missing asset.
    /// </summary>
    void Awake()
    {
        snd = new AudioClip[(int)E_SOUND.SND_MAX];
        snd[(int)E_SOUND.SND_PAI_CREATE] = Resources.Load<AudioClip>("Sound/0 타일 분출 시 - 패 생성");
        snd[(int)E_SOUND.SND_PAI_DROP] = Resources.Load<AudioClip>("Sound/ingame/타일착지3");
        snd[(int)E_SOUND.SND_PAI_TAKE_OUT] = Resources.Load<AudioClip>("Sound/ingame/타일착지1");
        snd[(int)E_SOUND.SND_MY_TURN] = Resources.Load<AudioClip>("Sound/ingame/턴알림");
        snd[(int)E_SOUND.SND_5SEC_COUNT] = Resources.Load<AudioClip>("Sound/ingame/5초남음(1초)");
        snd[(int)E_SOUND.SND_ONE_TILE] = Resources.Load<AudioClip>("Sound/누군가 타일이 한개 남은경우");
        snd[(int)E_SOUND.SND_BUTTON] = Resources.Load<AudioClip>("Sound/ButtonClick");
        snd[(int)E_SOUND.SND_LOSE] = Resources.Load<AudioClip>("Sound/게임졌을대");
        snd[(int)E_SOUND.SND_WIN] = Resources.Load<AudioClip>("Sound/Win");
        snd[(int)E_SOUND.SND_COUNTER] = Resources.Load<AudioClip>("Sound/CounterSec");
        snd[(int)E_SOUND.SND_EXIT_R] = Resources.Load<AudioClip>("Sound/ExitR");
        snd[(int)E_SOUND.SND_OTHER_PLAYER_IN] = Resources.Load<AudioClip>("Sound/OtherPlayerIn");
        snd[(int)E_SOUND.SND_OTHER_PLAYER_OUT] = Resources.Load<AudioClip>("Sound/OtherPlayerOut");
        snd[(int)E_SOUND.SND_TILE_SELECT] = Resources.Load<AudioClip>("Sound/ingame/타일선택");
        snd[(int)E_SOUND.SND_TILE_UNSELECT] = Resources.Load<AudioClip>("Sound/ingame/타일선택취소");
        snd[(int)E_SOUND.SND_EFECT_SUN] = Resources.Load<AudioClip>("Sound/ingame/타일착지_불_약");
        snd[(int)E_SOUND.SND_EFECT_SUN_BG] = Resources.Load<AudioClip>("Sound/ingame/타일착지_불_배경");
        snd[(int)E_SOUND.SND_EFECT_MOON] = Resources.Load<AudioClip>("Sound/ingame/타일착지_얼음_약");
        snd[(int)E_SOUND.SND_EFECT_MOON_BG] = Resources.Load<AudioClip>("Sound/ingame/타일착지_얼음_배경");
        snd[(int)E_SOUND.SND_EFECT_STAR] = Resources.Load<AudioClip>("Sound/ingame/타일착지_유성_약");
        snd[(int)E_SOUND.SND_EFECT_STAR_BG] = Resources.Load<AudioClip>("Sound/ingame/타일착지_유성_배경");
        snd[(int)E_SOUND.SND_EFECT_CLOUD] = Resources.Load<AudioClip>("Sound/ingame/타일착지_번개_약");
        snd[(int)E_SOUND.SND_EFECT_CLOUD_BG] = Resources.Load<AudioClip>("Sound/ingame/타일착지_번개_배경");
        snd[(int)E_SOUND.SND_CHARACTER_BBOBGI_DO] = Resources.Load<AudioClip>("Sound/outgame/뽑기연출");
        snd[(int)E_SOUND.SND_CHARACTER_BBOBGI_COMPLETE] = Resources.Load<AudioClip>("Sound/outgame/뽑기결과");

        snd[(int)E_SOUND.SND_CHARACTER_SHINY] = Resources.Load<AudioClip>("Sound/outgame/합성대상빛남");
        snd[(int)E_SOUND.SND_CHARACTER_PROMOTION_COMPLETE] = Resources.Load<AudioClip>("Sound/outgame/합성완료");
        snd[(int)E_SOUND.SND_CHARACTER_ABSORB] = Resources.Load<AudioClip>("Sound/outgame/합성재료흡수");
        snd[(int)E_SOUND.SND_CHARACTER_INTENSIFY_DO] = Resources.Load<AudioClip>("Sound/outgame/강화작동");
        snd[(int)E_SOUND.SND_CHARACTER_INTENSIFY_COMPLETE] = Resources.Load<AudioClip>("Sound/outgame/강화완료");
        snd[(int)E_SOUND.SND_CHARACTER_EQUIP] = Resources.Load<AudioClip>("Sound/outgame/케릭터장착");
        snd[(int)E_SOUND.SND_CHARACTER_UNEQUIP] = Resources.Load<AudioClip>("Sound/outgame/케릭터장착취소");
        snd[(int)E_SOUND.SND_LEVELUP] = Resources.Load<AudioClip>("Sound/outgame/레벨업");
        snd[(int)E_SOUND.SND_ACHIE] = Resources.Load<AudioClip>("Sound/outgame/업적달성");

        snd[(int)E_SOUND.SND_READY] = Resources.Load<AudioClip>("Sound/ingame/Ready");
        snd[(int)E_SOUND.SND_START] = Resources.Load<AudioClip>("Sound/ingame/Start");
        snd[(int)E_SOUND.SND_ALLPASS] = Resources.Load<AudioClip>("Sound/ingame/allpassA");
        snd[(int)E_SOUND.SND_ZOOMIN] = Resources.Load<AudioClip>("Sound/ingame/zoom-in");

        // Hand voices are loaded in fixed slot order. Filling fewer slots than the array size
        // would leave nulls that PlayRandomSound could pick.
        snd_Single[0] = Resources.Load<AudioClip>("Sound/Jokbo/single_A");
        snd_Single[1] = Resources.Load<AudioClip>("Sound/Jokbo/single_B");
        snd_Single[2] = Resources.Load<AudioClip>("Sound/Jokbo/single_D");

        snd_Pair[0] = Resources.Load<AudioClip>("Sound/Jokbo/pair_A");
        snd_Pair[1] = Resources.Load<AudioClip>("Sound/Jokbo/pair_B");
        snd_Pair[2] = Resources.Load<AudioClip>("Sound/Jokbo/pair_C");
        snd_Pair[3] = Resources.Load<AudioClip>("Sound/Jokbo/pair_D");

        snd_Triple[0] = Resources.Load<AudioClip>("Sound/Jokbo/Triple_A");
        snd_Triple[1] = Resources.Load<AudioClip>("Sound/Jokbo/Triple_B");
        snd_Triple[2] = Resources.Load<AudioClip>("Sound/Jokbo/Triple_C");
        snd_Triple[3] = Resources.Load<AudioClip>("Sound/Jokbo/Triple_D");

        snd_Straight[0] = Resources.Load<AudioClip>("Sound/Jokbo/Straight_A");
        snd_Straight[1] = Resources.Load<AudioClip>("Sound/Jokbo/Straight_B");
        snd_Straight[2] = Resources.Load<AudioClip>("Sound/Jokbo/Straight_D");

        snd_Flush[0] = Resources.Load<AudioClip>("Sound/Jokbo/Flush_A");
        snd_Flush[1] = Resources.Load<AudioClip>("Sound/Jokbo/Flush_B");
        snd_Flush[2] = Resources.Load<AudioClip>("Sound/Jokbo/Flush_D");

        snd_FullHouse[0] = Resources.Load<AudioClip>("Sound/Jokbo/Full House_A");
        snd_FullHouse[1] = Resources.Load<AudioClip>("Sound/Jokbo/Full House_B");
        snd_FullHouse[2] = Resources.Load<AudioClip>("Sound/Jokbo/Full House_D");

        snd_FourCards[0] = Resources.Load<AudioClip>("Sound/Jokbo/Four Card_A");
        snd_FourCards[1] = Resources.Load<AudioClip>("Sound/Jokbo/Four Card_B");
        snd_FourCards[2] = Resources.Load<AudioClip>("Sound/Jokbo/Four Card_C");
        snd_FourCards[3] = Resources.Load<AudioClip>("Sound/Jokbo/Four Card_D");

        snd_StaightFlush[0] = Resources.Load<AudioClip>("Sound/Jokbo/Straight Flush_A");
        snd_StaightFlush[1] = Resources.Load<AudioClip>("Sound/Jokbo/Straight Flush_B");
        snd_StaightFlush[2] = Resources.Load<AudioClip>("Sound/Jokbo/Straight Flush_D");

        snd_Pass[0] = Resources.Load<AudioClip>("Sound/Jokbo/pass_A");
        snd_Pass[1] = Resources.Load<AudioClip>("Sound/Jokbo/pass_B");
        snd_Pass[2] = Resources.Load<AudioClip>("Sound/Jokbo/pass_D");

        // Requires a child named loopsound that carries an AudioSource. Without it FindChild
        // returns null and the GetComponent call on it throws.
        LoopAS = transform.FindChild("loopsound").GetComponent<AudioSource>();
    }

    /// <summary>
    /// Both click helpers use PlayOneShot, so rapid clicks overlap rather than restart a clip. They
    /// index the table directly, without the SND_PASS check in PlayOneShot.
    /// </summary>
    public void PlayExitRButtonClick()
    {
        if (!SettingData.SE) return;
        this.audio.PlayOneShot(snd[(int)E_SOUND.SND_EXIT_R]);
    }
    public void PlayButtonClick()
    {
        if (!SettingData.SE) return;
        this.audio.PlayOneShot(snd[(int)E_SOUND.SND_BUTTON]);
    }

    /// <summary>
    /// SND_PASS goes to a random clip from snd_Pass, because Awake loads nothing into snd at that
    /// index. Every other value plays its table slot on this object's AudioSource.
    /// </summary>
    public void PlayOneShot(E_SOUND eSOUND)
    {
        if (!SettingData.SE) return;
        if (eSOUND == E_SOUND.SND_PASS)
        {
            PlaySoundPass();
        }
        else
        {
            this.audio.PlayOneShot(snd[(int)eSOUND]);
        }
    }

    /// <summary>
    /// Assigning a new clip replaces whatever LoopAS was looping, so at most one looping sound
    /// plays at a time. A second Play call with another sound takes over.
    /// </summary>
    internal void Play(E_SOUND eSOUND)
    {
        if (!SettingData.SE) return;
        LoopAS.clip = snd[(int)eSOUND];
        LoopAS.loop = true;
        LoopAS.Play();
    }

    /// <summary>
    /// Not gated by SettingData.SE, so a loop can still be stopped after effects are turned off. It
    /// stops only if the requested sound is the one looping: with SND_5SEC_COUNT looping,
    /// Stop(SND_COUNTER) leaves it playing. Clearing the clip makes a repeated Stop for the same
    /// sound do nothing.
    /// </summary>
    internal void Stop(E_SOUND eSOUND)
    {
        if (LoopAS.clip == snd[(int)eSOUND])
        {
            LoopAS.Stop();
            LoopAS.clip = null;
        }
    }

    /// <summary>
    /// Plays on the AudioSource the caller passes, so the sound comes from that object rather than
    /// from this manager.
    /// </summary>
    internal void PlayOneShot(AudioSource audioSource, E_SOUND eSOUND)
    {
        if (!SettingData.SE) return;
        audioSource.PlayOneShot(snd[(int)eSOUND]);

    }

    /// <summary>
    /// A made hand gets a random voice from the matching made-hand array, and any made subtype not
    /// listed plays nothing. Other hand types first play a table clip chosen by type, then a voice
    /// for SINGLE, PAIR or TRIPLE.
    /// </summary>
    internal void PlaySound(Jokbo j)
    {
        if (!SettingData.SE) return;
        if (j.m_eType == Jokbo.E_TYPE.MADE)
        {
            switch (j.m_eMadeType)
            {
                case Jokbo.E_MADE_TYPE.STRAIGHT:
                    PlayRandomSound(snd_Straight);
                    break;

                case Jokbo.E_MADE_TYPE.FLUSH:
                    PlayRandomSound(snd_Flush);
                    break;

                case Jokbo.E_MADE_TYPE.FULLHOUSE:
                    PlayRandomSound(snd_FullHouse);
                    break;

                case Jokbo.E_MADE_TYPE.FOURCARDS:
                    PlayRandomSound(snd_FourCards);
                    break;

                case Jokbo.E_MADE_TYPE.STRAIGHT_FLUSH:
                    PlayRandomSound(snd_StaightFlush);
                    break;
            }
        }
        else
        {
            // The index is SND_ZOOMIN shifted by the integer value of m_eType, so E_SOUND entries
            // after SND_ZOOMIN must line up with E_TYPE values. A type whose value is 2 plays
            // snd[SND_ZOOMIN + 2], and a value of 0 plays the zoom-in clip itself.
            this.audio.PlayOneShot(snd[(int)E_SOUND.SND_ZOOMIN + (int)j.m_eType]);
            switch (j.m_eType)
            {
                case Jokbo.E_TYPE.SINGLE:
                    PlayRandomSound(snd_Single);
                    break;

                case Jokbo.E_TYPE.PAIR:
                    PlayRandomSound(snd_Pair);
                    break;

                case Jokbo.E_TYPE.TRIPLE:
                    PlayRandomSound(snd_Triple);
                    break;
            }
        }
    }

    /// <summary>
    /// Plays one randomly chosen pass voice; PlayOneShot sends SND_PASS here.
    /// </summary>
    internal void PlaySoundPass()
    {
        if (!SettingData.SE) return;
        PlayRandomSound(snd_Pass);
    }

    /// <summary>
    /// Random.Range with int arguments excludes the upper bound, so the index runs from 0 to Length
    /// - 1. For the four-clip snd_Pair it is 0, 1, 2 or 3.
    /// </summary>
    private void PlayRandomSound(AudioClip[] arrAudioClip)
    {
        if (!SettingData.SE) return;
        this.audio.PlayOneShot(arrAudioClip[Random.Range(0, arrAudioClip.Length)]);
    }

    /// <summary>
    /// Plays the background layer of a landing effect for each E_MUNI value on this object's
    /// source, through PlayOneShot, so it obeys SettingData.SE. Unlisted values play nothing.
    /// </summary>
    internal void PlayEffectBG(E_MUNI muni)
    {
        switch (muni)
        {
            case E_MUNI.SUN:
                this.PlayOneShot(E_SOUND.SND_EFECT_SUN_BG);
                break;
            case E_MUNI.MOON:
                this.PlayOneShot(E_SOUND.SND_EFECT_MOON_BG);
                break;
            case E_MUNI.STAR:
                this.PlayOneShot(E_SOUND.SND_EFECT_STAR_BG);
                break;
            case E_MUNI.CLOUD:
                this.PlayOneShot(E_SOUND.SND_EFECT_CLOUD_BG);
                break;
        }
    }

    /// <summary>
    /// Same mapping, but to the short landing clip, played on the caller's AudioSource through the
    /// two-argument PlayOneShot.
    /// </summary>
    internal void PlayEffect(AudioSource audio, E_MUNI muni)
    {
        switch (muni)
        {
            case E_MUNI.SUN:
                this.PlayOneShot(audio, E_SOUND.SND_EFECT_SUN);
                break;
            case E_MUNI.MOON:
                this.PlayOneShot(audio, E_SOUND.SND_EFECT_MOON);
                break;
            case E_MUNI.STAR:
                this.PlayOneShot(audio, E_SOUND.SND_EFECT_STAR);
                break;
            case E_MUNI.CLOUD:
                this.PlayOneShot(audio, E_SOUND.SND_EFECT_CLOUD);
                break;
        }
    }
}
