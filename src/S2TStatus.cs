namespace DazzleUI2.Demo
{
    /// <summary>
    /// Stage of a transcription run on a page.
    /// </summary>
    public enum S2TStatus
    {
        Init,
        ChangeFile,
        LoadingFile,
        Loaded,
        S2Ting,
        S2Ted
    }
}
