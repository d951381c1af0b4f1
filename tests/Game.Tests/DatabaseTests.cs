/*
 * Drives DatabaseService's provider coroutines to their end within a single call and checks the
 * answers a master handler would get. The tests cover refused registrations and logins, the layout
 * of a new player's integer properties, and the prices and limits of items, packs, the battle pass
 * and bought levels. They also cover how achievement progress and tiers add up, and free-form
 * per-user properties. Call is the runner every test uses, and GameTests uses it too; NewPlayer,
 * All and Buy wrap it for a freshly registered user, the whole integer array and one purchase.
 */
using System;
using System.Collections;
using MasterServerKit;
using Xunit;

/// <summary>The provider's rules, through DatabaseService as the master's handlers call it.</summary>
public class DatabaseTests
{
    /// <summary>Runs a provider coroutine to its end; it must answer exactly once.</summary>
    public static (bool ok, T value, string error) Call<T>(Func<Action<T>, Action<string>, IEnumerator> call)
    {
        // Both callbacks add to one count, so a provider that answers twice, or never, fails the
        // assertion below instead of handing back a stale result.
        int answers = 0;
        (bool ok, T value, string error) result = default;
        IEnumerator routine = call(value => { answers++; result = (true, value, null); }, error => { answers++; result = (false, default, error); });
        // Whatever the coroutine yields is dropped, so any wait it yields passes at once and the
        // whole call is over before Call returns.
        while (routine.MoveNext())
        {
        }
        Assert.Equal(1, answers);
        return result;
    }

    static string NewPlayer(int coins = 0)
    {
        string user = World.NewUser();
        // The new name serves as email, username and password alike; the RegistrationError is
        // turned into its name to fit Call's string error.
        Assert.True(Call<string>((ok, error) => DatabaseService.Register(user, user, user, ok, e => error(e.ToString()))).ok);
        // Coins are added only when asked for; otherwise the player keeps the starting balance,
        // which the layout test shows to be 0.
        if (coins > 0)
            Call<int>((ok, error) => DatabaseService.BuyCoins(user, coins, ok, error));
        return user;
    }

    static int[] All(string user)
    {
        // A refused call leaves the default value, so this gives null for an unknown user.
        return Call<int[]>((ok, error) => DatabaseService.GetAllIntProperty(user, ok, error)).value;
    }

    static bool Buy(string user, int item)
    {
        return Call<int>((ok, error) => DatabaseService.BuyItem(user, item, ok, error)).ok;
    }

    [Fact]
    public void RegistrationAndLoginErrors()
    {
        RegistrationError? Register(string email, string name, string password)
        {
            // Stays null when registration is accepted, so a null result means success.
            RegistrationError? refused = null;
            Call<string>((ok, error) => DatabaseService.Register(email, name, password, ok, e => { refused = e; error(e.ToString()); }));
            return refused;
        }
        LoginError? Login(string name, string password)
        {
            LoginError? refused = null;
            Call<string>((ok, error) => DatabaseService.Login(name, password, ok, e => { refused = e; error(e.ToString()); }));
            return refused;
        }
        string user = World.NewUser();

        // Each case leaves out exactly one field, so these show that every missing field is
        // caught, but not in what order they are checked.
        Assert.Equal(RegistrationError.MissingEmailAddress, Register("", user, "pw"));
        Assert.Equal(RegistrationError.MissingUsername, Register(user, "", "pw"));
        Assert.Equal(RegistrationError.MissingPassword, Register(user, user, ""));
        Assert.Null(Register(user + "@mail", user, "pw"));
        // The same email with a new name, then a new email with the taken name: each kind of
        // duplicate gets its own error.
        Assert.Equal(RegistrationError.AlreadyExistingEmailAddress, Register(user + "@mail", user + "2", "pw"));
        Assert.Equal(RegistrationError.AlreadyExistingUsername, Register(user + "@other", user, "pw"));

        Assert.Equal(LoginError.MissingUsername, Login("", "pw"));
        Assert.Equal(LoginError.MissingPassword, Login(user, ""));
        Assert.Equal(LoginError.NonexistingUser, Login(user + "x", "pw"));
        // Differs from the real password only in letter case, so passwords are compared
        // case-sensitively.
        Assert.Equal(LoginError.InvalidCredentials, Login(user, "pW"));
        Assert.Null(Login(user, "pw"));
    }

