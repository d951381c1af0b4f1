using System;

namespace MasterServerKit
{
    /// <summary>
    /// Data structure for the response when sending a registration request.
    /// </summary>
    [Serializable]
    public struct RegisterResponse
    {
        /// <summary>The status of the opeartion.</summary>
        public string status;
        /// <summary>In case of error, contains the message.</summary>
        public string message;

        /// <summary>Player session token.</summary>
        public string token;

        /// <summary>Error code.</summary>
        public int error;
    }
}
