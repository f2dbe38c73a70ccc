namespace DazzleUI2.Demo
{
    /// <summary>
    /// What the program is doing: Audio while a page records the microphone, so the main window
    /// refuses to close.
    /// </summary>
    public enum ProgramStatus
    {
        None,
        Audio
    }
}
