/*
 * Routes every account, property and purchase request to one shared database provider through
 * static methods. A static constructor creates a SQLiteProvider and initializes it once, before
 * any method here can run. Each method passes its arguments through unchanged and returns the
 * provider's IEnumerator. Callers must iterate that enumerator, usually by starting it as a Unity
 * coroutine, to run any work the provider puts inside it. Results come back through the onSuccess
 * and onError callbacks, not through a return value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MasterServerKit
{
    public static class DatabaseService
    {
        /// <summary>
        /// Every caller shares this one provider instance. Only the static constructor assigns it,
        /// so nothing shown here can swap the backend at runtime.
        /// </summary>
        private static IDatabaseProvider database; 

        /// <summary>
        /// The runtime runs this once, before the first access to any member. If InitializeDatabase
        /// throws, later uses of DatabaseService fail with a TypeInitializationException.
        /// </summary>
        static DatabaseService()
        {
            database = new SQLiteProvider();
            database.InitializeDatabase();  
        }

        /// <summary>
        /// Registration failures arrive as a RegistrationError through onError. Success hands
        /// onSuccess a string whose content the provider decides.
        /// </summary>
        public static IEnumerator Register(string email, string username, string password, System.Action<string> onSuccess, System.Action<RegistrationError> onError)
        {
            return database.Register(email, username, password, onSuccess, onError);
        }

        /// <summary>
        /// Login has its own LoginError type for failures, unlike the property methods below, which
        /// report errors as plain strings.
        /// </summary>
        public static IEnumerator Login(string username, string password, System.Action<string> onSuccess, System.Action<LoginError> onError)
        {
            return database.Login(username, password, onSuccess, onError);
        }

        public static IEnumerator GetIntProperty(string username, string key, System.Action<int> onSuccess, System.Action<string> onError)
        {
            return database.GetIntProperty(username, key, onSuccess, onError);
        }

        /// <summary>
        /// Returns every int property of the user at once, as an array. The order of the array is
        /// set by the provider.
        /// </summary>
        public static IEnumerator GetAllIntProperty(string username, System.Action<int[]> onSuccess, System.Action<string> onError)
        {
            return database.GetAllIntProperty(username, onSuccess, onError);
        }

        public static IEnumerator GetOffersProperty(string username, System.Action<int[]> onSuccess, System.Action<string> onError)
        {
            return database.GetOffersProperty(username, onSuccess, onError);
        }

        public static IEnumerator SetIntProperty(string username, string key, int value, System.Action<int> onSuccess, System.Action<string> onError)
        {
            return database.SetIntProperty(username, key, value, onSuccess, onError);
        }

        /// <summary>
        /// The player name, ball-pass value, experience and achievement array go through in this
        /// order. Argument order must match the provider's signature.
        /// </summary>
        public static IEnumerator SetAchievementsAndExperience(string player1Aux, float ballPass, int xpPlayer1, int[] achievementsPlayer1, System.Action<int> onSuccess, System.Action<string> onError)
        {
            return database.SetAchievementsAndExperience(player1Aux, ballPass, xpPlayer1, achievementsPlayer1, onSuccess, onError);
        }
        /// <summary>
        /// The meaning of value, whether an item id or a price, is defined by the provider. The
        /// same holds for BuyCoins and BuyBattlePass.
        /// </summary>
        public static IEnumerator BuyItem(string username, int value, System.Action<int> onSuccess, System.Action<string> onError)
        {
            return database.BuyItem(username, value, onSuccess, onError);
        }
        /// <summary>
        /// The three pack purchases take only the username, so the provider decides what each pack
        /// contains and costs.
        /// </summary>
        public static IEnumerator BuyItemPack1(string username, System.Action<int> onSuccess, System.Action<string> onError)
        {
            return database.BuyItemPack1(username, onSuccess, onError);
        }
        public static IEnumerator BuyItemPack2(string username, System.Action<int> onSuccess, System.Action<string> onError)
        {
            return database.BuyItemPack2(username, onSuccess, onError);
        }
        public static IEnumerator BuyItemPack3(string username, System.Action<int> onSuccess, System.Action<string> onError)
        {
            return database.BuyItemPack3(username, onSuccess, onError);
        }
        public static IEnumerator BuyCoins(string username, int value, System.Action<int> onSuccess, System.Action<string> onError)
        {
            return database.BuyCoins(username, value, onSuccess, onError);
        }
        public static IEnumerator CanShowAds(string username, System.Action<int> onSuccess, System.Action<string> onError)
        {
            return database.CanShowAds(username, onSuccess, onError);
        }
        public static IEnumerator BuyBattlePass(string username, int value, System.Action<int> onSuccess, System.Action<string> onError)
        {
            return database.BuyBattlePass(username, value, onSuccess, onError);
        }

        /// <summary>
        /// The skin, weapon, complement and trail ids are forwarded in this order. Swapping
        /// arguments at a call site would store them under the wrong slots.
        /// </summary>
        public static IEnumerator SetDefaultSkins(string username, int skin, int weapon, int complement, int trail, System.Action<int> onSuccess, System.Action<string> onError)
        {
            return database.SetDefaultSkins(username, skin, weapon, complement, trail, onSuccess, onError);
        }

        public static IEnumerator AddXp(string username, int value, System.Action<int> onSuccess, System.Action<string> onError)
        {
            return database.AddXp(username, value, onSuccess, onError);
        }

        public static IEnumerator GetStringProperty(string username, string key, System.Action<string> onSuccess, System.Action<string> onError)
        {
            return database.GetStringProperty(username, key, onSuccess, onError);
        }

        /// <summary>
        /// The string counterpart of SetIntProperty. onSuccess receives a string, where the int
        /// version receives an int.
        /// </summary>
        public static IEnumerator SetStringProperty(string username, string key, string value, System.Action<string> onSuccess, System.Action<string> onError)
        {
            return database.SetStringProperty(username, key, value, onSuccess, onError);
        }
    }
}
