/*
 * Drives BP-number requests end to end through Exp_Manager and Add_BPNumber, then checks the
 * result in three places: the approver grid written as XML to a temp file, rows counted in the
 * Notifications table, and .eml files counted in the mail folder. Send builds the JSON that every
 * action uses, Submit wraps the claimant's first send, and Grid and Row look a request up by id
 * for one approver and status. The database, notices and mail folder are shared across tests and
 * runs. For that reason counts are taken before an action and compared after it, and bank names
 * and BP numbers carry random seven-digit numbers so they are unique.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using BeldeRix;
using Newtonsoft.Json.Linq;
using Xunit;

namespace BeldeRix.Tests
{
    // BPNUMBER: BP-number requests through the approval chain, bank data, the
    // approver's BP grid, and the BP-number CSV import. Seed: type-5 chain Staff -> Manager
    // (Priority 2: users 2, 5) -> Finance (Priority 1: user 1); staff claimants 3, 4, 6.
    public class BpNumberTests
    {
        /// <summary>
        /// Holds the grid XML and CSV files. Each file gets a GUID name, so parallel tests never
        /// overwrite each other's output.
        /// </summary>
        static readonly string Dir = "/tmp/belderix-bp";
        /// <summary>
        /// Shared by all tests. Random is not thread-safe, so Num locks on it before drawing.
        /// </summary>
        static readonly Random Rnd = new Random();

        // Mail is written to the pickup folder of App.config, which must exist.
        public BpNumberTests() { Directory.CreateDirectory(MailDir); }

        const string MailDir = "/tmp/belderix/mail";

        /// <summary>
        /// Next excludes its upper bound, so the result is always a seven-digit string from 1000000
        /// to 9999998.
        /// </summary>
        static string Num() { lock (Rnd) return Rnd.Next(1000000, 9999999).ToString(); }

        /// <summary>
        /// Returns null when the element is absent, because the explicit string conversion of a
        /// null XElement yields null; Row and the asserts rely on this.
        /// </summary>
        static string V(XElement e, string name) { return (string)e.Element(name); }

        static JObject Send(int user, int emp, int id, int flag, string bank = "", string bp = "")
        {
            JObject req = new JObject
            {
                ["ExpFuelReqMastId"] = id.ToString(), ["Type"] = "5", ["Flag"] = flag.ToString(),
                ["BankName"] = bank, ["AccountNo"] = bank == "" ? "" : "AC" + bank, ["SortCode"] = bank == "" ? "" : "12-34-56",
                ["BP_Number"] = bp, ["Email"] = bank == "" ? "" : bank + "@bank.test", ["AccountName"] = bank == "" ? "" : "Name " + bank
            };
            // The answer carries Success ("1" when the action was applied, "2" when it was
            // refused) and data, which holds the request id on success.
            return JObject.Parse(new Exp_Manager(1).AddBPNumber(req.ToString(), user, emp));
        }

        /// <summary>
        /// The claimant acts for themselves with id 0 and flag 1, which creates a new request; the
        /// new id comes back in data.
        /// </summary>
        static int Submit(int emp, string bank)
        {
            JObject r = Send(emp, emp, 0, 1, bank);
            // Passing the whole response as the message shows the server's reason when the submit
            // fails.
            Assert.True((string)r["Success"] == "1", r.ToString());
            int id = (int)r["data"];
            Assert.True(id > 0);
            return id;
        }

        // The approver's BP grid (Exp_Manager.GetBPNoReq) for one status.
        static XElement[] Grid(int user, int status)
        {
            // GetBPNoReq writes to the given path, so the folder must exist before the call.
            Directory.CreateDirectory(Dir);
            string path = Path.Combine(Dir, Guid.NewGuid().ToString("N") + ".xml");
            Exp_Manager man = new Exp_Manager(1);
            Assert.True(man.GetBPNoReq(path, status, user, "Approver"), man.ErrorLog);
            // Each listed request is one ExpenseFuel element under the root.
            return XDocument.Load(path).Root.Elements("ExpenseFuel").ToArray();
        }

        static XElement Row(int user, int status, int id)
        {
            // Gives null when the request is not in this user's list for that status.
            // SingleOrDefault also throws if the id is listed twice, so duplicate rows fail the
            // test as well.
            return Grid(user, status).SingleOrDefault(e => V(e, "ExpReqId") == id.ToString());
        }

        // The first (only) row of a bank-data answer, whose "data" is itself JSON text.
        static JObject Bank(string json)
        {
            JObject r = JObject.Parse(json);
            Assert.Equal("1", (string)r["Success"]);
            // The answer is double-encoded: data is a JSON string holding an array, and Single
            // requires exactly one row.
            return (JObject)JArray.Parse((string)r["data"]).Single();
        }

        static int Scalar(string sql)
        {
            // Takes the first cell of the first row. The COUNT(*) queries used here always return
            // exactly one row.
            return Convert.ToInt32(Db.Query(sql).Rows[0][0]);
        }

        // Notices to an employee for one request (pending: the URL ends with its id) or, with
        // id 0, the approval notices of BP requests.
        static int Notices(int toEmp, int id)
        {
            // With an id, the ActionUrl pattern has no trailing wildcard, so the URL must end with
            // that exact id: id 12 does not match "ExpFuelID=123". With id 0, the query counts
            // every approval notice the employee has ever received, which is why callers compare
            // against an earlier count.
            return Scalar("SELECT COUNT(*) FROM Notifications WHERE ToEmpId = " + toEmp + (id != 0
                ? " AND ActionUrl LIKE '%ExpFuelID=" + id + "' AND Message LIKE 'BP Number Request for % is pending'"
                : " AND Message LIKE 'BP Number Request has been approved for %'"));
        }

        static int Mails(string to, string subject)
        {
            // Counts every mail file containing both the address and the subject line, earlier
            // runs' mail included, so tests compare against a count taken before the action.
            return Directory.GetFiles(MailDir, "*.eml").Select(File.ReadAllText)
                .Count(t => t.Contains(to) && t.Contains("Subject: " + subject));
        }

        static string LastBpNumber(int emp)
        {
            ExpDataHelper db = new ExpDataHelper(1);
            DataTable dt = db.GetExpBPNumber(emp);
            Assert.True(dt != null, db.ErrorLog);
            // Treats the final row as the latest number, and returns null when the employee has
            // none.
            return dt.Rows.Count == 0 ? null : Convert.ToString(dt.Rows[dt.Rows.Count - 1]["Number"]);
        }

        /// <summary>
        /// Writes the EmployeeID,Number header first. The extension is chosen by the caller so the
        /// import's extension check can be tested.
        /// </summary>
        static string Csv(string ext, params string[] lines)
        {
            Directory.CreateDirectory(Dir);
            string path = Path.Combine(Dir, Guid.NewGuid().ToString("N") + ext);
            File.WriteAllLines(path, new[] { "EmployeeID,Number" }.Concat(lines));
            return path;
        }

        [Fact]
        public void SubmitNotifiesFirstLevelAndIsListedInPendingGrid()
        {
            string bank = "Bank" + Num();
            int mails = Mails("emp2@example.test", "New BP Number request");
            int id = Submit(4, bank);

            // Manager 2 (priority 2) sees the new request as pending (status 0). Claimant 4 is not
            // an approver, so his own grid does not list it.
            XElement row = Row(2, 0, id);
            Assert.NotNull(row);
            Assert.Equal("E004", V(row, "EmpCode"));
            Assert.Equal("BP Number", V(row, "ReqType"));
            Assert.Equal("0", V(row, "Status"));
            // The grid's ExPId and ExpReqId are distinct values for the same request.
            Assert.NotEqual(V(row, "ExPId"), V(row, "ExpReqId"));
            Assert.Null(Row(4, 0, id));

            // Priority 2 (both managers) is told first; Finance waits for its turn.
            Assert.Equal(1, Notices(2, id));
            Assert.Equal(1, Notices(5, id));
            Assert.Equal(0, Notices(1, id));
            Assert.Equal(mails + 1, Mails("emp2@example.test", "New BP Number request"));

            // The claimant's submitted bank details are returned at once, together with the branch
            // and job role of the employee record.
            JObject data = Bank(new Exp_Manager(1).GetEmpBankData(4));
            Assert.Equal(bank, (string)data["BankName"]);
            Assert.Equal("AC" + bank, (string)data["AccountNo"]);
            Assert.Equal(bank + "@bank.test", (string)data["Email"]);
            Assert.Equal("Manchester", (string)data["BranchName"]);
            Assert.Equal(1, (int)data["JobRoleId"]);
        }

        [Fact]
        public void ApprovalCompletesOnlyAfterTheWholeChain()
        {
            string bank = "Bank" + Num(), bp = Num();
            int approvedMails = Mails("emp3@example.test", "Approved BP Number request");
            int approvedNotices = Notices(3, 0);
            int id = Submit(3, bank);

            // Manager 2 approves without any bank fields. The request moves to Finance's pending
            // grid, and Finance now gets its pending notice.
            JObject r = Send(2, 3, id, 4);
            Assert.Equal("1", (string)r["Success"]);
            Assert.Equal(id, (int)r["data"]);
            Assert.NotNull(Row(1, 0, id));
            Assert.Equal(1, Notices(1, id));
            // Until the whole chain has approved, the approved-bank view does not yet return the
            // newly submitted bank.
            Assert.NotEqual(bank, (string)Bank(new Exp_Manager(1).GetBPNEmpBankData(3))["BankName"]);
            // A peer at the same level cannot approve again.
            Assert.Equal("2", (string)Send(5, 3, id, 4)["Success"]);

            // Finance supplies the BP number along with the final approval. The request then
            // leaves status 0 and shows under status 1.
            r = Send(1, 3, id, 4, "", bp);
            Assert.Equal("1", (string)r["Success"]);
            Assert.NotNull(Row(1, 1, id));
            Assert.Null(Row(1, 0, id));

            JObject data = Bank(new Exp_Manager(1).GetBPNEmpBankData(3));
            Assert.Equal(bank, (string)data["BankName"]);
            Assert.Equal("AC" + bank, (string)data["AccountNo"]);
            Assert.Equal("Name " + bank, (string)data["AccountName"]);
            Assert.Equal("Emma Staff", (string)data["EmpName"]);
            Assert.Equal("emp3@example.test", (string)data["Email"]);
            Assert.Equal(bp, LastBpNumber(3));
            Assert.Equal(approvedNotices + 1, Notices(3, 0));
            Assert.Equal(approvedMails + 1, Mails("emp3@example.test", "Approved BP Number request"));

            // Approving an already-completed request is refused with "2".
            Assert.Equal("2", (string)Send(1, 3, id, 4)["Success"]);
        }

        [Fact]
        public void DeclineClosesTheRequest()
        {
            int id = Submit(6, "Bank" + Num());
            // Manager 5 declines with flag 3. The request then shows as status 2 in manager 2's
            // grid, and a later approval is refused.
            JObject r = Send(5, 6, id, 3);
            Assert.Equal("1", (string)r["Success"]);
            Assert.Equal("2", V(Row(2, 2, id), "Status"));
            Assert.Null(Row(2, 0, id));
            Assert.Equal("2", (string)Send(2, 6, id, 4)["Success"]);
        }

        [Fact]
        public void CorrectionUpdatesDetailsAndNotifiesFirstLevelAgain()
        {
            int id = Submit(4, "Bank" + Num());
            string bank = "Fixed" + Num();
            int notices = Notices(2, id);
            // Resubmits with flag 5 and new bank details. The answer may reuse the request id or
            // return a new one.
            JObject r = Send(4, 4, id, 5, bank, Num());
            Assert.Equal("1", (string)r["Success"]);
            int newId = (int)r["data"];
            Assert.True(newId > 0);

            Assert.Equal(bank, (string)Bank(new Exp_Manager(1).GetEmpBankData(4))["BankName"]);
            Assert.Equal("0", V(Row(2, 0, newId), "Status"));
            // The manager is told again, on the request id the correction answers with.
            Assert.Equal(newId == id ? notices + 1 : 1, Notices(2, newId));
        }

        [Fact]
        public void ClaimantCorrectionWithoutBpNumberIsSaved()
        {
            int id = Submit(6, "Bank" + Num());
            // Sends the request back to the claimant with a reason, before the resubmission below.
            Assert.True(new Exp_Manager(1).StoreExpFuelCorrection(id, "Wrong account", 2, "BP Number"));
            string bank = "Fixed" + Num();
            JObject r = Send(6, 6, id, 5, bank);
            Assert.Equal("1", (string)r["Success"]);
            int newId = (int)r["data"];

            Assert.Equal(bank, (string)Bank(new Exp_Manager(1).GetEmpBankData(6))["BankName"]);
            Assert.Equal("0", V(Row(2, 0, newId), "Status"));
            // Manager 5 already had one pending notice from the submit, so a reused id gives 2 and
            // a new id gives 1.
            Assert.Equal(newId == id ? 2 : 1, Notices(5, newId));
        }

        [Fact]
        public void GridTotalCountsTheListedRows()
        {
            Submit(4, "Bank" + Num());
            Directory.CreateDirectory(Dir);
            string path = Path.Combine(Dir, Guid.NewGuid().ToString("N") + ".xml");
            // TotalRec must equal the number of ExpenseFuel rows actually written, even though
            // other tests keep adding pending requests.
            Assert.True(new Exp_Manager(1).GetBPNoReq(path, 0, 2, "Approver"));
            XElement root = XDocument.Load(path).Root;
            Assert.Equal(root.Elements("ExpenseFuel").Count().ToString(), V(root, "TotalRec"));
        }

        [Fact]
        public void DeletedRequestLeavesTheGrid()
        {
            int id = Submit(6, "Bank" + Num());
            Assert.NotNull(Row(2, 0, id));
            Add_BPNumber bpn = new Add_BPNumber(1);
            Assert.True(bpn.DeleteBPNumberReq(id), bpn.ErrorLog);
            Assert.Null(Row(2, 0, id));
        }

        [Fact]
        public void CsvImportStoresEachEmployeesNumber()
        {
            string n2 = Num(), n5 = Num();
            Exp_Manager man = new Exp_Manager(1);
            // The empty middle line does not stop the import: both employees' numbers are stored.
            Assert.True(man.SaveBPCSV(Csv(".csv", "2," + n2, "", "5," + n5), 1), man.ErrorLog);
            Assert.Equal(n2, LastBpNumber(2));
            Assert.Equal(n5, LastBpNumber(5));
        }

        [Fact]
        public void WrongExtensionIsRefusedAndUnknownEmployeeIsSkipped()
        {
            string n = Num();
            Exp_Manager man = new Exp_Manager(1);
            // A .xlsx file is refused by its extension alone, even though its content is valid
            // CSV, and nothing is stored.
            Assert.False(man.SaveBPCSV(Csv(".xlsx", "1," + n), 1));
            Assert.Contains("File is not valid. Please provide .txt,.csv file types", man.ErrorLog);
            Assert.NotEqual(n, LastBpNumber(1));

            // The unknown employee's line stores nothing; the rest of the file is still imported.
            Assert.True(man.SaveBPCSV(Csv(".csv", "987654," + Num(), "1," + n), 1), man.ErrorLog);
            Assert.Equal(n, LastBpNumber(1));
            Assert.Null(LastBpNumber(987654));
        }
    }
}
