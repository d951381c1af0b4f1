using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MapTests
{
    static T Map<T>() where T : MonoBehaviour
    {
        World.Start("Loading");
        Object.DontDestroyOnLoad(AudioManager.Instance);
        SceneManager.Register("TestMap", () => new GameObject("Map").AddComponent<T>());
        World.Load("TestMap");
        return Object.FindObjectOfType<T>();
    }

    [Fact]
    public void TheAxeFallsOnItsTimeline()
    {
        StumpMapController stump = Map<StumpMapController>();
        Assert.Same(AudioManager.Instance.StumpMapMusic, AudioManager.audioSourceMusicGame.clip);

        stump.RandomAnimation(2);
        Assert.True(stump.allowCollision);
        Assert.Equal(2, stump.stumpArañazo.GetInteger("Animando"));

        World.Run(1.6f);
        Assert.Same(AudioManager.Instance.hachaCayendo, AudioManager.audioSourceSfx.lastOneShot);
        Assert.Equal(0, stump.axeAnimator.GetInteger("RandomAnim"));

        World.Run(0.5f);
        Assert.Equal(0, stump.stumpArañazo.GetInteger("Animando"));
        Assert.Equal(2, stump.axeAnimator.GetInteger("RandomAnim"));
        Assert.True(stump.allowCollision);

        World.Run(0.3f);
        Assert.False(stump.allowCollision);
        World.Run(0.7f);
        Assert.Equal(0, stump.axeAnimator.GetInteger("RandomAnim"));
    }

    [Fact]
    public void TheCountDownShowsThreeTwoOneThenHides()
    {
        CountDown countDown = Map<CountDown>();
        Assert.True(countDown.CountDownPanel.activeSelf);
        Assert.True(countDown.Number3.activeSelf && !countDown.Number2.activeSelf && !countDown.Number1.activeSelf);

        World.Run(1f);
        Assert.True(!countDown.Number3.activeSelf && countDown.Number2.activeSelf);
        World.Run(1f);
        Assert.True(!countDown.Number2.activeSelf && countDown.Number1.activeSelf);
        World.Run(1f);
        Assert.False(countDown.CountDownPanel.activeSelf);

        countDown.CountDownPanel.SetActive(true);
        World.Run(2f);
        Assert.True(countDown.CountDownPanel.activeSelf);
    }
}
