using UnityEngine;

/// <summary>
/// Stadium arena: its only job here is to start the map's looping music.
/// </summary>
public class StadiumMapController : MonoBehaviour
{
    #region Variables

    #endregion
    #region Methods
    // Start is called before the first frame update
    void Start()
    {
        // This takes over the shared music source, replacing any clip that was playing before.
        AudioManager.audioSourceMusicGame.clip = AudioManager.Instance.StadiumMapMusic;
        AudioManager.audioSourceMusicGame.volume = AudioManager.Instance.mediumVolume;
        AudioManager.audioSourceMusicGame.loop = true;
        AudioManager.audioSourceMusicGame.Play();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    #endregion
}
