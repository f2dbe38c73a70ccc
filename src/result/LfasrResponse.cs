namespace DazzleUI2.Demo.result
{
    /// <summary>
    /// Reply of the long-audio transcription service. Issue 5 fills it.
    /// </summary>
    public class LfasrResponse
    {
    }
}
