/*
 * Connects this scene's four audio toggle buttons to the AudioManager singleton and gives it this
 * scene's on/off images, then has it show the stored mute state. AudioManager.Instance must
 * already be set when this Awake runs, or every use of it here throws.
 */
using UnityEngine;
using UnityEngine.UI;

public class FixAudioButtons : MonoBehaviour 
{

    public GameObject musicOnButton;
    public GameObject musicOffButton;
    public GameObject sfxOnButton;
    public GameObject sfxOffButton;
    public GameObject sfxOnIMG;
    public GameObject sfxOffIMG;
    public GameObject musicOnIMG;
    public GameObject musicOffIMG;

    void Awake()
    {
        Debug.Log("aaa");

        // Each listener reads Instance when clicked, so it reaches whichever AudioManager is
        // current at that moment.
        musicOnButton.GetComponent<Button>().onClick.AddListener(() =>
        {
            AudioManager.Instance.UnMuteMusic();
        });

        musicOffButton.GetComponent<Button>().onClick.AddListener(() =>
        {
            AudioManager.Instance.MuteMusic();
        });

        sfxOnButton.GetComponent<Button>().onClick.AddListener(() =>
        {
            AudioManager.Instance.UnMuteSfx();
        });

        sfxOffButton.GetComponent<Button>().onClick.AddListener(() =>
        {
            AudioManager.Instance.MuteSfx();
        });

        // From here on, Mute/UnMute calls swap this scene's images instead of the ones from an
        // earlier scene.
        AudioManager.Instance.sfxOnIMG = sfxOnIMG;
        AudioManager.Instance.sfxOffIMG = sfxOffIMG;
        AudioManager.Instance.musicOnIMG = musicOnIMG;
        AudioManager.Instance.musicOffIMG = musicOffIMG;
        AudioManager.Instance.FixAudioButtons();
    }
}
