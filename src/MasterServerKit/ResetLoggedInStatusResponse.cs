using System;

namespace MasterServerKit
{
    /// <summary>
    /// Reply to a logged-in status reset; it carries only a status and message.
    /// </summary>
    [Serializable]
    public struct ResetLoggedInStatusResponse
    {
        /// <summary>Request status.</summary>
        public string status;
        /// <summary>If there's an error, contains the error message.</summary>
        public string message;
    }
}
