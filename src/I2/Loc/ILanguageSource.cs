/*
 * Declares small contracts and enums for localization: a source that exposes LanguageSourceData, a
 * parameter lookup by name, loading assets from bundles, and enums for flags, plural forms and
 * spreadsheet update modes.
 */
using System;

namespace I2.Loc
{
	public interface ILanguageSource
    {
        LanguageSourceData SourceData { get; set; }
    }

    public interface ILocalizationParamsManager
    {
        string GetParameterValue(string Param);
    }

    public interface IResourceManager_Bundles
    {
        UnityEngine.Object LoadFromBundle(string path, System.Type assetType);
    }

    public enum TranslationFlag : byte { Normal = 0x01, AutoTranslated = 0x02 }
    public enum eLanguageDataFlags
    {
        /// <summary>
        /// Each value is a distinct bit, so several can be combined in one mask.
        /// </summary>
        DISABLED    = 0x01,
        KEEP_LOADED = 0x02,
        NOT_LOADED  = 0x04,
    }
    public enum ePluralType { Zero, One, Two, Few, Many, Plural }
    public enum eSpreadsheetUpdateMode { None, Replace, Merge, AddNewTerms }
}
