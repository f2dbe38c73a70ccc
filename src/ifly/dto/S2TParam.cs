namespace DazzleUI2.Demo.ifly.dto
{
    /// <summary>
    /// Options of an online transcription run, taken from the page's checkboxes.
    /// </summary>
    public class S2TParam
    {
        public bool RetentiveModalWords { get; set; }

        public bool DistinguishSpeaker { get; set; }

        public bool HasParticiple { get; set; }

        public string Keywords { get; set; }
    }
}
