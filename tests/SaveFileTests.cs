/*
 * Tests for OperateSaveFile's writers, each checking the exact subtitle text saved beside an audio
 * path. Block builds one expected subtitle entry, and Srt reads back the "-字幕.srt" file with line
 * endings normalised, so each expectation is a concatenation of Block calls. Three tests feed
 * results in, either as a DataResult list or as JSON strings with millisecond bg/ed values. The
 * last test checks that saveLog and readLog round-trip a VoiceFileInfo.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DazzleUI2.Demo.ifly.dto;
using DazzleUI2.Demo.util;
using UIShell.WpfShellPlugin;
using Xunit;

namespace DazzleUI2.Demo.Tests
{
    public class SaveFileTests
    {
        /// <summary>
        /// Expected text of the final entry that the tests below see when the run is unregistered.
        /// </summary>
        private const string Trial = "-----------未注册版为您试转前5分钟---------";
        /// <summary>
        /// Evaluated once per test, since xUnit makes a new instance of the class for each test;
        /// the output files are named by appending suffixes to this path.
        /// </summary>
        private readonly string _path = Path.Combine(Media.NewFolder(), "talk.wav");

        /// <summary>
        /// One subtitle entry is a counter, a time range, the text and then a blank line; for
        /// example, Block(1, "a", "b") gives "1\na\nb\n\n".
        /// </summary>
        private static string Block(int index, string times, string text)
        {
            return index + "\n" + times + "\n" + text + "\n\n";
        }

        private string Srt()
        {
            // CRLF is turned into LF so the comparisons hold whichever line ending the writer
            // uses.
            return File.ReadAllText(_path + "-字幕.srt").Replace("\r\n", "\n");
        }

        [Fact]
        public void SaveResultSkipsNullAndEmptyEntries()
        {
            // The null item and the empty Onebest must both be dropped, and numbering must stay
            // consecutive, so "last" becomes entry 2. Its Bg of 3723004 ms is 1 h 2 min 3 s 4 ms,
            // shown as 01:02:03,004.
            var drs = new List<DataResult>
            {
                new DataResult { Bg = 0, Ed = 1500, Onebest = "第一句" },
                null,
                new DataResult { Bg = 1500, Ed = 3000, Onebest = "" },
                new DataResult { Bg = 3723004, Ed = 3725000, Onebest = "last" },
            };
            OperateSaveFile.saveResult(_path, drs, "LFASR_STANDARD_RECORDED_AUDIO");
            Assert.Equal(Block(1, "00:00:00,000 --> 00:00:01,500", "第一句") + Block(2, "01:02:03,004 --> 01:02:05,000", "last"), Srt());
            // The transcript file gets one line per kept text, in the same order.
            Assert.Equal("第一句\nlast\n", File.ReadAllText(_path + "-文稿-转写结果.doc").Replace("\r\n", "\n"));
        }

        [Fact]
        public void UnregisteredKeepsTheFirstFiveMinutesAndTheTrialLine()
        {
            // Entries start at 1000, 299000 and 300000 ms. With registered false, only those
            // starting before the five-minute mark at 300000 ms are expected, followed by Trial as
            // a zero-length entry at 00:05:00.
            string data = "[{\"bg\":\"1000\",\"ed\":\"2500\",\"onebest\":\"a\",\"speaker\":\"0\"},"
                + "{\"bg\":\"299000\",\"ed\":\"301000\",\"onebest\":\"b\",\"speaker\":\"0\"},"
                + "{\"bg\":\"300000\",\"ed\":\"302000\",\"onebest\":\"c\",\"speaker\":\"0\"}]";
            var vfi = new VoiceFileInfo { Path = _path, Len = TimeSpan.FromMinutes(10) };
            OperateSaveFile.saveResult(data, vfi, false);
            Assert.Equal(Block(1, "00:00:01,000 --> 00:00:02,500", "a") + Block(2, "00:04:59,000 --> 00:05:01,000", "b")
                + Block(3, "00:05:00,000 --> 00:05:00,000", Trial), Srt());

            // When registered, all three entries are kept and no trial entry is added, giving
            // exactly three blocks.
            OperateSaveFile.saveResult(data, vfi, true);
            Assert.Equal(3, Srt().Split(new[] { "\n\n" }, StringSplitOptions.RemoveEmptyEntries).Length);
        }

        [Fact]
        public void SaveResult20RebuildsLinesFromWords()
        {
            // Each word carries a wp value, and the one marked "s" is "嗯".
            string data = "[{\"bg\":\"0\",\"ed\":\"2000\",\"onebest\":\"嗯今天开会\",\"speaker\":\"0\",\"wordsResultList\":["
                + "{\"wc\":\"1.0\",\"wordBg\":\"0\",\"wordEd\":\"20\",\"wordsName\":\"嗯\",\"wp\":\"s\"},"
                + "{\"wc\":\"1.0\",\"wordBg\":\"20\",\"wordEd\":\"90\",\"wordsName\":\"今天\",\"wp\":\"n\"},"
                + "{\"wc\":\"1.0\",\"wordBg\":\"90\",\"wordEd\":\"190\",\"wordsName\":\"开会\",\"wp\":\"n\"}]}]";
            // With RetentiveModalWords off, the "s" word is expected to vanish; with HasParticiple
            // off, the remaining words join without spaces.
            var vfi = new VoiceFileInfo { Path = _path, Len = TimeSpan.FromSeconds(2), s2TParam = new S2TParam { RetentiveModalWords = false, HasParticiple = false } };
            OperateSaveFile.saveResult20(data, vfi);
            // Settings.Default.isRegistered is false here, so the trial line follows at the end.
            Assert.Equal(Block(1, "00:00:00,000 --> 00:00:02,000", "今天开会") + Block(2, "00:00:02,000 --> 00:00:02,000", Trial), Srt());

            vfi.s2TParam = new S2TParam { RetentiveModalWords = true, HasParticiple = true };
            OperateSaveFile.saveResult20(data, vfi);
            // With both flags on, "嗯" is kept and the words are separated by spaces; only the
            // start is checked because the trial entry still follows.
            Assert.StartsWith(Block(1, "00:00:00,000 --> 00:00:02,000", "嗯 今天 开会"), Srt());
        }

        [Fact]
        public void RecordsPageReadsWhatSaveLogWrote()
        {
            var vfi = new VoiceFileInfo { Name = "talk.wav", Path = _path, type = "在线转写", Len = TimeSpan.FromSeconds(75), Status = "转写中...", operateTime = "2026/1/2 10:30", secret_key = "k" };
            // Keywords come from the S2TParam passed here, not from vfi.
            OperateSaveFile.saveLog(vfi, new S2TParam { HasParticiple = true, Keywords = "会议" });
            // Last with the matching Path picks this test's record, because the log can also hold
            // records from earlier runs.
            VoiceFileInfo record = OperateSaveFile.readLog().Last(r => r.Path == _path);
            // secret_key was set to "k" but is expected back as null, so the key does not survive
            // the round trip.
            Assert.Equal(new object[] { "talk.wav", "在线转写", TimeSpan.FromSeconds(75), "转写中...", "2026/1/2 10:30", "会议", null },
                new object[] { record.Name, record.type, record.Len, record.Status, record.operateTime, record.s2TParam.Keywords, record.secret_key });
        }
    }
}
