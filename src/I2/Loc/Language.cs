/*
 * Defines enums for language data flags, plural categories, spreadsheet update modes and
 * translation flags.
 */
using UnityEngine;

using Object = UnityEngine.Object;

namespace I2.Loc
{
	#region Enums

	/// <summary>
	/// Each value is a distinct bit, so values combine bitwise.
	/// </summary>
	public enum eLanguageDataFlags
	{
		DISABLED = 1,
		KEEP_LOADED = 2,
		NOT_LOADED = 4
	}

	public enum ePluralType
	{
		Zero,
		One,
		Two,
		Few,
		Many,
		Plural
	}

	public enum eSpreadsheetUpdateMode
	{
		None, Replace, Merge, AddNewTerms
	}

	[System.Flags]
	public enum TranslationFlag : byte
	{
		Normal = 0b0001,
		AutoTranslated = 0b0010,
	}

	#endregion
}
