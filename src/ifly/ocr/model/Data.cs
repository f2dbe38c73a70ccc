using System.Collections.Generic;

namespace DazzleUI2.Demo.ifly.ocr.model
{
    /// <summary>
    /// The data of an OCR reply, and the text recognised in the image, one line per line of the
    /// image.
    /// </summary>
    public class Data
    {
        public List<Block> block { get; set; }

        public string dataStr { get; set; }
    }

    /// <summary>
    /// A region of the image, with its lines in reading order.
    /// </summary>
    public class Block
    {
        public List<Line> line { get; set; }
    }

    public class Line
    {
        public List<Word> word { get; set; }
    }

    /// <summary>
    /// A Chinese character or an English word.
    /// </summary>
    public class Word
    {
        public string content { get; set; }
    }
}
