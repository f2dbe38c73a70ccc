namespace DemoRichText.Model
{
    /// <summary>
    /// The editor's format buttons; a button's Tag spells one of these names.
    /// </summary>
    public enum BTNType
    {
        FontSize,
        Font,
        BackgroundColor,
        ForeColor,
        StrikeLine,
        Pic
    }
}
