namespace QuickGolf
{
    /// <summary>
    /// Rich-text colour names used in log messages; each name is written as is into the color tag.
    /// </summary>
    public enum DebugColors
    {
        lime,
        blue,
        red
    }
}
