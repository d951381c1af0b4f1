//////////////////////////////////////////
/// MasterServerKit
///
/// Util to handle properties.
//////////////////////////////////////////

using System;

//////////////////////////////////////////
namespace MasterServerKit
{
    /// <summary>
    /// A class to hold parameters and their respective values.
    /// </summary>
    [System.Serializable]
    public class Property
    {
        /// <summary>
        /// Both fields are strings, so numeric values must be converted by whoever reads them.
        /// Serializable lets Unity store it and show it in the editor.
        /// </summary>
        public string name;
        public string value;
    }
}
