using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SoundTests
{
    [Fact]
    public void MutingAndUnmutingSfxSwitchesTheSourcesAndIcons()
    {
        World.Start("Loading");
        AudioManager manager = AudioManager.Instance;

        manager.MuteSfx();
        Assert.True(AudioManager.audioSfxMuted);
        Assert.True(AudioManager.audioSourceSfx.mute && AudioManager.audioSourceSfxCanStop.mute && AudioManager.audioSourceThunderBombCanStop.mute);
        Assert.False(AudioManager.audioSourceMusicMenu.mute);
        Assert.True(manager.sfxOffIMG.activeSelf);
        Assert.False(manager.sfxOnIMG.activeSelf);

        manager.UnMuteSfx();
        Assert.False(AudioManager.audioSfxMuted);
        Assert.False(AudioManager.audioSourceSfx.mute);
        Assert.Same(manager.clickButton, AudioManager.audioSourceSfx.lastOneShot);
        Assert.True(manager.sfxOnIMG.activeSelf);
        Assert.False(manager.sfxOffIMG.activeSelf);
    }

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
        Assert.Same(manager.MenuMusic, AudioManager.audioSourceMusicMenu.clip);
        Assert.True(AudioManager.audioSourceMusicMenu.isPlaying);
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
        Assert.False(AudioManager.audioSourceSfx.mute);
    }

    [Fact]
    public void ALaterManagerRemovesItselfWhenTheFirstIsKept()
    {
        World.Start("Loading");
        AudioManager first = AudioManager.Instance;
        Object.DontDestroyOnLoad(first.gameObject);

        World.Load("Loading");
        Engine.Frame(World.Step);

        Assert.Same(first, AudioManager.Instance);
        Assert.Same(first.gameObject, AudioManager.audioSourceSfx.gameObject);
    }
}
