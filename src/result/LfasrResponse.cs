namespace DazzleUI2.Demo.result
{
    /// <summary>
    /// Reply of the long-audio transcription service: ok 0 is success, otherwise err_no and failed
    /// tell why. data holds the task id (prepare), the progress as JSON text (getProgress) or the
    /// segments as JSON text (getResult).
    /// </summary>
    public class LfasrResponse
    {
        public int ok { get; set; }

        public int err_no { get; set; }

        public string failed { get; set; }

        public string data { get; set; }
    }
}
