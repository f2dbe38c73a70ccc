namespace DazzleUI2.Demo
{
    /// <summary>
    /// Shared members imported by EditWindow with using static.
    /// </summary>
    public static class Global
    {
    }
}
