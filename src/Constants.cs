namespace QuickGolf
{
    public static class Constants
    {
        public const string _fieldPartHolder = "FieldPartsHolder";
        /// <summary> Prefix of the PlayerPrefs key marking a theme as bought. </summary>
        public const string _isUnlocked = "IsUnlocked_";
        /// <summary> Resources folder holding one JSON file per theme. </summary>
        public const string _themesSettings = "ThemesSettings";
    }
}
