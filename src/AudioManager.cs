/*
 * Keeps one shared AudioManager that holds the game's sound clips, five AudioSource components
 * taken by index from its own GameObject, and the on/off images for the music and effects toggles.
 * The first instance to wake becomes Instance and applies the stored mute flags; any later copy
 * destroys its GameObject. The mute flags are static, so they carry over to the next instance and
 * scene. Effects play as one-shots on the SFX source, and the Mute/UnMute methods mute the
 * sources, swap the images and flip the flags.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{

    /// <summary>
    /// Set by the first instance to wake; a non-null value makes every later instance destroy
    /// itself.
    /// </summary>
    public static AudioManager Instance = null;

    //MENU SOUNDS
    public AudioClip MenuMusic;
    public AudioClip StoreMusic;

    //MAPS SOUNDS
    public AudioClip CatMapMusic;
    public AudioClip ArabicMusic;
    public AudioClip CementeryMusic;
    public AudioClip ChessMapMusic;
    public AudioClip DartMapMusic;
    public AudioClip FutureMapMusic;
    public AudioClip IceMapMusic;
    public AudioClip StadiumMapMusic;
    public AudioClip StumpMapMusic;

    //TWISTER SOUNDS
    public AudioClip pawAttack;
    public AudioClip penguinYep;
    public AudioClip penguinJump;
    public AudioClip penguinAttack;

    //ICE SLIDE SOUNDS
    public AudioClip hieloRompiendose;
    public AudioClip hieloSubiendoSuperficie;

    //CHESS SOUNDS
    public AudioClip arrastreReina;
    public AudioClip choqueReina;

    //DART SOUNDS
    public AudioClip dartSound;
    public AudioClip hachaCayendo;

    //TWISTER WEAPON SOUNDS
    public AudioClip twistwerSound;

    //CONTENT VALUES AND CHOOSING SOUNDS
    public AudioClip moneyToContent;
    public AudioClip clickButton;
    public AudioClip closeClickButton;
    public AudioClip playButtonSound;
    public AudioClip foundGameSound;

    //SHOCK SOUND
    public AudioClip shockSound;

    //WIN AND LOSE SOUNDS
    public AudioClip winSound;
    public AudioClip loseSound;

    public AudioClip lvlUpSound;
    public AudioClip achievementUnlockedSound;

    public AudioClip greatGiftSoundUno;
    public AudioClip greatGiftSoundDos;
    
    //BIRTHDAY LOVE WINGS
    public AudioClip changeSizeSmall;
    public AudioClip changeSizeBig;

    //WHEEL SOUND 
    public AudioClip ruleta;

    //THUNDER WEAPON AND BOMB WEAPON SOUND
    public AudioClip thunderClapSound;
    public AudioClip bananaSound;
    public AudioClip cakeSound;
    public AudioClip bombSound;


    //AUDIO SOURCES DECLARATIONS

    [HideInInspector]
    public static AudioSource audioSourceSfx;

    /// <summary>
    /// This source and the thunder/bomb source are muted and unmuted together with the plain SFX
    /// source, so the effects toggle covers all three.
    /// </summary>
    [HideInInspector]
    public static AudioSource audioSourceSfxCanStop;

    [HideInInspector]
    public static AudioSource audioSourceThunderBombCanStop;

    [HideInInspector]
    public static AudioSource audioSourceMusicMenu;

    [HideInInspector]
    public static AudioSource audioSourceMusicGame;

    /// <summary>
    /// Volume scales passed to PlayOneShot: clicks use medium (0.5), the play button uses high (1).
    /// </summary>
    public float highVolume = 1f;
    public float mediumVolume = 0.5f;
    public float lowVolume = 0.2f;


    public GameObject sfxOnIMG;
    public GameObject sfxOffIMG;
    public GameObject musicOnIMG;
    public GameObject musicOffIMG;

    /// <summary>
    /// The Mute/UnMute methods flip these instead of setting them, so they match the sources only
    /// while each mute is followed by an unmute.
    /// </summary>
    public static bool audioSfxMuted;
    public static bool audioMusicMuted;

    /// <summary>
    /// Indexes into this array fix each source's role: 0 SFX, 1 menu music, 2 game music, 3
    /// stoppable SFX, 4 thunder/bomb; fewer than five AudioSource components makes Awake throw.
    /// </summary>
    AudioSource[] sources;

    void Awake()
    {

        if (Instance == null)
        {
            Instance = this;
            sources = GetComponents<AudioSource>();
            audioSourceSfx = sources[0];
            audioSourceMusicMenu = sources[1];
            audioSourceMusicGame = sources[2];
            audioSourceSfxCanStop = sources[3];
            audioSourceThunderBombCanStop = sources[4];

            // Reapplies a mute chosen before this instance existed; the image fields must already
            // be set, or SetActive on them throws.
            if (audioSfxMuted == true)
            {
                sfxOnIMG.SetActive(false);
                sfxOffIMG.SetActive(true);
                audioSourceSfx.mute = true;
                audioSourceSfxCanStop.mute = true;
                audioSourceThunderBombCanStop.mute = true;
            }

            if (audioMusicMuted == true)
            {
                musicOnIMG.SetActive(false);
                musicOffIMG.SetActive(true);
                audioSourceMusicMenu.mute = true;
                audioSourceMusicGame.mute = true;
            }
        }
        else
        {
            // Removes the whole duplicate GameObject, its AudioSources included, so only
            // Instance's sources are ever used.
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Only switches images to "off" for muted channels; when a channel is unmuted, its images are
    /// left as they are.
    /// </summary>
    public void FixAudioButtons()
    {
        if (audioSfxMuted == true)
        {
            sfxOnIMG.SetActive(false);
            sfxOffIMG.SetActive(true);
        }

        if (audioMusicMuted == true)
        {
            musicOnIMG.SetActive(false);
            musicOffIMG.SetActive(true);
        }
    }

    public void ClickButtonAll()
    {
        // PlayOneShot lets repeated clicks overlap instead of replacing a clip on the source.
        audioSourceSfx.PlayOneShot(clickButton, mediumVolume);
    }

    public void CloseClickButtonAll()
    {
        audioSourceSfx.PlayOneShot(closeClickButton, mediumVolume);
    }

    public void PlayClickButtonAll()
    {
        audioSourceSfx.PlayOneShot(playButtonSound, highVolume);
    }

    public void MuteSfx()
    {
        audioSourceSfx.mute = true;
        audioSourceSfxCanStop.mute = true;
        audioSourceThunderBombCanStop.mute = true;

        sfxOnIMG.SetActive(false);
        sfxOffIMG.SetActive(true);

        audioSfxMuted = !audioSfxMuted;
    }

    public void UnMuteSfx()
    {
        // Stop cuts anything still playing on the SFX source before the click confirms that
        // effects are back on.
        audioSourceSfx.Stop();
        audioSourceSfx.PlayOneShot(clickButton);
        audioSourceSfx.mute = false;
        audioSourceSfxCanStop.mute = false;
        audioSourceThunderBombCanStop.mute = false;

        sfxOffIMG.SetActive(false);
        sfxOnIMG.SetActive(true);

        audioSfxMuted = !audioSfxMuted;
    }

    public void MuteMusic()
    {
        audioSourceMusicMenu.mute = true;
        // The menu source is stopped as well as muted, so unmuting restarts the menu track from
        // the beginning; the game source is only muted and keeps its place.
        audioSourceMusicMenu.Stop();
        audioSourceMusicGame.mute = true;

        musicOnIMG.SetActive(false);
        musicOffIMG.SetActive(true);

        audioMusicMuted = !audioMusicMuted;
    }

    public void UnMuteMusic()
    {
        // The click uses the SFX source, so it is heard only if effects are not muted.
        audioSourceSfx.Stop();
        audioSourceSfx.PlayOneShot(clickButton);
        audioSourceMusicMenu.mute = false;
        audioSourceMusicGame.mute = false;
        // On a map the game source plays on; the menu track comes back only in the menus.
        if (!audioSourceMusicGame.isPlaying)
        {
            audioSourceMusicMenu.clip = MenuMusic;
            audioSourceMusicMenu.Play();
        }

        musicOffIMG.SetActive(false);
        musicOnIMG.SetActive(true);

        audioMusicMuted = !audioMusicMuted;
    }
}
