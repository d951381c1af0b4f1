/*
 * Plays whole matches through Match, which joins this client and other peers to a game on the
 * given map and is disposed when each using block ends. World moves time on for a number of
 * seconds or until a condition holds. The tests check movement seen on both sides, falling off the
 * arena, the bomb, items used by others, the gift's roulette, each map's timed mechanic, and a
 * three-round game whose results the master stores. DatabaseTests.Call reads back what the master
 * kept.
 */
using MasterServerKit;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The game's jobs, through the scripts as a map scene joins them. The engine's trigger
/// calls, which the physics stand-in does not make, are made by the tests.</summary>
public class GameTests
{
    [Fact]
    public void ABallMovesWithTheStickAndTheOthersSeeItMove()
    {
        using (Match match = new Match(BallController.STADIUM))
        {
            Peer other = match.others[0];
            // Player numbers start at 1, so player n spawns at spawnPoints[n - 1].
            Vector3 start = BallGameServer.spawnPoints[match.Me - 1];
            match.Game.joystick.Horizontal = 1;
            // Waits on the state the other peer last received, so the move has to reach them, not
            // just happen here.
            World.Until(() => Match.Position(match.LastState(other), match.Me).x > start.x + 0.5f);
            Assert.True(match.Game.GetSmoothPlayerObject(match.Me).transform.position.x > start.x + 0.5f);
            // A push along one axis turns the local weapon to face it.
            Transform weapon = null;
            foreach (Transform child in match.Game.GetSmoothPlayerObject(match.Me).transform)
                if (child.name == "weapon1000(Clone)")
                    weapon = child;
            // The weapon child should face its item rotation plus 270 degrees, wrapped into 0 to
            // 360 (120 gives 30); precision 1 compares to one decimal place.
            Assert.Equal((ItemsDb.instance.GetWeaponRotation(1000).eulerAngles.y + 270f) % 360f, weapon.eulerAngles.y, 1);

            int theirs = match.numbers[0];
            Vector3 theirStart = BallGameServer.spawnPoints[theirs - 1];
            // A push of 0 and 1 shows on z for their object here, so other players' moves reach
            // this client too.
            match.Push(other, 0, 1);
            World.Until(() => match.Game.GetPlayerObject(theirs).transform.position.z > theirStart.z + 0.5f);
        }
    }

    [Fact]
    public void ABallDrivenOffTheArenaIsOutAndHidden()
    {
        using (Match match = new Match(BallController.STADIUM))
        {
            int theirs = match.numbers[0];
            match.Push(match.others[0], 1, 1);
            // Their object here goes inactive once they leave the arena; their smoothed object is
            // hidden too, while ours stays active.
            World.Until(() => !match.Game.GetPlayerObject(theirs).activeSelf);

            Assert.False(match.Game.GetSmoothPlayerObject(theirs).activeSelf);
            Assert.True(match.Game.GetPlayerObject(match.Me).activeSelf);
        }
    }

    [Fact]
    public void TheBombIsHeldByItsUserAndPutsItOut()
    {
        using (Match match = new Match(BallController.STADIUM))
        {
            Bomb.instance.UseBombButton();
            // The holder is not set the moment the button is pressed, so it is waited for.
            World.Until(() => Bomb.playerWithBomb == match.Me);

            // While holding the bomb, using another item is refused.
            Assert.False(match.Game.SendObjectUsed(BallController.THUNDERCLAP));
            // After the server's fuse time, the holder's own object goes inactive.
            World.Run(BallGameServer.BombFuse);
            World.Until(() => !match.Game.GetPlayerObject(match.Me).activeSelf);
        }
    }

    [Fact]
    public void ItemsOfTheOthersReachThisClient()
    {
        using (Match match = new Match(BallController.STADIUM))
        {
            int theirs = match.numbers[0];
            Peer other = match.others[0];

            match.Use(other, BallController.BANANA);
            World.Until(() => GameObject.FindGameObjectsWithTag("Banana").Length == 1);
            BananaColliders peel = GameObject.FindGameObjectsWithTag("Banana")[0].GetComponentInChildren<BananaColliders>();
            Collider mine = match.Game.GetPlayerObject(match.Me).GetComponent<Collider>();
            // Both trigger calls go to the peel's collider script with this player's collider,
            // standing in for the engine's calls.
            World.Trigger(peel, "OnTriggerExit", mine);
            World.Trigger(peel, "OnTriggerEnter", mine);
            Assert.True(Banana.bananaPisada);

            match.Use(other, BallController.THUNDERCLAP);
            World.Until(() => ThunderClap.playerWithThunderClap == theirs);
            match.Use(other, BallController.GHOST);
            World.Until(() => !Ghost.instance.CanUseGhost(theirs));
            match.Use(other, BallController.ULTRASWEETCANDY);
            World.Until(() => UltraSweetCandy.playerWithUltraSweetCandy == theirs);
            // A second candy inside the first one's 8 s lasts its own 8 s.
            World.Run(5);
            match.Use(match.others[1], BallController.ULTRASWEETCANDY);
            World.Until(() => UltraSweetCandy.playerWithUltraSweetCandy == match.numbers[1]);
            World.Run(4);
            Assert.Equal(match.numbers[1], UltraSweetCandy.playerWithUltraSweetCandy);
            match.Use(other, BallController.CAKE);
            World.Until(() => Cake.playerWithCake == theirs);
            match.Use(other, BallController.CHANGESIZEBIG);
            World.Until(() => match.Game.GetPlayerObject(theirs).transform.localScale.x > 1);
            match.Use(other, BallController.STAR);
            World.Until(() => match.Game.star.activeSelf);
        }
    }

