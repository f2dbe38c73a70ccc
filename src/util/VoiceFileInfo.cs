using System;
using DazzleUI2.Demo.ifly.dto;

namespace DazzleUI2.Demo.util
{
    /// <summary>
    /// One chosen file and the state of its transcription, shown in the pages' lists.
    /// </summary>
    public class VoiceFileInfo
    {
        public string Path { get; set; }

        public string Name { get; set; }

        public TimeSpan Len { get; set; }

        /// <summary>
        /// The file that is sent: the original, or its converted copy under temp\.
        /// </summary>
        public string tempPath { get; set; }

        public TimeSpan tempLen { get; set; }

        public string Status { get; set; }

        public string type { get; set; }

        public string operateTime { get; set; }

        /// <summary>
        /// Object keys in storage, joined with ';' when the file was sent in pieces.
        /// </summary>
        public string ossid { get; set; }

        /// <summary>
        /// Task ids at the transcription service, joined with ';' when the file was sent in pieces.
        /// </summary>
        public string Taskid { get; set; }

        public string LfasrType { get; set; }

        public string appid { get; set; }

        public string secret_key { get; set; }

        public S2TParam s2TParam { get; set; }
    }
}
