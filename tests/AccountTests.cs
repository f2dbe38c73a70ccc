using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.Serialization;
using DazzleUI2.Demo.log;
using DazzleUI2.Demo.Model;
using DazzleUI2.Demo.Properties;
using dub.Util;
using ICSharpCode.SharpZipLib.Zip;
using Util;
using Xunit;

namespace DazzleUI2.Demo.Tests
{
    [Collection("Server")]
    public class AccountTests
    {
        private readonly StandInServer _server;

        public AccountTests(StandInServer server)
        {
            _server = server;
        }

        [Fact]
        public void LicenceServerRefusesRegistrationStartupCheckAndRecharge()
        {
            foreach (string reply in new[] { OperateHttpWeb.Register("ABC-123"), OperateHttpWeb.Verification("ABC-123"), OperateHttpWeb.Recharge("ABC-123", "card-1") })
            {
                Assert.Contains("fail", reply);
                Assert.DoesNotContain("success", reply);
            }
        }

        [Fact]
        public void RemainingTimeIsZeroAsTheViewModelCutsIt()
        {
            // JSZXViewModel.IsHaveEnoughTime cuts the seconds out of ApiUtil.get's reply: a need
            // of nothing passes and a need of one second fails only when 0 came back.
            object vm = FormatterServices.GetUninitializedObject(typeof(JSZXViewModel));
            MethodInfo enough = typeof(JSZXViewModel).GetMethod("IsHaveEnoughTime", BindingFlags.NonPublic | BindingFlags.Instance);
            Assert.True((bool)enough.Invoke(vm, new object[] { TimeSpan.Zero }));
            Assert.False((bool)enough.Invoke(vm, new object[] { TimeSpan.FromSeconds(1) }));
        }

        [Fact]
        public void LogEntryArrives()
        {
            string marker = Guid.NewGuid().ToString("N");
            AlibabaLog.PutData(AlibabaLog.Zxzx, "{\"taskid\":\"" + marker + "\"}", "s2t");
            using (var client = new WebClient())
            {
                string entries = client.DownloadString(_server.BaseUrl + "/log/logs");
                Assert.Contains(marker, entries);
                Assert.Contains("__topic__=zxzx", entries);
            }
        }

        [Fact]
        public void UnreachableServicesGiveEmptyReplyAndDoNotStopTheProgram()
        {
            string licenceUrl = Settings.Default.licenceUrl, logUrl = Settings.Default.logUrl;
            Settings.Default.licenceUrl = Settings.Default.logUrl = "http://127.0.0.1:1";
            try
            {
                Assert.Equal("", OperateHttpWeb.Verification("ABC-123"));
                AlibabaLog.PutData(AlibabaLog.Logout, "", "s2t");
            }
            finally
            {
                Settings.Default.licenceUrl = licenceUrl;
                Settings.Default.logUrl = logUrl;
            }
        }

        [Fact]
        public void DownloadedZipUnpacks()
        {
            string served = Environment.GetEnvironmentVariable("STANDIN_FILES") ?? Path.Combine(Path.GetTempPath(), "standin-files");
            string work = Path.Combine(Path.GetTempPath(), "zip-" + Guid.NewGuid().ToString("N"));
            string name = Guid.NewGuid().ToString("N") + ".zip";
            Directory.CreateDirectory(Path.Combine(work, "in", "bin"));
            Directory.CreateDirectory(served);
            try
            {
                File.WriteAllText(Path.Combine(work, "in", "bin", "ffmpeg.txt"), "ffmpeg " + name);
                new FastZip().CreateZip(Path.Combine(served, name), Path.Combine(work, "in"), true, null);
                string zip = Path.Combine(work, "bin", "bin.zip");

                Assert.True(OperateHttpWeb.HttpDownload(Settings.Default.downloadUrl + name, zip));
                new ZipHelper().UnZip(zip, Path.Combine(work, "out"));
                Assert.Equal("ffmpeg " + name, File.ReadAllText(Path.Combine(work, "out", "bin", "ffmpeg.txt")));

                Assert.False(OperateHttpWeb.HttpDownload(Settings.Default.downloadUrl + "missing-" + name, zip + "2"));
            }
            finally
            {
                Directory.Delete(work, true);
                File.Delete(Path.Combine(served, name));
            }
        }
    }
}
