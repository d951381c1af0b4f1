using System.Collections;
using System.Collections.Generic;
using System;

namespace MasterServerKit
{
    /// <summary>
    /// Interface for a Database provider that connects to a database.
    /// </summary>
    public interface IDatabaseProvider
    {
        /// <summary>
        /// Method that initializes the database. This is called before anything else.
        /// </summary>
        void InitializeDatabase();

        /// <summary>
        /// Coroutine for creating a new user in the database.
        /// </summary>
        /// <param name="email">Email adress.</param>
        /// <param name="username">Username.</param>
        /// <param name="password">Password.</param>
        /// <param name="onSuccess">The session token of the created account.</param>
        /// <param name="onError">Contains the type of error that occured.</param>
        /// <returns>Enumerator.</returns>
        IEnumerator Register(string email, string username, string password, Action<string> onSuccess, Action<RegistrationError> onError);

        /// <summary>
        /// Coroutine that confirms the user credentials. This should also return a session token, so the user doesnt have to be logged in every time.
        /// </summary>
        /// <param name="username">Username.</param>
        /// <param name="password">Password.</param>
        /// <param name="onSuccess">The session token of the logged in account.</param>
        /// <param name="onError">Contains the type of error that occured.</param>
        /// <returns>Enumerator.</returns>
        IEnumerator Login(string username, string password, Action<string> onSuccess, Action<LoginError> onError);

        /// <summary>
        /// Coroutine to retrieve a user property.
        /// </summary>
        /// <param name="username">Username.</param>
        /// <param name="key">Property name.</param>
        /// <param name="onSuccess">Callback to be called when the operation has been successfully executed.</param>
        /// <param name="onError">Callback to be called when encounter an error.</param>
        /// <returns>Enumerator.</returns>
        IEnumerator GetIntProperty(string username, string key, Action<int> onSuccess, Action<string> onError);

        /// <summary>
        /// Coroutine to modify a user property.
        /// </summary>
        /// <param name="username">Username.</param>
        /// <param name="key">Property name.</param>
        /// <param name="value">Values to be appended.</param>
        /// <param name="onSuccess">Callback to be called when the operation has been successfully executed.</param>
        /// <param name="onError">Callback to be called when encounter an error.</param>
        /// <returns>Enumerator.</returns>
        IEnumerator SetIntProperty(string username, string key, int value, Action<int> onSuccess, Action<string> onError);

        /// <summary>
        /// Coroutine to add player buy item.
        /// </summary>
        /// <param name="username">Username.</param>
        /// <param name="value">Values value.</param>
        /// <param name="onSuccess">Callback to be called when the operation has been successfully executed.</param>
        /// <param name="onError">Callback to be called when encounter an error.</param>
        /// <returns>Enumerator.</returns>
        IEnumerator BuyItem(string username, int value, Action<int> onSuccess, Action<string> onError);

        /// <summary>
        /// Coroutine to add player buy item pack 1.
        /// </summary>
        /// <param name="username">Username.</param>
        /// <param name="onSuccess">Callback to be called when the operation has been successfully executed.</param>
        /// <param name="onError">Callback to be called when encounter an error.</param>
        /// <returns>Enumerator.</returns>
        IEnumerator BuyItemPack1(string username, Action<int> onSuccess, Action<string> onError);

        /// <summary>
        /// Coroutine to add player buy item pack 2.
        /// </summary>
        /// <param name="username">Username.</param>
        /// <param name="onSuccess">Callback to be called when the operation has been successfully executed.</param>
        /// <param name="onError">Callback to be called when encounter an error.</param>
        /// <returns>Enumerator.</returns>
        IEnumerator BuyItemPack2(string username, Action<int> onSuccess, Action<string> onError);

        /// <summary>
        /// Coroutine to add player buy item pack 3.
        /// </summary>
        /// <param name="username">Username.</param>
        /// <param name="onSuccess">Callback to be called when the operation has been successfully executed.</param>
        /// <param name="onError">Callback to be called when encounter an error.</param>
        /// <returns>Enumerator.</returns>
        IEnumerator BuyItemPack3(string username, Action<int> onSuccess, Action<string> onError);

        /// <summary>
        /// Coroutine to add player buy coins.
        /// </summary>
        /// <param name="username">Username.</param>
        /// <param name="value">Values value.</param>
        /// <param name="onSuccess">Callback to be called when the operation has been successfully executed.</param>
        /// <param name="onError">Callback to be called when encounter an error.</param>
        /// <returns>Enumerator.</returns>
        IEnumerator BuyCoins(string username, int value, Action<int> onSuccess, Action<string> onError);

