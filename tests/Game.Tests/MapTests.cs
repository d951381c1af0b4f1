/*
 * Tests single map scripts without a match. Map<T> starts the world on the Loading scene and keeps
 * the AudioManager across loads. It then loads a scene holding one object with a Rigidbody and the
 * script T, and returns that script. The stump's axe timeline, the chess queen's charge and the
 * countdown are then driven by World.Run, or by stepping physics and frames by hand.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MapTests
{
    static T Map<T>() where T : MonoBehaviour
    {
        World.Start("Loading");
        // Without this the scene load would replace it, and the tests read its clips and last
        // sound.
        Object.DontDestroyOnLoad(AudioManager.Instance);
        // The Rigidbody is there for ChessMap, whose queen is this body.
        SceneManager.Register("TestMap", () => new GameObject("Map").AddComponent<Rigidbody>().gameObject.AddComponent<T>());
        World.Load("TestMap");
        return Object.FindObjectOfType<T>();
    }

    [Fact]
    public void TheAxeFallsOnItsTimeline()
    {
        StumpMapController stump = Map<StumpMapController>();
        Assert.Same(AudioManager.Instance.StumpMapMusic, AudioManager.audioSourceMusicGame.clip);

        // Counting from this call: the scratch is 2 at once, the falling-axe sound plays by 1.6 s,
        // the axe animation is 2 by 2.1 s, collision is off by 2.4 s, and the axe is back to 0 by
        // 3.1 s.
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
    public void TheQueenStopsPastItsTargetAndARoundsResetStopsItMidCharge()
    {
        ChessMap chess = Map<ChessMap>();
        Rigidbody queen = chess.GetComponent<Rigidbody>();
        Vector3 target = new Vector3(3.491f, 1.606f, -0.809f);
        void Charge(float seconds)
        {
            // Physics moves the body before each frame, the engine's order, until the seconds are
            // spent.
            for (float t = 0; t < seconds; t += World.Step)
            {
                Physics.Simulate(World.Step);
                Engine.Frame(World.Step);
            }
        }

        chess.StartAnimation(target);
        Charge(4.2f);
        // Still moving after 4.2 s, so ResetQueen is tried in the middle of a charge.
        Assert.NotEqual(Vector3.zero, queen.velocity);
        chess.ResetQueen();
        Assert.Equal(Vector3.zero, queen.velocity);

        chess.StartAnimation(target);
        Charge(6f);
        Assert.Equal(Vector3.zero, queen.velocity);
        // A full charge stops within 0.1 past the target's x and plays the impact sound.
        Assert.InRange(chess.transform.position.x, target.x, target.x + 0.1f);
        Assert.Same(AudioManager.Instance.choqueReina, AudioManager.audioSourceSfx.lastOneShot);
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

        // Shown again after the countdown has ended, the panel stays shown, so the countdown runs
        // only once.
        countDown.CountDownPanel.SetActive(true);
        World.Run(2f);
        Assert.True(countDown.CountDownPanel.activeSelf);
    }
}
