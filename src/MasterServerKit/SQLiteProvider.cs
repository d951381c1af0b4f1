using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;

namespace MasterServerKit
{
    /// <summary>
    /// Each IEnumerator method is meant to run as a coroutine, and its signature reports results
    /// through the onSuccess or onError callback rather than a return value.
    /// </summary>
    public class SQLiteProvider : IDatabaseProvider
    {
        private static readonly string databaseName = "database";
        private static readonly string sysPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        /// <summary>
        /// Built once per type from the per-user application-data folder, e.g. "&lt;AppData&gt;"
        /// gives "URI=file:&lt;AppData&gt;/database.s3db"; a forward slash is joined in whatever
        /// the platform's separator.
        /// </summary>
        private static readonly string dbPath = "URI=file:" + sysPath + "/" + databaseName + ".s3db";

        public void InitializeDatabase()
        {

        }

        /// <summary>
        /// Each coroutine body here yields a single null, so a caller waiting on it resumes after
        /// one frame.
        /// </summary>
        public IEnumerator Register(string email, string username, string password, Action<string> onSuccess,
            Action<RegistrationError> onError)
        {
            yield return null;
        }

        public IEnumerator Login(string username, string password, Action<string> onSuccess, Action<LoginError> onError)
        {
            yield return null;
        }

        public IEnumerator GetIntProperty(string username, string key, Action<int> onSuccess, Action<string> onError)
        {
            yield return null;
        }

        public IEnumerator GetAllIntProperty(string username, Action<int[]> onSuccess, Action<string> onError)
        {
            yield return null;
        }

        public IEnumerator GetOffersProperty(string username, Action<int[]> onSuccess, Action<string> onError)
        {
            yield return null;
        }

        public IEnumerator BuyItem(string username, int item, Action<int> onSuccess, Action<string> onError)
        {
            yield return null;
        }

        public IEnumerator BuyItemPack1(string username, Action<int> onSuccess, Action<string> onError)
        {
            yield return null;
        }

        public IEnumerator BuyItemPack2(string username, Action<int> onSuccess, Action<string> onError)
        {
            yield return null;
        }

        public IEnumerator BuyItemPack3(string username, Action<int> onSuccess, Action<string> onError)
        {
            yield return null;
        }


        public IEnumerator BuyBattlePass(string username, int item, Action<int> onSuccess, Action<string> onError)
        {
            yield return null;
        }

        public IEnumerator SetDefaultSkins(string username, int skin, int weapon, int complement, int trail,
            Action<int> onSuccess, Action<string> onError)
        {
            yield return null;
        }

        public IEnumerator BuyCoins(string username, int coins, Action<int> onSuccess, Action<string> onError)
        {
            yield return null;
        }

        public IEnumerator CanShowAds(string username, Action<int> onSuccess, Action<string> onError)
        {
            yield return null;
        }

        public IEnumerator AddXp(string username, int xp, Action<int> onSuccess, Action<string> onError)
        {
            yield return null;
        }

        /// <summary>
        /// Unlike the coroutines around them, GetCoins and GetXpForAchievements return void and
        /// take a numeric userId instead of a username, so they run synchronously with no
        /// callbacks.
        /// </summary>
        public void GetCoins(int userId, int coins)
        {
        }

        public void GetXpForAchievements(int userId, int xp)
        {
        }

        public IEnumerator GetAchievements(string username, Action<int[]> onSuccess, Action<string> onError)
        {
            yield return null;
        }

        /// <summary>
        /// ballPass is the only float parameter in the provider; achievements is an array that may
        /// be empty or null.
        /// </summary>
        public IEnumerator SetAchievementsAndExperience(string username, float ballPass, int xp, int[] achievements, Action<int> onSuccess, Action<string> onError)
        {
            yield return null;
        }

        public IEnumerator GetStringProperty(string username, string key, Action<string> onSuccess,
            Action<string> onError)
        {
            yield return null;
        }

        public IEnumerator SetStringProperty(string username, string key, string value, Action<string> onSuccess,
            Action<string> onError)
        {
            yield return null;
        }

        public IEnumerator SetIntProperty(string username, string key, int value, Action<int> onSuccess, Action<string> onError)
        {
            return null;
        }
    }

    /// <summary>
    /// IntProperties and StringProperties are auto-properties, so they stay null until assigned;
    /// code reading them must create the dictionaries first.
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