        /// <summary>
        /// Coroutine to check whether ads can be shown to the player.
        /// </summary>
        /// <param name="username">Username.</param>
        /// <param name="onSuccess">Callback to be called when the operation has been successfully executed.</param>
        /// <param name="onError">Callback to be called when encounter an error.</param>
        /// <returns>Enumerator.</returns>
        IEnumerator CanShowAds(string username, Action<int> onSuccess, Action<string> onError);

        /// <summary>
        /// Coroutine to add player buy battle pass.
        /// </summary>
        /// <param name="username">Username.</param>
        /// <param name="value">Values value.</param>
        /// <param name="onSuccess">Callback to be called when the operation has been successfully executed.</param>
        /// <param name="onError">Callback to be called when encounter an error.</param>
        /// <returns>Enumerator.</returns>
        IEnumerator BuyBattlePass(string username, int value, Action<int> onSuccess, Action<string> onError);

        /// <summary>
        /// Coroutine to set player buy skin.
        /// </summary>
        /// <param name="username">Username.</param>
        /// <param name="skin">Skin value.</param>
        /// <param name="weapon">Weapon value.</param>
        /// <param name="complement">Complement value.</param>
        /// <param name="trail">Trail value.</param>
        /// <param name="onSuccess">Callback to be called when the operation has been successfully executed.</param>
        /// <param name="onError">Callback to be called when encounter an error.</param>
        /// <returns>Enumerator.</returns>
        IEnumerator SetDefaultSkins(string username, int skin, int weapon, int complement, int trail, Action<int> onSuccess, Action<string> onError);

        /// <summary>
        /// Coroutine to add player xp.
        /// </summary>
        /// <param name="username">Username.</param>
        /// <param name="value">Values value.</param>
        /// <param name="onSuccess">Callback to be called when the operation has been successfully executed.</param>
        /// <param name="onError">Callback to be called when encounter an error.</param>
        /// <returns>Enumerator.</returns>
        IEnumerator AddXp(string username, int value, Action<int> onSuccess, Action<string> onError);

        /// <summary>
        /// Coroutine to retrieve all properties.
        /// </summary>
        /// <param name="username">Username.</param>
        /// <param name="onSuccess">Callback to be called when the operation has been successfully executed.</param>
        /// <param name="onError">Callback to be called when encounter an error.</param>
        /// <returns>Enumerator.</returns>
        IEnumerator GetAllIntProperty(string username, Action<int[]> onSuccess, Action<string> onError);

        /// <summary>
        /// Coroutine to retrieve the offers properties.
        /// </summary>
        /// <param name="username">Username.</param>
        /// <param name="onSuccess">Callback to be called when the operation has been successfully executed.</param>
        /// <param name="onError">Callback to be called when encounter an error.</param>
        /// <returns>Enumerator.</returns>
        IEnumerator GetOffersProperty(string username, Action<int[]> onSuccess, Action<string> onError);

        /// <summary>
        /// Coroutine to store a player's achievements and experience.
        /// </summary>
        /// <param name="player1Aux">Username.</param>
        /// <param name="ballPass">Ball pass value.</param>
        /// <param name="xpPlayer1">Experience value.</param>
        /// <param name="achievementsPlayer1">Achievements values.</param>
        /// <param name="onSuccess">Callback to be called when the operation has been successfully executed.</param>
        /// <param name="onError">Callback to be called when encounter an error.</param>
        /// <returns>Enumerator.</returns>
        IEnumerator SetAchievementsAndExperience(string player1Aux, float ballPass, int xpPlayer1, int[] achievementsPlayer1, Action<int> onSuccess, Action<string> onError);

        /// <summary>
        /// Coroutine to retrieve a user property.
        /// </summary>
        /// <param name="username">Username.</param>
        /// <param name="key">Property name.</param>
        /// <param name="onSuccess">Callback to be called when the operation has been successfully executed.</param>
        /// <param name="onError">Callback to be called when encounter an error.</param>
        /// <returns>Enumerator.</returns>
        IEnumerator GetStringProperty(string username, string key, Action<string> onSuccess, Action<string> onError);        

        /// <summary>
        /// Coroutine to modify a user property.
        /// </summary>
        /// <param name="username">Username.</param>
        /// <param name="key">Property name.</param>
        /// <param name="value">Values to be appended.</param>
        /// <param name="onSuccess">Callback to be called when the operation has been successfully executed.</param>
        /// <param name="onError">Callback to be called when encounter an error.</param>
        /// <returns>Enumerator.</returns>
        IEnumerator SetStringProperty(string username, string key, string value, Action<string> onSuccess, Action<string> onError);
    }   
}
