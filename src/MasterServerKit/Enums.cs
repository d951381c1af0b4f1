namespace MasterServerKit
{
    /// <summary>
    /// Define level of logging detail transmitted.
    /// </summary>
    public enum LogLevel
    {
        /// <summary>Only log necessary debug information.</summary>
        None = 0,
        /// <summary>Only log if there's error.</summary>
        Error = 1,
        /// <summary>Only log if there's warning.</summary>
        Warning = 2,
        /// <summary>Log everything.</summary>
        Verbose = 3,
    }

    /// <summary>
    /// Define which side the add-on will be used.
    /// </summary>
    public enum ClientAddonType
    {
        /// <summary>This is a Master server add-on.</summary>
        MasterServer,
        /// <summary>This is a Game server add-on.</summary>
        Game
    }

    /// <summary>
    /// Define error types related to room registration.
    /// </summary>
    public enum CreateGameRoomError
    {
        /// <summary>Zone server is not available.</summary>
        ZoneServerUnavailable,
    }

    /// <summary>
    /// Define error types related to player login.
    /// </summary>
    public enum LoginError
    {
        /// <summary>Database temporarily offline.</summary>
        DatabaseConnectionError,
        /// <summary>Username is empty.</summary>
        MissingUsername,
        /// <summary>Password is empty.</summary>
        MissingPassword,
        /// <summary>Username does not exist.</summary>
        NonexistingUser,
        /// <summary>Username and password is incorrect.</summary>
        InvalidCredentials,
        /// <summary>Server has reach its capacity.</summary>           
        ServerFull,
        /// <summary>Client is not authenticated.</summary>
        AuthenticationRequired,
        /// <summary>Client is already authenticated.</summary>
        UserAlreadyLoggedIn
    }

    /// <summary>
    /// Define error types related to player registration.
    /// </summary>
    public enum RegistrationError
    {
        /// <summary>Database temporarily offline.</summary>
        DatabaseConnectionError,
        /// <summary>Email address is empty.</summary>
        MissingEmailAddress,
        /// <summary>Username is empty.</summary>
        MissingUsername,
        /// <summary>Password is empty.</summary>
        MissingPassword,
        /// <summary>Email address already exists in the database.</summary>
        AlreadyExistingEmailAddress,
        /// <summary>Username already exists in the database.</summary>
        AlreadyExistingUsername,
    }

    /// <summary>
    /// Define error types related to room login.
    /// </summary>
    public enum JoinGameRoomError
    {
        /// <summary>Room is full of players.</summary>
        GameFull,
        /// <summary>Room has already expired.</summary>
        GameExpired,
        /// <summary>Room password is incorrect.</summary>
        InvalidPassword,
    }
}
