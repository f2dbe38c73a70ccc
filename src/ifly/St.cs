using System.Collections.Generic;

namespace DazzleUI2.Demo.ifly
{
    /// <summary>
    /// A result of the real-time recognition service (Cn.st).
    /// </summary>
    class St
    {
        /// <summary>句子开始时间，毫秒</summary>
        public long bg { get; set; }

        /// <summary>句子结束时间，毫秒</summary>
        public long ed { get; set; }

        /// <summary>"0" 最终结果，"1" 中间结果</summary>
        public string type { get; set; }

        public List<Rt> rt { get; set; }

        public class Rt
        {
            public List<Ws> ws { get; set; }
        }

        /// <summary>
        /// 一个词：wb、we 是词在句中的开始、结束帧（10毫秒一帧，从 bg 算起）
        /// </summary>
        public class Ws
        {
            public List<Cw> cw { get; set; }

            public int wb { get; set; }

            public int we { get; set; }
        }

        /// <summary>
        /// 词的文字 w 与词性 wp（n 普通词，s 顺滑词，p 标点，g 分段标识）
        /// </summary>
        public class Cw
        {
            public string w { get; set; }

            public string wp { get; set; }
        }
    }
}
