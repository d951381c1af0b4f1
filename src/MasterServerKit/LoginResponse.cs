using System;

namespace MasterServerKit
{
    /// <summary>
    /// Data structure for the response when sending a login request.
    /// </summary>
    [Serializable]
    public struct LoginResponse
    {
        /// <summary>The status of the opeartion.</summary>
        public string status;
        /// <summary>In case of error, contains the message.</summary>
        public string message;
        /// <summary>Session token.</summary>
        public string token;
        /// <summary>Username.</summary>
        public string username;
        /// <summary>Error code.</summary>
        public int error;
    }
}