    [Fact]
    public void TheGiftStartsTheRouletteAndItsSwapInvertsTheControls()
    {
        using (Match match = new Match(BallController.STADIUM))
        {
            World.Until(() => GameObject.FindGameObjectsWithTag("GreatGift").Length == 1);
            GreatGiftColliders gift = GameObject.FindGameObjectsWithTag("GreatGift")[0].GetComponentInChildren<GreatGiftColliders>();
            World.Trigger(gift, "OnTriggerEnter", match.Game.GetPlayerObject(match.Me).GetComponent<Collider>());
            // Touching the gift starts the roulette and forbids another spin; one frame later the
            // gift is gone.
            Assert.True(Slots.instance.startSpin);
            Assert.False(match.Game.SpinAllowed);
            Engine.Frame(World.Step);
            Assert.Empty(GameObject.FindGameObjectsWithTag("GreatGift"));

            // Pressed while the reel spins, the swap button does nothing.
            ChangeControlls2000.instance.ChangeControlls2000Button();
            Assert.False(match.Game.changeControlls2000Used);
            World.Run(4.2f);
            // The reel stops on a random symbol: the swap symbol swaps the controls 3 s later by
            // itself; any other leaves the swap to its button.
            if (Slots.instance.startSpin)
                World.Run(3f);
            else
                ChangeControlls2000.instance.ChangeControlls2000Button();
            Assert.False(Slots.instance.startSpin);
            // 2.1 s after the reel stops, the controls are swapped, and 5 s after that they are
            // back.
            World.Run(2.1f);
            Assert.True(match.Game.changeControlls2000Used);
            World.Run(5f);
            Assert.False(match.Game.changeControlls2000Used);

            // Either of the gift's two sounds plays, picked at random.
            for (int i = 0; i < 60 && AudioManager.audioSourceSfx.lastOneShot != AudioManager.Instance.greatGiftSoundDos; i++)
                GreatGift.instance.GreatGiftSpawn(Vector3.zero);
            Assert.Same(AudioManager.Instance.greatGiftSoundDos, AudioManager.audioSourceSfx.lastOneShot);
        }
    }

    [Theory]
    [InlineData(BallController.CAT)]
    [InlineData(BallController.ICE)]
    [InlineData(BallController.CHESS)]
    [InlineData(BallController.DART)]
    [InlineData(BallController.STUMP)]
    [InlineData(BallController.ARABIC)]
    public void TheMapsMechanicRunsAtItsTick(int map)
    {
        using (Match match = new Match(map))
        {
            System.Func<bool> ran = map switch
            {
                BallController.CAT => () => CatMapController.instance.pawAnimator.GetInteger("RandomAnim") != 0,
                BallController.ICE => () => AudioManager.audioSourceSfx.lastOneShot == AudioManager.Instance.hieloRompiendose
                    || IceMapController.instance.animFase2.Exists(a => a.GetBool("Animando")) || IceMapController.instance.anim.Exists(a => a.GetBool("Animando")),
                BallController.CHESS => () => ChessMap.instance.preAttack.isPlaying,
                BallController.DART => () => DartMapController.instance.bullEyeAnim.transform.position.y == 1.86f,
                BallController.STUMP => () => StumpMapController.instance.stumpArañazo.GetInteger("Animando") != 0,
                _ => () => Object.FindObjectOfType<ArabicMapController>().twisterParticleSystem.isPlaying
            };
            // Checked false first, so the wait below shows the mechanic starts on its tick and not
            // at load.
            Assert.False(ran());
            World.Until(ran);
        }
    }

    [Fact]
    public void ThreeRoundsEndTheGameAndTheMasterKeepsXpAndAchievements()
    {
        using (Match match = new Match(BallController.STADIUM, 3))
        {
            Peer other = match.others[0];
            // A player's own connection to the master reports no game.
            new Peer(int.Parse(Program.settings["master"].Split(':')[1])).client.Send(ProtocolsBall.AchievementsAndExperienceMessage,
                new AchievementsAndExperienceMessage { player1Name = match.user, player2Name = "", player3Name = "", player4Name = "", expPlayer1 = 500 });
            Assert.False(match.Game.rankingPanel.activeSelf);
            match.Push(other, 1, 1);
            World.Until(() => match.Game.rankingPanel.activeSelf);
            match.Push(other, 0, 0);

            // Waits until the other peer gets GameOver, then 4.1 s for the result sound.
            other.Next<GameOverMessage>(ProtocolsBall.GameOver);
            World.Run(4.1f);
            // Three share the top total: a draw, which the game plays as a loss for each of them.
            Assert.Same(AudioManager.Instance.loseSound, AudioManager.audioSourceSfx.lastOneShot);
            // The game goes back to the main menu, and its username text is waited for before the
            // master is read.
            World.Until(() => SceneManager.loadedScene == "MainMenu");
            World.Until(() => ItemsDb.instance && ItemsDb.instance.usernameText.text == match.user);

            int[] stored = DatabaseTests.Call<int[]>((ok, error) => DatabaseService.GetAllIntProperty(match.user, ok, error)).value;
            // Only the game's own report counts: the 500 sent above is not stored, leaving
            // XpPerPoint, which is one point's worth.
            Assert.Equal(BallGameServer.XpPerPoint, stored[1]);
            // The first achievement slot holds progress 1 and tier 1.
            Assert.Equal(new[] { 1, 1 }, stored[7..9]);
            Assert.True(AchievementsController.instance.achievement1Lvl2.activeSelf);
        }
    }
}
