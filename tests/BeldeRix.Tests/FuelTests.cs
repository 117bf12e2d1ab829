/*
 * Drives Exp_Manager's fuel claim workflow (type 3) for employee 3: submission, approval in
 * priority order, decline, correction, line edits and the fuel grids and forms. Car registers a
 * vehicle through ExpDataHelper, Line and Act build the JSON a page sends to AddFuel, and Submit
 * extracts the new FuelMastId from the reply. The grid and form helpers make Exp_Manager write XML
 * to fixed file names under Dir and then select the claim by FuelReqId; PendingNotices and Mails
 * read the notices and mail files a step leaves behind. Each test registers its own car and uses
 * its own date and amounts, so this output stays apart from other tests'.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using BeldeRix;
using Xunit;

namespace BeldeRix.Tests
{
    // Emma Staff (3) claims fuel. Seed chain for Staff, type 3: the Manager role (Mark 2, Mia 5)
    // at priority 2 acts first, Finance (Alice 1) at priority 1 completes the claim. Every test
    // uses its own claim date, amounts and car, so notices and mails are told apart by them.
    public class FuelTests
    {
        static readonly string Dir = "/tmp/belderix-fuel/";
        /// <summary>
        /// The exact reply when a user acts on a claim that is no longer at that user's turn.
        /// </summary>
        const string Processed = "{\"Success\":\"2\",\"data\":\"Fuel request has already been processed\"}";

        public FuelTests()
        {
            Directory.CreateDirectory(Dir + "temp");
            Directory.CreateDirectory("/tmp/belderix/mail");
        }

        static int Car(string reg)
        {
            // Registers a car and returns its new id; the lines reference it through Car_id.
            int id = new ExpDataHelper(1).AddCarDetails(0, reg, "Ford Focus", 1, 1, 3, 3, 2);
            Assert.True(id > 0);
            return id;
        }

        static string Line(int detId, int car, string amt, int flag, string date, string doc = "")
        {
            // detId 0 adds a line, and an existing id with Flag 2 updates it or with Flag 3
            // deletes it. Amt is sent as the given string, so the line keeps it exactly, for
            // example "3.00". Category 4 appears as Business Mileage in the grid.
            return "{\"FuelDetId\":\"" + detId + "\",\"Category\":\"4\",\"Doc\":\"" + doc + "\",\"Amt\":\"" + amt
                + "\",\"DistFlag\":\"1\",\"DFrom\":\"London\",\"DTo\":\"Leeds\",\"DTotal\":\"10\",\"TravelType\":\"1\",\"Car_id\":\""
                + car + "\",\"Flag\":\"" + flag + "\",\"Date\":\"" + date + "\"}";
        }

        // One AddFuel call as the page sends it: user acts (flag) on claim id of employee 3.
        static string Act(int userId, int id, int flag, string date, params string[] lines)
        {
            // FuelId 0 starts a new claim; approvals and declines send no lines.
            string json = "{\"FuelId\":\"" + id + "\",\"Type\":\"3\",\"Date\":\"" + date + "\",\"Notes\":\"Site visit\",\"Flag\":\""
                + flag + "\",\"Items\":[" + string.Join(",", lines) + "]}";
            // The employee is always 3, and only the acting user varies; the receipt is copied
            // from Dir temp into Dir files.
            return new Exp_Manager(1).AddFuel(json, userId, 3, Dir + "temp", Dir + "files", 0);
        }

        static int Submit(string date, params string[] lines)
        {
            string res = Act(3, 0, 1, date, lines);
            // \W+ skips the escaped quote and colon after FuelMastId, so for {\"FuelMastId\":17}
            // the pattern captures 17.
            Match m = Regex.Match(res, "^\\{\"Success\":\"1\",.*FuelMastId\\W+(\\d+)");
            Assert.True(m.Success, res);
            return int.Parse(m.Groups[1].Value);
        }

        /// <summary>
        /// The exact reply to an approval or a decline: Success 1 with the claim id as escaped
        /// JSON.
        /// </summary>
        static string Done(int id) { return "{\"Success\":\"1\",\"data\":\"{\\\"FuelMastId\\\":" + id + "}\"}"; }

        static XmlDocument Load(string file)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            return doc;
        }

        static XmlNode Pending(int approver, int id)
        {
            // One file per approver, rewritten on every call, so the returned node always comes
            // from the latest grid.
            string f = Dir + "pending" + approver + ".xml";
            Assert.True(new Exp_Manager(1).GetFuelGrids(f, 100, 0, 0, approver, "", "First"));
            // Null when the claim is not in that approver's pending grid.
            return Load(f).SelectSingleNode("/Fuels/Fuel[FuelReqId='" + id + "']");
        }

        static XmlNode Own(int status, int id)
        {
            string f = Dir + "own" + status + ".xml";
            Assert.True(new Exp_Manager(1).GetEmpFuelGrids(f, 3, status, 100, 0));
            return Load(f).SelectSingleNode("/Fuels/Fuel[FuelReqId='" + id + "']");
        }

        static XmlNodeList Lines(int id)
        {
            string f = Dir + "view" + id + ".xml";
            Assert.True(new Exp_Manager(1).GetFuelDetails(f, id));
            return Load(f).SelectNodes("/FuelData/FuelItemData/FuelDetails");
        }

        // Receivers of the pending notices that link to claim id, in order.
        static string PendingNotices(int id)
        {
            // The LIKE pattern needs the link to end in ExpFuelID= followed by the id, so the
            // notices of claim 12 never pick up those of 112. The receivers come back comma-joined
            // in the order the notices were sent, such as "2,5,1".
            DataTable dt = Db.Query("SELECT ToEmpId, Message FROM Notifications WHERE ActionUrl LIKE CONCAT('%ExpFuelID=', @Id) ORDER BY Id", id);
            return string.Join(",", dt.Rows.Cast<DataRow>().Select(r => r["ToEmpId"].ToString()));
        }

        static int Mails(string to, string subject, string text)
        {
            // Unlike the expense helper, this searches the whole .eml text, header and body
            // together, without anchoring, and returns how many files match.
            return Directory.GetFiles("/tmp/belderix/mail", "*.eml").Select(File.ReadAllText)
                .Count(t => t.Contains("To: " + to) && t.Contains("Subject: " + subject) && t.Contains(text));
        }

        static bool Mailed(string to, string subject, string text) { return Mails(to, subject, text) > 0; }

        [Fact]
        public void SubmitSavesTheClaimCopiesTheReceiptAndNotifiesTheFirstApprovers()
        {
            int car = Car("F1 SUB");
            string doc = "fuel-" + Guid.NewGuid().ToString("N") + ".pdf";
            File.WriteAllText(Dir + "temp/" + doc, "receipt");

            // 12.34 + 1.11 gives the 13.45 total in the mail to the first manager.
            int id = Submit("04/05/2026", Line(0, car, "12.34", 1, "04/05/2026", doc), Line(0, car, "1.11", 1, "04/05/2026"));

            Assert.True(File.Exists(Dir + "files/1/3/" + doc));
            Assert.Equal(new[] { "12.34", "1.11" }, Lines(id).Cast<XmlNode>().Select(n => n["Amount"].InnerText));
            // Only the two priority-2 managers are notified at submit.
            Assert.Equal("2,5", PendingNotices(id));
            Assert.True(Mailed("emp2@example.test", "New Fuel request", "Total amount : <b>13.45</b>"));
        }

        [Fact]
        public void DeleteFuelRemovesTheClaim()
        {
            int id = Submit("05/05/2026", Line(0, Car("F1 DEL"), "2.22", 1, "05/05/2026"));
            Assert.NotNull(Own(0, id));

            // Deleting the claim removes it from the own grid and leaves the detail view without
            // lines.
            Assert.True(new Add_Fuel(1).DeleteFuel(id));
            Assert.Null(Own(0, id));
            Assert.Equal(0, Lines(id).Count);
        }

        [Fact]
        public void UpdateFuelFileNameSetsTheLineReceipt()
        {
            int id = Submit("06/05/2026", Line(0, Car("F1 FILE"), "3.33", 1, "06/05/2026"));
            int line = int.Parse(Lines(id)[0]["FuelId"].InnerText);

            // Success 1 with empty data is the whole reply.
            Assert.Equal("{\"Success\":\"1\",\"data\":\"\"}", new Exp_Manager(1).UpdateFuelFileName(line, "scan-6.pdf"));
            Assert.Equal("scan-6.pdf", Lines(id)[0]["DocName"].InnerText);
        }

        [Fact]
        public void CorrectionSavesTheNewLinesAndStartsTheChainAgain()
        {
            int car = Car("F1 COR");
            int id = Submit("07/05/2026", Line(0, car, "10.00", 1, "07/05/2026"));
            // A manager's approval takes the claim out of that manager's pending grid.
            Assert.Equal(Done(id), Act(2, id, 4, "07/05/2026"));
            Assert.Null(Pending(2, id));
            Assert.True(new Exp_Manager(1).StoreExpFuelCorrection(id, "Wrong mileage", 2, "Fuel"));

            int line = int.Parse(Lines(id)[0]["FuelId"].InnerText);
            string res = Act(3, id, 5, "07/05/2026", Line(line, car, "8.50", 2, "07/05/2026"));
            Assert.StartsWith("{\"Success\":\"1\"", res);

            // FuelAmt drops trailing zeros, so the corrected 8.50 reads "8.5".
            Assert.Equal("8.5", Own(0, id)["FuelAmt"].InnerText);
            Assert.NotNull(Pending(2, id));
            // Notices go to 2 and 5 at submit, to 1 after the manager's approval, and to 2 and 5
            // again once the correction restarts the chain.
            Assert.Equal("2,5,1,2,5", PendingNotices(id));
        }

        [Fact]
        public void FuelGridsListTheClaimForItsApproverAndItsClaimant()
        {
            int id = Submit("08/05/2026", Line(0, Car("F2 GRID"), "4.44", 1, "08/05/2026"));

            XmlNode row = Pending(2, id);
            Assert.Equal("4.44", row["FuelAmt"].InnerText);
            // The grid shows FuelDate with dashes, not the slashes it was sent with.
            Assert.Equal("08-05-2026", row["FuelDate"].InnerText);
            Assert.Equal("Business Mileage", row["FuelCategoryName"].InnerText);
            Assert.Equal("Ford Focus", row["VehName"].InnerText);
            Assert.Equal("Petrol", row["VehTypeName"].InnerText);

            string f = Dir + "search.xml";
            Assert.True(new Exp_Manager(1).GetFuelGrids(f, 100, 0, 0, 2, "Emma", "SFirst"));
            Assert.NotNull(Load(f).SelectSingleNode("/Fuels/Fuel[FuelReqId='" + id + "']"));
            // GridStatus is matched in the exact spelling the grid writes.
            Assert.Equal("Pendding", Load(f).SelectSingleNode("/Fuels/GridStatus").InnerText);
            // TotalRec must equal the number of Fuel rows in the file.
            Assert.Equal(Load(f).SelectNodes("/Fuels/Fuel").Count.ToString(), Load(f).SelectSingleNode("/Fuels/TotalRec").InnerText);

            Assert.Equal("E003", Own(0, id)["EmpCode"].InnerText);
        }

        [Fact]
        public void FuelFormsShowTheLinesWithTheirCar()
        {
            int car = Car("F2 FORM");
            int id = Submit("09/05/2026", Line(0, car, "5.55", 1, "09/05/2026"));

            string f = Dir + "form.xml";
            // The edit form nests car and line data under FualData, in the spelling the form
            // writes.
            Assert.True(new Exp_Manager(1).GetEmpFuelDetails(f, id, 3, 3, "Edit"));
            XmlDocument form = Load(f);
            Assert.Equal("E003", form.SelectSingleNode("/Employees/Employee/EmpCode").InnerText);
            Assert.NotNull(form.SelectSingleNode("/Employees/FualData/CarDetails/CarDetail[CarId='" + car + "'][FuelType='Petrol']"));
            XmlNode detail = form.SelectSingleNode("/Employees/FualData/FuelsDetails/Details");
            Assert.Equal("5.55", detail["Amount"].InnerText);
            // one FuelId (the type id) and the type name under FuelType.
            Assert.Equal("1", detail.SelectSingleNode("CarDetail/FuelId").InnerText);
            Assert.Single(detail.SelectNodes("CarDetail/FuelId").Cast<XmlNode>());
            Assert.Equal("Petrol", detail.SelectSingleNode("CarDetail/FuelType").InnerText);
            // The business mileage rate comes from the seed data.
            Assert.Equal("0.45", form.SelectSingleNode("/Employees/FualData/Masters/Rates/Rate/BusinessRate").InnerText);

            XmlNode line = Lines(id)[0];
            Assert.Equal("GL6400", line["GLCode"].InnerText);
            Assert.Equal("F2 FORM", line["CarReg"].InnerText);
            Assert.Equal("Petrol", line["FuelType"].InnerText);
        }

        [Fact]
        public void CarDetailsAreAddedUpdatedAndListedForTheEmployee()
        {
            ExpDataHelper db = new ExpDataHelper(1);
            // The car is added for employee 4 and updated at once, so the listing must show the
            // updated registration, make and model.
            int car = db.AddCarDetails(0, "F3 ADD", "VW Golf", 2, 1, 4, 4, 1);
            Assert.True(car > 0);
            Assert.True(db.UpdateCarDetail(car, 4, "F3 UPD", "VW Polo", 3, 3));

            DataRow row = db.GetCarDetailByEmpId(4).Rows.Cast<DataRow>().Single(r => r["CarId"].ToString() == car.ToString());
            Assert.Equal("F3 UPD", row["CarReg"]);
            Assert.Equal("VW Polo", row["MakeModel"]);
            // The listing gives fuel type and engine size by name, not by id.
            Assert.Equal("Electric", row["FuelType"]);
            Assert.Equal("Over 2000cc", row["EngineSize"]);
        }

        [Fact]
        public void ClaimCompletesOnlyAfterItsApproversActInOrder()
        {
            int id = Submit("10/05/2026", Line(0, Car("RULE ORDER"), "6.66", 1, "10/05/2026"));
            Assert.NotNull(Pending(2, id));
            // Finance sees nothing until a manager has acted.
            Assert.Null(Pending(1, id));

            Assert.Equal(Done(id), Act(2, id, 4, "10/05/2026"));
            Assert.NotNull(Own(0, id));
            Assert.Null(Pending(2, id));
            Assert.NotNull(Pending(1, id));
            Assert.Equal("2,5,1", PendingNotices(id));

            Assert.Equal(Done(id), Act(1, id, 4, "10/05/2026"));
            // The final approval moves the claim from status 0 to status 1 and mails the claimant
            // with the date day first.
            Assert.Null(Own(0, id));
            Assert.NotNull(Own(1, id));
            Assert.True(Mailed("emp3@example.test", "Approved Fuel request", "Date : <b>10/05/2026</b>"));
        }

        [Fact]
        public void FinalApprovalOnAMonthFirstServerMailsTheClaimDateAfterThe12th()
        {
            ExpenseTests.MonthFirst(() =>
            {
                int id = Submit("05/25/2026", Line(0, Car("RULE US"), "9.99", 1, "05/25/2026"));
                Assert.Equal(Done(id), Act(2, id, 4, "05/25/2026"));
                Assert.Equal(Done(id), Act(1, id, 4, "05/25/2026"));
                // The month-first input with day 25 must still be mailed day first.
                Assert.True(Mailed("emp3@example.test", "Approved Fuel request", "Date : <b>25/05/2026</b>"));
            });
        }

        [Fact]
        public void SecondApproverOfTheSameLevelAnswersProcessed()
        {
            int id = Submit("13/05/2026", Line(0, Car("RULE PEER"), "8.88", 1, "13/05/2026"));
            Assert.Equal(Done(id), Act(2, id, 4, "13/05/2026"));

            // After user 2 approves, user 5 at the same level gets Processed, adds no notice, and
            // finance is mailed only once.
            Assert.Equal(Processed, Act(5, id, 4, "13/05/2026"));
            Assert.Equal("2,5,1", PendingNotices(id));
            Assert.Equal(1, Mails("emp1@example.test", "New Fuel request", "Total amount : <b>8.88</b>"));
        }

        [Fact]
        public void DeletedLineIsLeftOutOfTheTotal()
        {
            int car = Car("RULE DEL");
            // 3.00 + 4.50 gives the 7.5 total.
            int id = Submit("11/05/2026", Line(0, car, "3.00", 1, "11/05/2026"), Line(0, car, "4.50", 1, "11/05/2026"));
            Assert.Equal("7.5", Own(0, id)["FuelAmt"].InnerText);
            int[] lines = Lines(id).Cast<XmlNode>().Select(n => int.Parse(n["FuelId"].InnerText)).ToArray();

            // A resubmit that keeps the first line (flag 2) and deletes the second (flag 3) leaves
            // one line, so the total becomes 3.
            Assert.StartsWith("{\"Success\":\"1\"",
                Act(3, id, 2, "11/05/2026", Line(lines[0], car, "3.00", 2, "11/05/2026"), Line(lines[1], car, "4.50", 3, "11/05/2026")));

            Assert.Equal("3", Own(0, id)["FuelAmt"].InnerText);
            Assert.Equal(new[] { "3.00" }, Lines(id).Cast<XmlNode>().Select(n => n["Amount"].InnerText));
        }

        [Fact]
        public void ProcessedClaimAnswersMinusOne()
        {
            int car = Car("RULE DONE");
            int id = Submit("12/05/2026", Line(0, car, "7.77", 1, "12/05/2026"));
            // A decline (flag 3) gets the same reply as an approval and puts the claim in status
            // 2.
            Assert.Equal(Done(id), Act(2, id, 3, "12/05/2026"));
            Assert.NotNull(Own(2, id));

            // Once declined, the claim refuses both a later approval and the claimant's resubmit,
            // and it stays declined.
            Assert.Equal(Processed, Act(1, id, 4, "12/05/2026"));
            Assert.Equal(Processed, Act(3, id, 2, "12/05/2026", Line(0, car, "7.77", 1, "12/05/2026")));
            Assert.NotNull(Own(2, id));
        }

        // Exp_Manager.AddFuelItemsDetails: a new claim of employee 3 with the given lines.
        static string AddItems(string date, params string[] lines)
        {
            // The master JSON carries no Flag, and the claim is created for employee 3.
            return new Exp_Manager(1).AddFuelItemsDetails("{\"FuelId\":\"0\",\"Type\":\"3\",\"Date\":\"" + date
                + "\",\"Notes\":\"Site visit\",\"Items\":[" + string.Join(",", lines) + "]}", 3, 3);
        }

        [Fact]
        public void AddFuelItemsDetailsSavesANewLineSentWithAnEmptyId()
        {
            // An empty FuelDetId must still be saved as a new line, and the total reads 2.5.
            string res = AddItems("14/05/2026", Line(0, Car("F4 ITEMS"), "2.50", 1, "14/05/2026").Replace("\"FuelDetId\":\"0\"", "\"FuelDetId\":\"\""));
            Match m = Regex.Match(res, "^\\{\"Success\":\"1\",.*FuelMastId\\W+(\\d+)");
            Assert.True(m.Success, res);
            int id = int.Parse(m.Groups[1].Value);
            Assert.Equal(new[] { "2.50" }, Lines(id).Cast<XmlNode>().Select(n => n["Amount"].InnerText));
            Assert.Equal("2.5", Own(0, id)["FuelAmt"].InnerText);
        }

        [Fact]
        public void AddFuelItemsDetailsReportsALineTheDatabaseRejects()
        {
            // A 201-character start place is rejected by the database; the reply is Success 0, and
            // its data names the method and the database call.
            string res = AddItems("15/05/2026", Line(0, Car("F4 LONG"), "2.60", 1, "15/05/2026").Replace("London", new string('L', 201)));
            Assert.StartsWith("{\"Success\":\"0\",\"data\":\"AddFuelItemsDetails :DB_AddFuelItemDetails", res);
        }
    }
}
