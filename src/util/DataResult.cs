namespace DazzleUI2.Demo.util
{
    /// <summary>
    /// One transcribed sentence: Bg and Ed in milliseconds from the start of the recording.
    /// </summary>
    public class DataResult
    {
        public int Bg { get; set; }

        public int Ed { get; set; }

        public string Onebest { get; set; }
    }
}
