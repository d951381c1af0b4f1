/*
 * Tests that AudioManager's music mute covers both music sources and restarts the menu track only
 * when the game source is not playing. They also check the mute state and the image buttons
 * survive a reload of the Loading scene. When a manager is kept across loads, the newer one leaves
 * and the static sources stay on the kept one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SoundTests
{
    [Fact]
    public void UnmutingMusicRestartsTheMenuTrack()
    {
        World.Start("Loading");
        AudioManager manager = AudioManager.Instance;

        manager.MuteMusic();
        Assert.True(AudioManager.audioSourceMusicMenu.mute && AudioManager.audioSourceMusicGame.mute);
        Assert.False(AudioManager.audioSourceMusicMenu.isPlaying);

        manager.UnMuteMusic();
        Assert.False(AudioManager.audioSourceMusicMenu.mute);
        Assert.False(AudioManager.audioSourceMusicGame.mute);
        // Unmuting puts the menu clip on the menu source and starts it.
        Assert.Same(manager.MenuMusic, AudioManager.audioSourceMusicMenu.clip);
        Assert.True(AudioManager.audioSourceMusicMenu.isPlaying);

        // On a map the game source plays on and the menu track stays off.
        AudioManager.audioSourceMusicGame.Play();
        manager.MuteMusic();
        manager.UnMuteMusic();
        Assert.False(AudioManager.audioSourceMusicMenu.isPlaying);
    }

    [Fact]
    public void TheMuteStateOutlivesASceneLoad()
    {
        World.Start("Loading");
        AudioManager.Instance.MuteMusic();

        World.Load("Loading");

        AudioManager fresh = AudioManager.Instance;
        Assert.True(AudioManager.audioSourceMusicMenu.mute);
        Assert.True(fresh.musicOffIMG.activeSelf);
        Assert.False(fresh.musicOnIMG.activeSelf);
        // Muting music leaves the effects source unmuted.
        Assert.False(AudioManager.audioSourceSfx.mute);
    }

    [Fact]
    public void ALaterManagerRemovesItselfWhenTheFirstIsKept()
    {
        World.Start("Loading");
        AudioManager first = AudioManager.Instance;
        Object.DontDestroyOnLoad(first.gameObject);

        World.Load("Loading");
        // One frame after the reload, the manager that was kept is still the instance, and the
        // effects source sits on its object.
        Engine.Frame(World.Step);

        Assert.Same(first, AudioManager.Instance);
        Assert.Same(first.gameObject, AudioManager.audioSourceSfx.gameObject);
    }
}