    [Fact]
    public void ANewPlayerHasTheLayoutTheMenuReads()
    {
        int[] values = All(NewPlayer());

        // Index 0 holds coins and 1 experience (see the tests below); 7 to 20 hold seven progress
        // and tier pairs; from 21 on are the owned items, ten to start with.
        Assert.Equal(new[] { 0, 0, 0, 1, 1000, 2000, 3000 }, values[..7]);
        Assert.Equal(new int[14], values[7..21]);
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 }, values[21..]);
        // An unknown user is refused rather than given default values.
        Assert.False(Call<int[]>((ok, error) => DatabaseService.GetAllIntProperty("nobody " + World.NewUser(), ok, error)).ok);
    }

    [Fact]
    public void AnItemCostsItsPriceOnceAndOnlyWhatIsForSaleIsSold()
    {
        string user = NewPlayer(150);

        // With 150 coins: 200 is refused and charges nothing; 11 takes 100 (150 to 50); a second
        // 11 succeeds without charging; and 1001 joins the owned items while the balance stays 50.
        Assert.False(Buy(user, 200));
        Assert.Equal(150, All(user)[0]);
        Assert.True(Buy(user, 11));
        Assert.Equal(50, All(user)[0]);
        Assert.True(Buy(user, 11));
        Assert.Equal(50, All(user)[0]);
        Assert.True(Buy(user, 1001));
        Assert.Contains(1001, All(user)[21..]);
        // Ids that are not for sale, among them 0 and a very large one, are all refused.
        foreach (int notAnItem in new[] { 9999, 10000, 4000, 0, 1409 + 999999 })
            Assert.False(Buy(user, notAnItem));
        Assert.Equal(50, All(user)[0]);
    }

    [Fact]
    public void APackTakesAQuarterOffForEachItemOwned()
    {
        // 575 coins pay for 211 and then the first pack exactly, since the balance ends at 0;
        // afterwards 211 to 214 are all owned.
        string user = NewPlayer(200 + 375);
        Assert.True(Buy(user, 211));

        Assert.True(Call<int>((ok, error) => DatabaseService.BuyItemPack1(user, ok, error)).ok);
        int[] values = All(user);
        Assert.Equal(0, values[0]);
        Assert.Subset(new System.Collections.Generic.HashSet<int>(values[21..]), new System.Collections.Generic.HashSet<int> { 211, 212, 213, 214 });
        // With the balance at 0, both further pack purchases are refused.
        Assert.False(Call<int>((ok, error) => DatabaseService.BuyItemPack1(user, ok, error)).ok);
        Assert.False(Call<int>((ok, error) => DatabaseService.BuyItemPack3(user, ok, error)).ok);
    }

    [Fact]
    public void TheBallPassIsBoughtOnce()
    {
        string user = NewPlayer(799);
        // 799 coins fall short; after 801 more (1600), the pass takes 800, leaving 800 coins, 0
        // experience and index 2 set to 1.
        Assert.False(Call<int>((ok, error) => DatabaseService.BuyBattlePass(user, 9999, ok, error)).ok);

        Call<int>((ok, error) => DatabaseService.BuyCoins(user, 801, ok, error));
        Assert.True(Call<int>((ok, error) => DatabaseService.BuyBattlePass(user, 9999, ok, error)).ok);
        Assert.Equal(new[] { 800, 0, 1 }, All(user)[..3]);
        // A second purchase is refused and charges nothing.
        Assert.False(Call<int>((ok, error) => DatabaseService.BuyBattlePass(user, 9999, ok, error)).ok);
        Assert.Equal(800, All(user)[0]);
    }

    [Fact]
    public void AddingNoXpBuysTheNextLevelUpToTheLast()
    {
        string user = NewPlayer(79);
        // With 79 coins, adding 0 experience is refused. With 160 it takes 80 coins and raises
        // experience from 250 to 300, which BallPass.LevelForXp puts at level 4.
        Assert.False(Call<int>((ok, error) => DatabaseService.AddXp(user, 0, ok, error)).ok);

        Call<int>((ok, error) => DatabaseService.BuyCoins(user, 81, ok, error));
        // A positive amount is simply added, and the new total is returned.
        Assert.Equal(250, Call<int>((ok, error) => DatabaseService.AddXp(user, 250, ok, error)).value);
        Assert.Equal(300, Call<int>((ok, error) => DatabaseService.AddXp(user, 0, ok, error)).value);
        Assert.Equal(new[] { 80, 300 }, All(user)[..2]);
        Assert.Equal(4, BallPass.LevelForXp(300));

        // 2900 experience reaches BallPass.MaxLevel; after that a bought level is refused and the
        // 80 coins stay.
        Call<int>((ok, error) => DatabaseService.AddXp(user, 2600, ok, error));
        Assert.Equal(BallPass.MaxLevel, BallPass.LevelForXp(All(user)[1]));
        Assert.False(Call<int>((ok, error) => DatabaseService.AddXp(user, 0, ok, error)).ok);
        Assert.Equal(80, All(user)[0]);
    }

    [Fact]
    public void AchievementTiersRiseWithProgressAndNeverFall()
    {
        string user = NewPlayer();
        int Save(int xp, params int[] achievements) =>
            Call<int>((ok, error) => DatabaseService.SetAchievementsAndExperience(user, 0, xp, achievements, ok, error)).value;

        // The seven values are stored as progress and tier pairs: 1 gives tier 1, 999 tier 0, 14
        // tier 0, 50 tier 2 and 100 tier 3, so each slot has its own thresholds.
        Assert.Equal(30, Save(30, 1, 999, 100, 5, 14, 50, 100));
        Assert.Equal(new[] { 1, 1, 999, 0, 100, 1, 5, 1, 14, 0, 50, 2, 100, 3 }, All(user)[7..21]);
        // Progress adds up (1+99=100, 999+1=1000, 14+1=15) and those tiers rise to 2, 1 and 1.
        // Slots given 0 keep their tiers, and experience adds too: 30+20=50.
        Assert.Equal(50, Save(20, 99, 1, 0, 0, 1, 0, 0));
        Assert.Equal(new[] { 100, 2, 1000, 1, 100, 1, 5, 1, 15, 1, 50, 2, 100, 3 }, All(user)[7..21]);
        Assert.Equal(50, All(user)[1]);
        Assert.False(Call<int>((ok, error) => DatabaseService.SetAchievementsAndExperience("nobody " + user, 0, 1, new int[7], ok, error)).ok);
    }

    [Fact]
    public void PerUserPropertiesAreSetAndRead()
    {
        string user = NewPlayer();
        // An unset integer property is refused, yet skin reads 1 with nothing but registration
        // before it, so registration sets it.
        Assert.False(Call<int>((ok, error) => DatabaseService.GetIntProperty(user, "wins", ok, error)).ok);
        Assert.Equal(3, Call<int>((ok, error) => DatabaseService.SetIntProperty(user, "wins", 3, ok, error)).value);
        Assert.Equal(3, Call<int>((ok, error) => DatabaseService.GetIntProperty(user, "wins", ok, error)).value);
        Assert.Equal(1, Call<int>((ok, error) => DatabaseService.GetIntProperty(user, "skin", ok, error)).value);
        // String properties are refused until set, like integer ones.
        Assert.False(Call<string>((ok, error) => DatabaseService.GetStringProperty(user, "title", ok, error)).ok);
        Call<string>((ok, error) => DatabaseService.SetStringProperty(user, "title", "champ", ok, error));
        Assert.Equal("champ", Call<string>((ok, error) => DatabaseService.GetStringProperty(user, "title", ok, error)).value);
        Assert.False(Call<int>((ok, error) => DatabaseService.SetIntProperty("nobody " + user, "wins", 1, ok, error)).ok);
    }
}
