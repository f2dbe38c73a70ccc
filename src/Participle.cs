/*
 * Plain holder of five settable string properties, with no logic or validation.
 */
namespace DazzleUI2.Demo
{
    public class Participle
    {
        public string wc { get; set; }

        public string wordBg { get; set; }

        public string wordEd { get; set; }

        public string wordsName { get; set; }

        public string wp { get; set; }
    }
}
