using System;

namespace MasterServerKit
{
    /// <summary>
    /// Data structure for the response when sending a set property request.
    /// </summary>
    [Serializable]
    public struct SetPropertyResponse
    {
        /// <summary>The status of the opeartion.</summary>
        public string status;
        /// <summary>In case of error, contains the message.</summary>
        public string message;
        /// <summary>Formatted value that is already appended to the key value in the database.</summary>
        public string value;
    }   
}
