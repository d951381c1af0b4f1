using System;

namespace MasterServerKit
{
    /// <summary>
    /// Data structure for the response when sending a get property request.
    /// </summary>
    [Serializable]
    public struct GetPropertyResponse
    {
        /// <summary>The status of the opeartion.</summary>
        public string status;
        /// <summary>In case of error, contains the message.</summary>
        public string message;
        /// <summary>Response value.</summary>
        public string value;
    }   
}
