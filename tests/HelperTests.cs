/*
 * Tests the helper library's parameter XML and its file logger, with logs written under a
 * directory from TestEnv. InputParm and OutputParam are written with toString and read back with
 * parseString. The tests check that parsing merges only the fields present and leaves an object
 * unchanged when the XML is bad. The logger tests read the day's file back from disk to check its
 * tags, the pruning of other days' files and the on/off level.
 */
using System;
using System.IO;
using System.Diagnostics;
using PrecisionManagementHelper;
using Xunit;

namespace Tests
{
    public class HelperTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so this field and the constructor below run
        /// again each time. Each test therefore starts with logging at level 1, even after an
        /// earlier test turned it off.
        /// </summary>
        private readonly string dir = TestEnv.NewDir("helper");

        public HelperTests()
        {
            TestEnv.SetHelperLogging(dir, 1);
        }

        private string DailyLog()
        {
            // Today's log path, dir/Logs/<process name>/yyyyMMdd.log; it has to match the logger's
            // own naming or the file reads below fail.
            return Path.Combine(dir, "Logs", Process.GetCurrentProcess().ProcessName, DateTime.Now.ToString("yyyyMMdd") + ".log");
        }

        [Fact]
        public void InputParmRoundTripsEveryField()
        {
            // Requestxml holds quotes and an escaped ampersand so the round trip exercises the
            // escaping of markup inside a field value.
            var input = new InputParm
            {
                RequestType = Constants.SEND_HTTP_REQUEST, InternalID = "id-1", ProcessorID = "cpu", KeyPolicy = "kp",
                strCreateDate = "2026-12-13", Downloadlink = "http://127.0.0.1/f", Requestxml = "<Req a=\"1\">x &amp; y</Req>",
                Requesturl = "http://127.0.0.1:9/api", Requesttimeout = "30", ProxyEnable = "1", ProxyUsername = "u",
                ProxyPassword = "p", ProxyIpAddress = "127.0.0.2", ProxyPort = "8080"
            };
            var back = new InputParm();
            back.parseString(input.toString());
            // Every public property is compared by reflection, so a property added to InputParm
            // without being serialized fails here.
            foreach (var p in typeof(InputParm).GetProperties())
                Assert.Equal(p.GetValue(input), p.GetValue(back));
        }

        [Fact]
        public void OutputParmRoundTripsAndKeepsMissingFields()
        {
            var output = new OutputParam { ReqType = "SEND_HTTP_REQUEST", PublicCert = "cert", Responsexml = "<R><S/></R>" };
            var back = new OutputParam();
            back.parseString(output.toString());
            Assert.Equal("SEND_HTTP_REQUEST", back.ReqType);
            Assert.Equal("cert", back.PublicCert);
            Assert.Equal("<R><S/></R>", back.Responsexml);

            // ProcessorID is set beforehand to show that parseString only overwrites fields found
            // in the XML; Requesturl is never set and keeps its "NA" default.
            var partial = new InputParm { ProcessorID = "keep" };
            partial.parseString("<PrecisionManagementHelper RequestType=\"T\"><InternalID>7</InternalID></PrecisionManagementHelper>");
            Assert.Equal("T", partial.RequestType);
            Assert.Equal("7", partial.InternalID);
            Assert.Equal("keep", partial.ProcessorID);
            Assert.Equal("NA", partial.Requesturl);
        }

        [Fact]
        public void MalformedInputIsLoggedAndChangesNothing()
        {
            var input = new InputParm { InternalID = "before" };
            // Truncated XML: the parse fails as a whole and keeps the earlier value rather than
            // applying the partial InternalID.
            input.parseString("<PrecisionManagementHelper><InternalID>after");
            var output = new OutputParam { Responsexml = "before" };
            output.parseString("not xml");
            Assert.Equal("before", input.InternalID);
            Assert.Equal("before", output.Responsexml);
            string log = File.ReadAllText(DailyLog());
            Assert.Contains("InputParm.parseString failed", log);
            Assert.Contains("OutputParam.parseString failed", log);
        }

        [Fact]
        public void DailyLogWritesTodayPrunesOtherDaysAndStopsWhenOff()
        {
            Logger.WriteLog(Logger.LOG_TYPE_INFORMATION, Logger.LOG_MGT_HELPER_HEADER, "first");
            // A file named for another day in the same folder; the next write is expected to
            // delete it.
            string old = Path.Combine(Path.GetDirectoryName(DailyLog()), "20000101.log");
            File.WriteAllText(old, "old");
            Logger.WriteLog(Logger.LOG_TYPE_EXCEPTION, Logger.LOG_MGT_HELPER_HEADER, "second");
            Assert.False(File.Exists(old));
            string log = File.ReadAllText(DailyLog());
            Assert.Contains("[INF]", log);
            Assert.Contains("[EXC] <" + Logger.LOG_MGT_HELPER_HEADER + "> second", log);

            // Level 0 turns writing off, so the "third" message must not reach the file.
            TestEnv.SetHelperLogging(dir, 0);
            Logger.WriteLog(Logger.LOG_TYPE_INFORMATION, Logger.LOG_MGT_HELPER_HEADER, "third");
            Assert.DoesNotContain("third", File.ReadAllText(DailyLog()));
        }

        [Fact]
        public void InvestigateAndFileWatcherLogsAreReadAndRemoved()
        {
            // With nothing recorded, ReadInvestigateData gives an empty string rather than
            // throwing.
            Assert.Equal("", Logger.ReadInvestigateData());
            Logger.WriteInvestigateLog("investigate me");
            Assert.Contains("investigate me", Logger.ReadInvestigateData());
            Logger.RemoveInvestigateData();
            Assert.Equal("", Logger.ReadInvestigateData());

            Logger.writefileLog("watched change");
            Assert.Contains("watched change", Logger.GetFileWatcherLog());
            Logger.RemoveFileWatcherLog();
            Assert.Equal("", Logger.GetFileWatcherLog());
        }
    }
}
