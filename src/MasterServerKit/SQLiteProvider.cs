/*
 * Stores players, their int and string properties, owned items and shop offers in a SQLite file,
 * and answers account, shop, ad, experience and achievement requests. Each public operation opens
 * a new connection and one transaction through InTransaction. InTransaction parks both in static
 * fields that Command, Execute, Scalar and Column read, so those helpers only work inside a work
 * callback. Answer turns a Refused rule violation or a SqliteException into onError. Any exception
 * in work rolls the whole transaction back, so a purchase is never kept half done. Register and
 * Login map failures to their own error enums instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using Microsoft.Data.Sqlite;
using UnityEngine;

namespace MasterServerKit
{
    /// <summary>
    /// Each IEnumerator method is meant to run as a coroutine, and its signature reports results
    /// through the onSuccess or onError callback rather than a return value. Each calls exactly one
    /// of them, once.
    /// </summary>
    public class SQLiteProvider : IDatabaseProvider
    {
        private static readonly string databaseName = "database";
        /// <summary>
        /// DoNotVerify returns the path even when the folder does not exist yet; InitializeDatabase
        /// creates it.
        /// </summary>
        private static readonly string sysPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify);
        /// <summary>
        /// Built once per type from the per-user application-data folder, e.g. "&lt;AppData&gt;"
        /// gives "Data Source=&lt;AppData&gt;/database.s3db"; a forward slash is joined in whatever
        /// the platform's separator.
        /// </summary>
        private static readonly string dbPath = "Data Source=" + sysPath + "/" + databaseName + ".s3db";

        /// <summary>What a new player starts with.</summary>
        public const int StartingCoins = 0;
        /// <summary>
        /// Register writes these as the skin, weapon, complement and trail properties of each new
        /// player. Each lies within the 1 to 3999 range that BuyItem accepts.
        /// </summary>
        public const int StartingSkin = 1, StartingWeapon = 1000, StartingComplement = 2000, StartingTrail = 3000;
        /// <summary>Skins 1 to 10 cost nothing and have no shop button: every player owns them.</summary>
        public const int FreeSkins = 10;
        /// <summary>A ball pass level bought with coins (AddXp with 0).</summary>
        public const int BallPassLevelPrice = 80;
        /// <summary>Ads a player may watch a day, each worth AdCoins.</summary>
        public const int DailyAdsCap = 5;
        /// <summary>
        /// Coins credited by each CanShowAds call that is allowed.
        /// </summary>
        public const int AdCoins = 2;
        /// <summary>
        /// An item whose Price equals this value is refused by BuyItem.
        /// </summary>
        public const int NotForSale = 999999;
        /// <summary>
        /// Not a sellable id: BuyItem refuses anything above 3999. BuyBattlePass looks up this id's
        /// price through Price.
        /// </summary>
        public const int BallPassItem = 9999;

        /// <summary>
        /// These are the keys of int_properties rows. Progress and Rewarded get the achievement
        /// number appended, giving progress1 to progress7 and rewarded1 to rewarded7.
        /// </summary>
        const string Coins = "coins", Xp = "xp", BallPassOwned = "ballPass", Skin = "skin", Weapon = "weapon",
            Complement = "complement", Trail = "trail", Progress = "progress", Rewarded = "rewarded", AdsDay = "adsDay", AdsSeen = "adsSeen";

        /// <summary>The tier targets of the seven achievements, as AchievementsController shows
        /// them; achievement 1's first tier is reached with any progress.</summary>
        static readonly int[][] achievementTargets =
        {
            new[] { 1, 100, 500 }, new[] { 1000, 5000, 10000 }, new[] { 100, 500, 1000 }, new[] { 5, 15, 30 },
            new[] { 15, 50, 100 }, new[] { 15, 50, 100 }, new[] { 15, 50, 100 }
        };

        /// <summary>Pack contents and base prices; each item already owned takes a quarter off.</summary>
        static readonly int[][] packs = { new[] { 211, 212, 213, 214 }, new[] { 409, 411, 413, 415 }, new[] { 1409, 1410, 1411, 1412 } };
        /// <summary>
        /// Indexed like packs. Each owned item takes packPrices[pack] / 4 off, so the first pack
        /// costs 500, or 250 with two of its items owned. The division is exact for all three
        /// prices.
        /// </summary>
        static readonly int[] packPrices = { 500, 900, 600 };

        /// <summary>A rule of the game says no: the request is answered with onError.</summary>
        private class Refused : Exception
        {
            /// <summary>
            /// Holds a LoginError or RegistrationError value as an int, which Register casts back.
            /// It is 0 when a rule gives no code.
            /// </summary>
            public readonly int code;

            public Refused(string message, int code = 0) : base(message)
            {
                this.code = code;
            }
        }

        /// <summary>
        /// InTransaction sets these for one work callback and Command reads them. Outside that
        /// window they hold null or an already disposed object.
        /// </summary>
        private static SqliteConnection connection;
        private static SqliteTransaction transaction;

        public void InitializeDatabase()
        {
            // Creates the folder and any missing parents, and leaves an existing folder as it is.
            System.IO.Directory.CreateDirectory(sysPath);
            Answer(db =>
            {
                // IF NOT EXISTS means repeated calls leave existing tables and rows alone. Names
                // and emails are UNIQUE, so a duplicate insert fails with a SqliteException.
                Execute("CREATE TABLE IF NOT EXISTS users (id INTEGER PRIMARY KEY AUTOINCREMENT, name TEXT NOT NULL UNIQUE, email TEXT NOT NULL UNIQUE, password TEXT NOT NULL)");
                // There is one row per user and key, and SetInt's INSERT OR REPLACE relies on this
                // primary key to overwrite rather than add a row.
                Execute("CREATE TABLE IF NOT EXISTS int_properties (user INTEGER NOT NULL, key TEXT NOT NULL, value INTEGER NOT NULL, PRIMARY KEY (user, key))");
                Execute("CREATE TABLE IF NOT EXISTS string_properties (user INTEGER NOT NULL, key TEXT NOT NULL, value TEXT NOT NULL, PRIMARY KEY (user, key))");
                // This primary key is what lets Grant's INSERT OR IGNORE skip an item the player
                // already owns.
                Execute("CREATE TABLE IF NOT EXISTS items (user INTEGER NOT NULL, item INTEGER NOT NULL, PRIMARY KEY (user, item))");
                // In Price, an offer row overrides ItemsDb.ListPrice, and an item with no row
                // sells at its list price.
                Execute("CREATE TABLE IF NOT EXISTS offers (item INTEGER PRIMARY KEY, price INTEGER NOT NULL)");
                // The result is ignored by the empty onSuccess; it exists only to give Answer's
                // type parameter a value.
                return 0;
            }, created => { }, error => Debug.LogError("The database at " + dbPath + " cannot be used: " + error));
        }

        /// <summary>
        /// Runs work in one transaction, then calls exactly one callback: onSuccess with its result,
        /// or onError with the reason a rule or the database gave.
        /// </summary>
        private static void Answer<T>(Func<SqliteConnection, T> work, Action<T> onSuccess, Action<string> onError)
        {
            T result;
            try
            {
                // A thrown exception leaves InTransaction before Commit, so the transaction is
                // disposed uncommitted and its writes roll back.
                result = InTransaction(work);
            }
            catch (Exception e) when (e is Refused || e is SqliteException)
            {
                // Refused carries the rule's message and SqliteException the database's message.
                // Exceptions of other types are not caught here.
                onError(e.Message);
                return;
            }
            // This is called outside the try, so an exception raised in onSuccess is not reported
            // as a failed request.
            onSuccess(result);
        }

        private static T InTransaction<T>(Func<SqliteConnection, T> work)
        {
            // Assigns the static field the helpers use. The using disposes it whether work returns
            // or throws.
            using (connection = new SqliteConnection(dbPath))
            {
                connection.Open();
                using (transaction = connection.BeginTransaction())
                {
                    // Work also receives the connection, though the helpers reach it through the
                    // static field.
                    T result = work(connection);
                    // Only reached when work returns normally. An SqliteTransaction disposed
                    // without Commit is rolled back.
                    transaction.Commit();
                    return result;
                }
            }
        }

        private static SqliteCommand Command(string sql, object[] values)
        {
            // This depends on the static connection and transaction, so it only works inside
            // InTransaction.
            SqliteCommand command = connection.CreateCommand();
            command.Transaction = transaction;
            command.CommandText = sql;
            for (int i = 0; i < values.Length; i++)
            {
                // Parameters are named $0, $1 and so on by position, matching the placeholders in
                // the SQL. Values are bound, not spliced into the text.
                command.Parameters.AddWithValue("$" + i, values[i]);
            }
            return command;
        }

        private static int Execute(string sql, params object[] values)
        {
            using (SqliteCommand command = Command(sql, values))
            {
                return command.ExecuteNonQuery();
            }
        }

        private static object Scalar(string sql, params object[] values)
        {
            using (SqliteCommand command = Command(sql, values))
            {
                // ExecuteScalar returns the first column of the first row, or null when no row
                // matches. Callers read null as "absent".
                return command.ExecuteScalar();
            }
        }

        private static List<int> Column(string sql, params object[] values)
        {
            List<int> found = new List<int>();
            using (SqliteCommand command = Command(sql, values))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    // Only the first column is read; each caller selects a single integer column.
                    found.Add(reader.GetInt32(0));
                }
            }
            return found;
        }

        private static long UserId(string username)
        {
            // A null name is looked up as the empty string. Register never stores an empty name,
            // so this ends in NonexistingUser.
            object id = Scalar("SELECT id FROM users WHERE name = $0", username ?? "");
            if (id == null)
            {
                // The code is a LoginError whichever request made the lookup.
                throw new Refused("No user " + username, (int)LoginError.NonexistingUser);
            }
            // SQLite integers come back as a boxed long, so the unboxing has to be to long.
            return (long)id;
        }

        private static int GetInt(long user, string key)
        {
            object value = Scalar("SELECT value FROM int_properties WHERE user = $0 AND key = $1", user, key);
            if (value == null)
            {
                // A missing key is refused, not given a default value. Register writes every key
                // that GetAllIntProperty and Achievements later read.
                throw new Refused("No property " + key);
            }
            // Unbox to long first, then narrow to int. Unboxing straight to int would throw
            // InvalidCastException.
            return (int)(long)value;
        }

        private static void SetInt(long user, string key, int value)
        {
            // Replaces the row with the same user and key, so one statement both creates and
            // updates.
            Execute("INSERT OR REPLACE INTO int_properties (user, key, value) VALUES ($0, $1, $2)", user, key, value);
        }

        /// <summary>Takes price coins from the user, refusing when there are fewer.</summary>
        private static void Charge(long user, int price)
        {
            int coins = GetInt(user, Coins);
            // Equal coins are enough: 80 coins pay a price of 80 and leave 0.
            if (coins < price)
            {
                throw new Refused("Not enough coins");
            }
            SetInt(user, Coins, coins - price);
        }

        private static bool Owns(long user, int item)
        {
            // SELECT 1 yields 1 when the row exists and null otherwise.
            return Scalar("SELECT 1 FROM items WHERE user = $0 AND item = $1", user, item) != null;
        }

        private static void Grant(long user, int item)
        {
            // Granting an item already owned changes nothing.
            Execute("INSERT OR IGNORE INTO items (user, item) VALUES ($0, $1)", user, item);
        }

        /// <summary>The price the shop shows: the offer's if there is one, else the list price.</summary>
        private static int Price(int item)
        {
            object offer = Scalar("SELECT price FROM offers WHERE item = $0", item);
            // The offer price is a boxed long like every SQLite integer.
            return offer != null ? (int)(long)offer : ItemsDb.ListPrice(item);
        }

        private static string Hash(string password, byte[] salt)
        {
            // PBKDF2 with SHA-256, 100000 iterations and a 32-byte key.
            byte[] hash = Rfc2898DeriveBytes.Pbkdf2(password, salt, 100000, HashAlgorithmName.SHA256, 32);
            // Stored as the base64 salt, a colon, then the base64 hash. Base64 never contains a
            // colon, so Matches can split on it.
            return Convert.ToBase64String(salt) + ":" + Convert.ToBase64String(hash);
        }

        private static bool Matches(string password, string stored)
        {
            string[] parts = stored.Split(':');
            // Rehashes the attempt with the stored salt and compares the raw bytes in constant
            // time. A stored value without exactly one colon never matches.
            return parts.Length == 2 && CryptographicOperations.FixedTimeEquals(
                Convert.FromBase64String(Hash(password, Convert.FromBase64String(parts[0])).Split(':')[1]), Convert.FromBase64String(parts[1]));
        }

        public IEnumerator Register(string email, string username, string password, Action<string> onSuccess,
            Action<RegistrationError> onError)
        {
            // The rest of the body runs on the enumerator's second step, one frame after
            // StartCoroutine begins it.
            yield return null;
            RegistrationError? error = null;
            // The fields are checked in this order, so with all three empty the error is
            // MissingEmailAddress.
            if (string.IsNullOrEmpty(email))
                error = RegistrationError.MissingEmailAddress;
            else if (string.IsNullOrEmpty(username))
                error = RegistrationError.MissingUsername;
            else if (string.IsNullOrEmpty(password))
                error = RegistrationError.MissingPassword;
            else
            {
                try
                {
                    // This does not go through Answer, because a failure here must become a
                    // RegistrationError rather than a string.
                    InTransaction(db =>
                    {
                        // These explicit checks give the specific errors. The UNIQUE columns alone
                        // would only raise a SqliteException, which is reported as
                        // DatabaseConnectionError.
                        if (Scalar("SELECT 1 FROM users WHERE email = $0", email) != null)
                            throw new Refused("Email taken", (int)RegistrationError.AlreadyExistingEmailAddress);
                        if (Scalar("SELECT 1 FROM users WHERE name = $0", username) != null)
                            throw new Refused("Username taken", (int)RegistrationError.AlreadyExistingUsername);
                        // Each user gets a fresh random 16-byte salt, so equal passwords store
                        // different hashes.
                        Execute("INSERT INTO users (name, email, password) VALUES ($0, $1, $2)", username, email, Hash(password, RandomNumberGenerator.GetBytes(16)));
                        // Reads back the new row's id by name, inside the same transaction.
                        long user = UserId(username);
                        // Values and keys are parallel arrays: index 3 pairs StartingSkin with the
                        // skin key, and so on.
                        int[] values = { StartingCoins, 0, 0, StartingSkin, StartingWeapon, StartingComplement, StartingTrail };
                        string[] keys = { Coins, Xp, BallPassOwned, Skin, Weapon, Complement, Trail };
                        for (int i = 0; i < keys.Length; i++)
                            SetInt(user, keys[i], values[i]);
                        // Writes progress1 to progress7 and rewarded1 to rewarded7 as 0, the keys
                        // that Achievements later requires.
                        for (int i = 1; i <= achievementTargets.Length; i++)
                        {
                            SetInt(user, Progress + i, 0);
                            SetInt(user, Rewarded + i, 0);
                        }
                        // Skins 1 to 10 become owned items of every new player.
                        for (int skin = 1; skin <= FreeSkins; skin++)
                            Grant(user, skin);
                        return user;
                    });
                }
                catch (Refused e)
                {
                    // Both Refused checks above carry a RegistrationError code.
                    error = (RegistrationError)e.code;
                }
                catch (SqliteException)
                {
                    error = RegistrationError.DatabaseConnectionError;
                }
            }
            // Exactly one callback runs, after all the work is finished.
            if (error == null)
                onSuccess(username);
            else
                onError(error.Value);
        }

        public IEnumerator Login(string username, string password, Action<string> onSuccess, Action<LoginError> onError)
        {
            yield return null;
            LoginError? error = null;
            if (string.IsNullOrEmpty(username))
                error = LoginError.MissingUsername;
            else if (string.IsNullOrEmpty(password))
                error = LoginError.MissingPassword;
            else
            {
                try
                {
                    // Only the stored hash is read inside the transaction; the slow PBKDF2 check
                    // runs after it has closed. The cast accepts null, which is the scalar result
                    // when no user has that name.
                    string stored = (string)InTransaction(db => Scalar("SELECT password FROM users WHERE name = $0", username));
                    if (stored == null)
                        error = LoginError.NonexistingUser;
                    else if (!Matches(password, stored))
                        error = LoginError.InvalidCredentials;
                }
                catch (SqliteException)
                {
                    // This lookup throws no Refused, so only database errors need catching here.
                    error = LoginError.DatabaseConnectionError;
                }
            }
            if (error == null)
                onSuccess(username);
            else
                onError(error.Value);
        }

        public IEnumerator GetIntProperty(string username, string key, Action<int> onSuccess, Action<string> onError)
        {
            yield return null;
            // UserId refuses an unknown name and GetInt refuses a missing key, and either refusal
            // reaches onError.
            Answer(db => GetInt(UserId(username), key), onSuccess, onError);
        }

        /// <summary>
        /// [coins, xp, ballPass, skin, weapon, complement, trail, progress and rewarded of the seven
        /// achievements in pairs, then the owned item ids], the layout ItemsDb.SetItemsDisplay reads.
        /// </summary>
        public IEnumerator GetAllIntProperty(string username, Action<int[]> onSuccess, Action<string> onError)
        {
            yield return null;
            Answer(db =>
            {
                long user = UserId(username);
                List<int> values = new List<int>();
                // The seven fixed values come first, at indexes 0 to 6.
                foreach (string key in new[] { Coins, Xp, BallPassOwned, Skin, Weapon, Complement, Trail })
                    values.Add(GetInt(user, key));
                // Next come fourteen values, progress then rewarded for each achievement, at
                // indexes 7 to 20.
                values.AddRange(Achievements(user));
                // Owned item ids follow in ascending order from index 21. A player registered here
                // owns at least skins 1 to 10.
                values.AddRange(Column("SELECT item FROM items WHERE user = $0 ORDER BY item", user));
                return values.ToArray();
            }, onSuccess, onError);
        }

        private static List<int> Achievements(long user)
        {
            List<int> values = new List<int>();
            // The loop runs over the length of achievementTargets, so a new achievement also needs
            // its keys written by Register.
            for (int i = 1; i <= achievementTargets.Length; i++)
            {
                values.Add(GetInt(user, Progress + i));
                values.Add(GetInt(user, Rewarded + i));
            }
            return values;
        }

        /// <summary>The offers as pairs [item, price, ...]; an offer is a row of the offers table.</summary>
        public IEnumerator GetOffersProperty(string username, Action<int[]> onSuccess, Action<string> onError)
        {
            yield return null;
            Answer(db =>
            {
                // The id itself is discarded; this call only refuses an unknown player, since the
                // offers are the same for everyone.
                UserId(username);
                List<int> pairs = new List<int>();
                using (SqliteCommand command = Command("SELECT item, price FROM offers ORDER BY item", new object[0]))
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Each row adds two ints, so the array length is twice the number of
                        // offers, and empty when there are none.
                        pairs.Add(reader.GetInt32(0));
                        pairs.Add(reader.GetInt32(1));
                    }
                }
                return pairs.ToArray();
            }, onSuccess, onError);
        }

        /// <summary>An item owned already costs nothing again; the ball pass is no item.</summary>
        public IEnumerator BuyItem(string username, int item, Action<int> onSuccess, Action<string> onError)
        {
            yield return null;
            Answer(db =>
            {
                long user = UserId(username);
                // Price is read before ownership is checked, so an item that is not for sale is
                // refused even when the player owns it.
                int price = Price(item);
                // Ids outside 1 to 3999, BallPassItem among them, are refused whatever their
                // price.
                if (item < 1 || item > 3999 || price == NotForSale)
                    throw new Refused("Item " + item + " is not for sale");
                if (!Owns(user, item))
                {
                    // Charge refuses when coins are short before Grant runs, so no item is granted
                    // unpaid.
                    Charge(user, price);
                    Grant(user, item);
                }
                // The item id is returned whether it was bought now or owned before.
                return item;
            }, onSuccess, onError);
        }

        private static IEnumerator BuyPack(string username, int pack, Action<int> onSuccess, Action<string> onError)
        {
            yield return null;
            Answer(db =>
            {
                long user = UserId(username);
                // The public wrappers pass 0, 1 or 2 here, which indexes packs and packPrices
                // alike.
                int price = packPrices[pack];
                foreach (int item in packs[pack])
                    if (Owns(user, item))
                        price -= packPrices[pack] / 4;
                // A price of 0 means all four items are already owned.
                if (price <= 0)
                    throw new Refused("Pack " + (pack + 1) + " is owned already");
                Charge(user, price);
                foreach (int item in packs[pack])
                    Grant(user, item);
                // The pack number is returned counting from 1, the same numbering the wrapper
                // names use.
                return pack + 1;
            }, onSuccess, onError);
        }

        public IEnumerator BuyItemPack1(string username, Action<int> onSuccess, Action<string> onError)
        {
            // This is not an iterator itself: it returns BuyPack's enumerator, which does the
            // deferred work.
            return BuyPack(username, 0, onSuccess, onError);
        }

        public IEnumerator BuyItemPack2(string username, Action<int> onSuccess, Action<string> onError)
        {
            return BuyPack(username, 1, onSuccess, onError);
        }

        public IEnumerator BuyItemPack3(string username, Action<int> onSuccess, Action<string> onError)
        {
            return BuyPack(username, 2, onSuccess, onError);
        }


        /// <summary>Buying the pass grants none of its rewards: the client asks for them.</summary>
        public IEnumerator BuyBattlePass(string username, int item, Action<int> onSuccess, Action<string> onError)
        {
            yield return null;
            Answer(db =>
            {
                long user = UserId(username);
                // Only the value 1 counts as owned; Register starts every player at 0.
                if (GetInt(user, BallPassOwned) == 1)
                    throw new Refused("The ball pass is owned already");
                // The price is the offer for BallPassItem when one exists, otherwise its list
                // price.
                Charge(user, Price(BallPassItem));
                SetInt(user, BallPassOwned, 1);
                return 1;
            }, onSuccess, onError);
        }

        /// <summary>10000 (random) and 1000, 2000, 3000 (none) are valid choices too.</summary>
        public IEnumerator SetDefaultSkins(string username, int skin, int weapon, int complement, int trail,
            Action<int> onSuccess, Action<string> onError)
        {
            yield return null;
            Answer(db =>
            {
                long user = UserId(username);
                SetInt(user, Skin, skin);
                SetInt(user, Weapon, weapon);
                SetInt(user, Complement, complement);
                SetInt(user, Trail, trail);
                // Only the skin is passed to onSuccess.
                return skin;
            }, onSuccess, onError);
        }

        public IEnumerator BuyCoins(string username, int coins, Action<int> onSuccess, Action<string> onError)
        {
            yield return null;
            Answer(db =>
            {
                long user = UserId(username);
                // Coins are added as given, and the new total is both stored and returned.
                int total = GetInt(user, Coins) + coins;
                SetInt(user, Coins, total);
                return total;
            }, onSuccess, onError);
        }

        /// <summary>1 and AdCoins credited while the player has watched fewer than DailyAdsCap ads
        /// today (UTC); else 0.</summary>
        public IEnumerator CanShowAds(string username, Action<int> onSuccess, Action<string> onError)
        {
            yield return null;
            Answer(db =>
            {
                long user = UserId(username);
                // The UTC date as an eight-digit yyyyMMdd int, used only for equality comparison.
                int today = int.Parse(DateTime.UtcNow.ToString("yyyyMMdd"));
                // Seen counts today's ads only when adsDay holds today's value. An earlier day, or
                // no adsDay row yet, starts the count at 0.
                int seen = Scalar("SELECT 1 FROM int_properties WHERE user = $0 AND key = $1 AND value = $2", user, AdsDay, today) != null ? GetInt(user, AdsSeen) : 0;
                // For example, with seen at 4 the call records 5 and credits 2 coins. The next
                // call on the same day sees 5 and returns 0 without writing anything.
                if (seen >= DailyAdsCap)
                    return 0;
                // AdsDay and adsSeen are always written together, so an adsSeen row exists
                // whenever adsDay matches today.
                SetInt(user, AdsDay, today);
                SetInt(user, AdsSeen, seen + 1);
                SetInt(user, Coins, GetInt(user, Coins) + AdCoins);
                return 1;
            }, onSuccess, onError);
        }

        /// <summary>0 buys the next ball pass level for BallPassLevelPrice coins: xp rises to that
        /// level's threshold. A positive value adds that much xp.</summary>
        public IEnumerator AddXp(string username, int xp, Action<int> onSuccess, Action<string> onError)
        {
            yield return null;
            Answer(db =>
            {
                long user = UserId(username);
                int total = GetInt(user, Xp);
                // Zero and negative xp both take the purchase branch.
                if (xp > 0)
                    total += xp;
                else
                {
                    int level = BallPass.LevelForXp(total);
                    // A player already at BallPass.MaxLevel or above is refused before any charge.
                    if (level >= BallPass.MaxLevel)
                        throw new Refused("The ball pass is at its last level");
                    Charge(user, BallPassLevelPrice);
                    // This replaces the total rather than adding to it: xp becomes level times
                    // BallPass.XpPerLevel.
                    total = level * BallPass.XpPerLevel;
                }
                SetInt(user, Xp, total);
                // Both branches return the new xp total.
                return total;
            }, onSuccess, onError);
        }

        /// <summary>
        /// Takes a user id, not a name, and calls InTransaction without Answer, so a Refused or
        /// SqliteException reaches the caller.
        /// </summary>
        public void GetCoins(int userId, int coins)
        {
            InTransaction(db =>
            {
                // GetInt refuses an id that has no coins row.
                SetInt(userId, Coins, GetInt(userId, Coins) + coins);
                return 0;
            });
        }

        public void GetXpForAchievements(int userId, int xp)
        {
            InTransaction(db =>
            {
                // Same shape as GetCoins, applied to the xp key.
                SetInt(userId, Xp, GetInt(userId, Xp) + xp);
                return 0;
            });
        }

        public IEnumerator GetAchievements(string username, Action<int[]> onSuccess, Action<string> onError)
        {
            yield return null;
            // Returns fourteen ints: progress and rewarded for achievements 1 to 7 in turn.
            Answer(db => Achievements(UserId(username)).ToArray(), onSuccess, onError);
        }

        /// <summary>
        /// ballPass is the only float parameter in the provider; achievements is an array that may
        /// be empty or null. Each achievement's rewarded tiers rise to those its progress reaches and
        /// never fall. The tiers carry no reward that the game names.
        /// </summary>
        public IEnumerator SetAchievementsAndExperience(string username, float ballPass, int xp, int[] achievements, Action<int> onSuccess, Action<string> onError)
        {
            yield return null;
            Answer(db =>
            {
                long user = UserId(username);
                // The xp argument is added once, separately from achievement progress.
                int total = GetInt(user, Xp) + xp;
                SetInt(user, Xp, total);
                for (int i = 0; i < achievementTargets.Length; i++)
                {
                    // A null or short array adds 0 to the remaining achievements, and extra
                    // elements are ignored.
                    int progress = GetInt(user, Progress + (i + 1)) + (achievements != null && i < achievements.Length ? achievements[i] : 0);
                    // Counts the tiers whose target the progress meets. Achievement 4 with
                    // progress 16 reaches 5 and 15, which gives 2.
                    int reached = Array.FindAll(achievementTargets[i], target => progress >= target).Length;
                    SetInt(user, Progress + (i + 1), progress);
                    // Max keeps an earlier, higher tier count.
                    SetInt(user, Rewarded + (i + 1), Math.Max(reached, GetInt(user, Rewarded + (i + 1))));
                }
                // Returns the new xp total.
                return total;
            }, onSuccess, onError);
        }

        public IEnumerator GetStringProperty(string username, string key, Action<string> onSuccess,
            Action<string> onError)
        {
            yield return null;
            Answer(db =>
            {
                // UserId runs before the query, so an unknown user is refused before any key
                // lookup.
                object value = Scalar("SELECT value FROM string_properties WHERE user = $0 AND key = $1", UserId(username), key);
                if (value == null)
                    throw new Refused("No property " + key);
                // The value column is TEXT NOT NULL, so a found row always holds a string.
                return (string)value;
            }, onSuccess, onError);
        }

        public IEnumerator SetStringProperty(string username, string key, string value, Action<string> onSuccess,
            Action<string> onError)
        {
            yield return null;
            Answer(db =>
            {
                // Creates or overwrites the row for this user and key.
                Execute("INSERT OR REPLACE INTO string_properties (user, key, value) VALUES ($0, $1, $2)", UserId(username), key, value);
                return value;
            }, onSuccess, onError);
        }

        public IEnumerator SetIntProperty(string username, string key, int value, Action<int> onSuccess, Action<string> onError)
        {
            yield return null;
            Answer(db =>
            {
                // Writes under whatever key is given, into the same int_properties rows the named
                // operations read.
                SetInt(UserId(username), key, value);
                return value;
            }, onSuccess, onError);
        }
    }

    /// <summary>
    /// A plain holder for a users row plus its int and string properties, keyed by name.
    /// </summary>
    public class User
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public Dictionary<string, int> IntProperties { get; set; }
        public Dictionary<string, string> StringProperties { get; set; }
    }

}
