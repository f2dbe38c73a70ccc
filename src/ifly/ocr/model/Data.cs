namespace DazzleUI2.Demo.ifly.ocr.model
{
    /// <summary>
    /// Text recognised in one image, one line per line of the image.
    /// </summary>
    public class Data
    {
        public string dataStr { get; set; }
    }
}
