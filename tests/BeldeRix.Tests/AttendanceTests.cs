using System;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using BeldeRix;
using Newtonsoft.Json.Linq;
using Xunit;

namespace BeldeRix.Tests
{
    // ATTENDANCE: the break minutes charged to an employee on a date, and the upload
    // of a branch's worked shifts to the IQX stand-in (stubs/IQX, at the IQXWebURL setting).
    // Seed: tests/seed_attendance.sql (branch 9301, employees 9301-9304, March-April 2032).
    public class AttendanceTests
    {
        const string Branch = "<Branch><id>9301</id></Branch>";

        static int Break(int emp, int marchDay)
        {
            Attendance att = new Attendance(1);
            int min = att.GetEmpBreakHoursByDate(1, emp, new DateTime(2032, 3, marchDay), 9301);
            Assert.False(att.ErrorFlag, att.ErrorLog);
            return min;
        }

        static void Upload(int fromAprilDay, int toAprilDay)
        {
            IQXWeb iqx = new IQXWeb(1);
            Assert.True(iqx.UploadEmpIQXWebShift(Branch, new DateTime(2032, 4, fromAprilDay), new DateTime(2032, 4, toAprilDay)), iqx.ErrorLog);
        }

        // The bodies the IQX stand-in received that mention a shift number (a GET answers them all).
        static JObject[] Received(int shiftNumber)
        {
            using (WebClient wc = new WebClient())
                return JArray.Parse(wc.DownloadString(ConfigurationManager.AppSettings["IQXWebURL"]))
                    .Cast<JObject>().Where(b => b.ToString().Contains(shiftNumber.ToString())).ToArray();
        }

        static int Uploaded(int shiftNumber)
        {
            return Convert.ToInt32(Db.Query("SELECT Upload_Flag FROM IQXShift WHERE IQX_Shift_Id = " + shiftNumber).Rows[0][0]);
        }

        [Fact]
        public void BreakMinutesOfADayAreTheBreaksTaken()
        {
            // 09:00-17:00 with breaks of 10 and 15 minutes: 25, more than the adult rule's 20.
            Assert.Equal(25, Break(9301, 1));
        }

        [Fact]
        public void ChargedBreakIsTheLargerOfBreaksTakenAndTheRuleForAgeAndWorkedTime()
        {
            Assert.Equal(20, Break(9301, 2)); // adult, 480 minutes, 10 taken: rule 20 (361-1440)
            Assert.Equal(10, Break(9301, 3)); // adult, 300 minutes, 10 taken: rule 0 (0-360)
            Assert.Equal(30, Break(9302, 3)); // minor, 300 minutes, 10 taken: rule 30 (271-1440)
        }

        [Fact]
        public void TheRuleIsTheOneForTheAgeOnTheDateAsked()
        {
            Assert.Equal(10, Break(9305, 3)); // 18 on 3 March 2032, though a minor today: rule 0
        }

        [Fact]
        public void UploadSendsTheWorkedShiftsLogsRequestAndReplyAndMarksThemUploaded()
        {
            Upload(1, 1);

            JObject sent = Received(930101).Single();
            Assert.True(JToken.DeepEquals(JToken.Parse(
                "{'shifts':[{'shiftNumber':930101,'startTime':'2032-04-01 09:00','endTime':'2032-04-01 17:00','break':30}," +
                "{'shiftNumber':930102,'startTime':'2032-04-01 08:00','endTime':'2032-04-01 14:00','break':0}]}"), sent), sent.ToString());

            DataTable log = Db.Query("SELECT Log_Type, Json FROM IQXWebLog WHERE Id >= " +
                "(SELECT Id FROM IQXWebLog WHERE Log_Type = 3 AND Json LIKE '%930101%') ORDER BY Id LIMIT 2");
            Assert.Equal(2, log.Rows.Count);
            Assert.Equal(3, Convert.ToInt32(log.Rows[0]["Log_Type"]));
            Assert.True(JToken.DeepEquals(sent, JToken.Parse((string)log.Rows[0]["Json"])));
            Assert.Equal(4, Convert.ToInt32(log.Rows[1]["Log_Type"]));
            Assert.Equal("{\"success\":true,\"message\":\"Shifts received\"}", log.Rows[1]["Json"]);

            Assert.Equal(1, Uploaded(930101));
            Assert.Equal(1, Uploaded(930102));
        }

        [Fact]
        public void AnUploadedShiftIsNotSentAgain()
        {
            // 930103 (2 April) was uploaded before the run; 930104 (10 April) is sent by the first call.
            Upload(2, 10);
            Upload(2, 10);

            Assert.Empty(Received(930103));
            Assert.Single(Received(930104));
            Assert.Equal(1, Uploaded(930104));
            Assert.Equal(0, Convert.ToInt32(Db.Query("SELECT COUNT(*) FROM IQXWebLog WHERE Json LIKE '%930103%'").Rows[0][0]));
        }

        [Fact]
        public void AShiftIsNotMarkedUploadedWhenThePostFails()
        {
            // The upload runs in a domain of its own whose settings point IQXWebURL at a closed port.
            string config = Path.GetTempFileName();
            File.WriteAllText(config, File.ReadAllText(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile)
                .Replace(ConfigurationManager.AppSettings["IQXWebURL"], "http://127.0.0.1:1/"));
            AppDomainSetup setup = AppDomain.CurrentDomain.SetupInformation;
            setup.ConfigurationFile = config;
            AppDomain down = AppDomain.CreateDomain("IQX down", null, setup);
            try
            {
                down.DoCallBack(UploadApril20);
                Assert.False((bool)down.GetData("uploaded"));
            }
            finally
            {
                AppDomain.Unload(down);
                File.Delete(config);
            }
            Assert.Equal(0, Uploaded(930105));
        }

        static void UploadApril20()
        {
            AppDomain.CurrentDomain.SetData("uploaded", new IQXWeb(1).UploadEmpIQXWebShift(Branch, new DateTime(2032, 4, 20), new DateTime(2032, 4, 20)));
        }
    }
}
