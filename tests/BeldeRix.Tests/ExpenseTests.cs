/*
 * Drives Exp_Manager's expense and petty-cash claim workflow end to end against the database, the
 * attachment folders and the mail pickup folder. Act sends a claim action as JSON the way a page
 * does and splits the reply into its Success digit and data text. Submit, Approve and AddItems
 * wrap Act for the usual roles. The grid helpers have Exp_Manager write an XML file and then pick
 * one row by ExpReqId, while Mails and Notices read the mails and notices a step leaves behind.
 * Every claim gets its own date from the shared day counter, so one test's output is never
 * mistaken for another's; claim ids always come from a submit reply before any approval.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;
using BeldeRix;
using Xunit;

namespace BeldeRix.Tests
{
    // Emma (3, Staff) claims; her chain (seed rules 1 and 2): Mark (2) and Mia (5), Managers at
    // Priority 2, act first; Alice (1), Finance at Priority 1, completes it.
    public class ExpenseTests
    {
        /// <summary>
        /// Temp is where uploads wait before a save, and Files is where saved attachments are
        /// copied; the tests expect them under Files plus "1/3/".
        /// </summary>
        const string Root = "/tmp/belderix-expense/";
        const string Temp = Root + "temp";
        const string Files = Root + "files/";
        const string MailDir = "/tmp/belderix/mail";
        /// <summary>
        /// User and employee ids from the seed data; id 4 is used as a user outside the claimant's
        /// chain.
        /// </summary>
        const int Alice = 1, Mark = 2, Emma = 3, Mia = 5;
        /// <summary>
        /// Shared by every call of NewDate in the run, so two claims never get the same date.
        /// </summary>
        static int day;

        // A fresh claim date (dd/MM/yyyy) per claim, so mails, notices and rows are told apart.
        static string NewDate()
        {
            // Interlocked keeps each call's day distinct even when calls overlap on threads; the
            // first call adds one day to the base date, and each later call adds one more.
            return new DateTime(2031, 1, 1).AddDays(Interlocked.Increment(ref day)).ToString("dd/MM/yyyy");
        }

        /// <summary>
        /// Builds one claim line as JSON; itemId 0 becomes an empty ItemId, which the tests use for
        /// a new line, and Gross equals Amt because Vat is always 0. descr and file are inserted
        /// unescaped, so they must hold no quote or backslash.
        /// </summary>
        static string Item(string date, int itemId, string descr, decimal amt, int flag, string file = "")
        {
            // isDocs is 1 only when a file name is given; Category 1 and PayMtd 1 come back as
            // Travel and Cash in the line grid.
            return "{\"ItemId\":\"" + (itemId == 0 ? "" : itemId.ToString()) + "\",\"Descr\":\"" + descr +
                "\",\"Amt\":\"" + amt + "\",\"Vat\":\"0\",\"Gross\":\"" + amt + "\",\"Flag\":\"" + flag +
                "\",\"upload_file\":\"" + file + "\",\"RechargeTo\":\"2\",\"Category\":\"1\",\"PayMtd\":\"1\"" +
                ",\"Date\":\"" + date + "\",\"isDocs\":\"" + (file == "" ? 0 : 1) + "\",\"VatNil\":\"0\"}";
        }

        /// <summary>
        /// Builds the claim master JSON. Flag is the action: 1 submit, 2 resubmit, 3 decline, 4
        /// approve and 5 correction, as the tests use them. Approvals pass no items, so "Items" is
        /// an empty array.
        /// </summary>
        static string Json(int expId, string date, int flag, string doc = "", params string[] items)
        {
            // Notes embeds the date so the employee line grid can be checked for "Trip " plus that
            // date.
            return "{\"ExpId\":\"" + (expId == 0 ? "" : expId.ToString()) + "\",\"Date\":\"" + date +
                "\",\"Notes\":\"Trip " + date + "\",\"Flag\":\"" + flag + "\",\"Doc\":\"" + doc +
                "\",\"Items\":[" + string.Join(",", items) + "]}";
        }

        // Exp_Manager.AddExpense as a page calls it; returns (Success, data).
        static string[] Act(int userId, int empId, string json, int type = 1)
        {
            // The last argument is the request type: 1 for an expense claim, 2 for petty cash.
            string r = new Exp_Manager(1).AddExpense(json, userId, empId, Temp, Files, 0, type);
            // The reply must end with the data field; data may hold escaped JSON, so (.*) takes
            // everything up to the final quote and brace.
            Match m = Regex.Match(r, "\"Success\":\"(\\d)\",\"data\":\"(.*)\"}$");
            Assert.True(m.Success, r);
            return new[] { m.Groups[1].Value, m.Groups[2].Value };
        }

        static int Submit(string date, int type = 1, params string[] items)
        {
            string[] r = Act(Emma, Emma, Json(0, date, 1, "", items), type);
            Assert.True(r[0] == "1", r[1]);
            return MastId(r);
        }

        /// <summary>
        /// The optional backslash lets the pattern match escaped JSON in data: for
        /// {\"ExpMastId\":42} it captures 42.
        /// </summary>
        static int MastId(string[] r)
        {
            return int.Parse(Regex.Match(r[1], "ExpMastId\\\\?\":(\\d+)").Groups[1].Value);
        }

        static int SubmitOne(string date, decimal amt, int type = 1)
        {
            return Submit(date, type, Item(date, 0, "Taxi", amt, 1));
        }

        /// <summary>
        /// Every claim belongs to the employee Emma, so she is always passed as the employee and
        /// only the acting user varies. Only the status digit is returned; "2" means the claim was
        /// already processed.
        /// </summary>
        static string Approve(int userId, int expId, string date, int flag = 4)
        {
            return Act(userId, Emma, Json(expId, date, flag))[0];
        }

        static XmlDocument Xml(Func<Exp_Manager, string, bool> build)
        {
            // A new file name on every call keeps a grid from ever reading an XML file left by an
            // earlier call.
            string file = Root + Guid.NewGuid().ToString("N") + ".xml";
            Exp_Manager m = new Exp_Manager(1);
            // On failure the manager's ErrorLog becomes the assertion message.
            Assert.True(build(m, file), m.ErrorLog);
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            return doc;
        }

        static XmlNode Row(XmlDocument doc, string path, int expId)
        {
            // Returns the first row whose ExpReqId equals the id, or null when the claim is not
            // listed; several tests rely on null to show a claim is hidden. A row without ExpReqId
            // would throw here.
            return doc.SelectNodes(path).Cast<XmlNode>().FirstOrDefault(n => n["ExpReqId"].InnerText == expId.ToString());
        }

        static XmlNode Pending(int userId, int expId)
        {
            // Page size 1000 keeps a fresh claim from falling onto a later page.
            return Row(Xml((m, f) => m.GetExpenseFuelGridsPendingNew(f, 1000, 0, 0, userId, "", "First")),
                "//ExpenseFuel", expId);
        }

        static XmlNode Mine(int status, int expId)
        {
            // Status filters the employee's own grid: 0 pending, 1 approved, 2 declined and 4 sent
            // back for correction, as the tests use them.
            return Row(Xml((m, f) => m.GetEmpExpenseFuelGrids(f, Emma, status, 1000, 0, "My")), "//ExpenseFuel", expId);
        }

        static XmlDocument Form(int expId)
        {
            // GetExpItemDetails reports through a JSON reply, so its Success field is turned into
            // the bool that Xml expects.
            return Xml((m, f) => m.GetExpItemDetails(f, expId, Emma, 0, 1).Contains("\"Success\":\"1\""));
        }

        // Mails in the pickup folder to this address with this subject whose body holds text.
        static List<string> Mails(string to, string subject, params string[] texts)
        {
            var found = new List<string>();
            foreach (string f in Directory.GetFiles(MailDir))
            {
                // Splitting at only the first blank line keeps the header apart from the body and
                // leaves blank lines inside the body untouched.
                string[] parts = File.ReadAllText(f).Split(new[] { "\r\n\r\n" }, 2, StringSplitOptions.None);
                string head = parts[0], body = parts.Length > 1 ? parts[1] : "";
                // Multiline anchors "To: " at the start of any header line, and the address is
                // escaped so its dots match literally. Every text must appear in the body, and the
                // matching bodies are returned so callers can count them.
                if (Regex.IsMatch(head, "^To: .*" + Regex.Escape(to), RegexOptions.Multiline)
                    && head.Contains("Subject: " + subject) && texts.All(body.Contains))
                    found.Add(body);
            }
            return found;
        }

        // In-app notices (ToEmpId, FromUserId, Message, ActionUrl) matching a WHERE clause.
        static List<string[]> Notices(string where)
        {
            // The WHERE text is pasted in as-is, so callers quote their own literals and the
            // values must not contain single quotes. Each row becomes ToEmpId, FromUserId, Message
            // and ActionUrl in that order, sorted by Id, which is the order of insertion.
            return Db.Query("SELECT ToEmpId, FromUserId, Message, ActionUrl FROM Notifications WHERE " + where + " ORDER BY Id")
                .Rows.Cast<DataRow>().Select(r => r.ItemArray.Select(v => v.ToString()).ToArray()).ToList();
        }

        public ExpenseTests()
        {
            // xUnit builds a new instance for every test, so the folders and receipt1.pdf, which
            // the claim-form test uploads, are always present.
            Directory.CreateDirectory(Temp);
            Directory.CreateDirectory(MailDir);
            File.WriteAllText(Temp + "/receipt1.pdf", "receipt");
        }

        [Fact]
        public void SubmitAndResubmitSaveClaimItemsAndAttachment()
        {
            // A unique receipt name keeps the existence check from passing on a copy left by an
            // earlier run.
            string date = NewDate(), file = "r" + Guid.NewGuid().ToString("N") + ".pdf";
            File.WriteAllText(Temp + "/" + file, "receipt");
            string[] r = Act(Emma, Emma, Json(0, date, 1, "claim.pdf",
                Item(date, 0, "Taxi", 100m, 1, file), Item(date, 0, "Hotel", 80m, 1)));
            Assert.Equal("1", r[0]);
            int id = MastId(r);
            // Saving copies the upload from Temp into the claimant's attachment folder.
            Assert.True(File.Exists(Files + "1/3/" + file));

            XmlDocument form = Form(id);
            Assert.Equal("claim.pdf", form.SelectSingleNode("//ExpDetail/DocName").InnerText);
            var lines = form.SelectNodes("//ExpItem").Cast<XmlNode>().ToList();
            Assert.Equal(new[] { "Taxi", "Hotel" }, lines.Select(n => n["Descr"].InnerText));
            Assert.Equal(file, lines[0]["FileName"].InnerText);
            // 100 + 80 gives the 180.00 total shown in the pending own grid.
            Assert.Equal("180.00", Mine(0, id)["ExpFuelAmt"].InnerText);

            // Resubmit (flag 2) while pending: the lines and total change, the claim stays pending.
            int taxi = int.Parse(lines[0]["ExpItemId"].InnerText), hotel = int.Parse(lines[1]["ExpItemId"].InnerText);
            // Sending the existing ExpItemIds updates the two lines instead of adding new ones;
            // Taxi rises from 100 to 120, so the total becomes 200.00.
            Assert.Equal("1", Act(Emma, Emma, Json(id, date, 2, "claim.pdf",
                Item(date, taxi, "Taxi", 120m, 2, file), Item(date, hotel, "Hotel", 80m, 2)))[0]);
            Assert.Equal("200.00", Mine(0, id)["ExpFuelAmt"].InnerText);
        }

        [Fact]
        public void TotalLeavesOutDeletedLines()
        {
            string date = NewDate();
            // Item flag 3 marks the Lunch line deleted, so only Taxi counts: the total is 100, the
            // form lists one line and the mail shows 100.
            int id = Submit(date, 1, Item(date, 0, "Taxi", 100m, 1), Item(date, 0, "Lunch", 40m, 3));
            Assert.Equal("100.00", Mine(0, id)["ExpFuelAmt"].InnerText);
            Assert.Single(Form(id).SelectNodes("//ExpItem"));
            // The submit mail shows the total without decimals, while the mail to the next
            // approver shows two decimals; both strings are matched exactly.
            Assert.Single(Mails("emp2@example.test", "New Expense request", date, "Total amount : <b>100</b>"));
        }

        [Fact]
        public void TwoApproversCompleteTheClaimInPriorityOrderWithNotices()
        {
            string date = NewDate();
            int id = SubmitOne(date, 75m);
            // The pending notice link carries the claim id as ExpFuelID, which is how its notices
            // are found.
            string pendingUrl = "http://127.0.0.1/Expense/PendingRequest.aspx?Mode=Pending&ExpFuelID=" + id;
            var first = Notices("ActionUrl = '" + pendingUrl + "'");
            // Both priority-2 managers, 2 and 5, are notified in that order; finance gets no mail
            // until a manager has acted.
            Assert.Equal(new[] { "2", "5" }, first.Select(n => n[0]));
            Assert.All(first, n => Assert.Equal("Expense Request for Emma Staff for " + date + " is pending", n[2]));
            Assert.Single(Mails("emp5@example.test", "New Expense request", "Date : <b>" + date));
            Assert.Empty(Mails("emp1@example.test", "New Expense request", "Date : <b>" + date));

            // One manager's approval leaves the claim pending (status 0) and adds a third notice,
            // to finance.
            Assert.Equal("1", Approve(Mark, id, date));
            Assert.NotNull(Mine(0, id));
            Assert.Equal(new[] { "2", "5", "1" }, Notices("ActionUrl = '" + pendingUrl + "'").Select(n => n[0]));
            Assert.Single(Mails("emp1@example.test", "New Expense request", date, "Total amount : <b>75.00</b>"));

            // Finance's approval completes the claim, so it moves to status 1 in the own grid.
            Assert.Equal("1", Approve(Alice, id, date));
            Assert.NotNull(Mine(1, id));
            var done = Notices("Message = 'Expense Request has been approved for " + date + "'");
            // Single throws unless exactly one approval notice exists; it goes to the claimant (3)
            // from user 1 and links to the MyRequest page.
            Assert.Equal(new[] { "3", "1", "http://127.0.0.1/Expense/MyRequest.aspx" },
                new[] { done.Single()[0], done.Single()[1], done.Single()[3] });
            Assert.Single(Mails("emp3@example.test", "Approved Expense request", "Date : <b>" + date));
        }

        [Fact]
        public void SameLevelPeerOrSecondApprovalOfProcessedClaimGetsMinusOne()
        {
            string date = NewDate();
            int id = SubmitOne(date, 20m);
            Assert.Equal("1", Approve(Mark, id, date));
            // Once Mark has approved, his level is done, so his peer Mia gets status 2 and the
            // processed message.
            string[] r = Act(Mia, Emma, Json(id, date, 4));
            Assert.Equal(new[] { "2", "Expense request has already been processed" }, r);
            Assert.Equal("1", Approve(Alice, id, date));
            // Repeating finance's approval, or a peer acting after completion, also returns 2.
            Assert.Equal("2", Approve(Alice, id, date));
            Assert.Equal("2", Approve(Mia, id, date));
        }

        [Fact]
        public void DeclinedClaimGoesBackToTheEmployee()
        {
            string date = NewDate();
            int id = SubmitOne(date, 30m);
            // Flag 3 declines the claim: it moves to status 2, leaves both pending grids, and
            // finance can no longer act on it.
            Assert.Equal("1", Approve(Mark, id, date, 3));
            Assert.Equal("2", Mine(2, id)["Status"].InnerText);
            Assert.Null(Mine(0, id));
            Assert.Null(Pending(Alice, id));
            Assert.Equal("2", Approve(Alice, id, date));
        }

        [Fact]
        public void PendingGridShowsClaimOnlyToTheApproverWhoseTurnItIs()
        {
            string date = NewDate();
            int id = SubmitOne(date, 45m);
            // At submit only the managers see the claim; finance waits for a manager, and user 4,
            // who is outside the chain, never sees it.
            Assert.Equal("1", Pending(Mark, id)["approval_flag"].InnerText);
            Assert.NotNull(Pending(Mia, id));
            Assert.Null(Pending(Alice, id));
            Assert.Null(Pending(4, id));

            // Approval by either manager alone is enough to hide the claim from both managers and
            // pass it to finance.
            Assert.Equal("1", Approve(Mia, id, date));
            Assert.Null(Pending(Mark, id));
            Assert.Null(Pending(Mia, id));
            Assert.Equal("45.00", Pending(Alice, id)["ExpFuelAmt"].InnerText);
        }

        [Fact]
        public void DeleteClaimAndLineAndRecordAttachmentName()
        {
            string date = NewDate();
            int id = Submit(date, 1, Item(date, 0, "Taxi", 10m, 1), Item(date, 0, "Bus", 5m, 1));
            var lines = Form(id).SelectNodes("//ExpItem/ExpItemId").Cast<XmlNode>().Select(n => int.Parse(n.InnerText)).ToList();
            Exp_Manager m = new Exp_Manager(1);
            // The file name is recorded on the first line, then the second line is deleted; the
            // total drops from 10 + 5 to 10.00.
            Assert.Contains("\"Success\":\"1\"", m.UpdateExpItemDetFileName(lines[0], "taxi.pdf"));
            Assert.Contains("\"Success\":\"1\"", m.DeleteExpItemDetais(id, lines[1]));
            XmlNode item = Form(id).SelectSingleNode("//ExpItem");
            Assert.Equal(new[] { "Taxi", "taxi.pdf" }, new[] { item["Descr"].InnerText, item["FileName"].InnerText });
            Assert.Equal("10.00", Mine(0, id)["ExpFuelAmt"].InnerText);

            // Deleting the claim removes it from the own grid and from the claim form.
            Assert.True(new Add_Exp(1).DeleteExpense(id));
            Assert.Null(Mine(0, id));
            Assert.Null(Form(id).SelectSingleNode("//ExpDetail"));
        }

        [Fact]
        public void SentBackForCorrectionListsNoteAndCorrectionRestartsTheChain()
        {
            string date = NewDate();
            int id = SubmitOne(date, 60m);
            Assert.Equal("1", Approve(Mark, id, date));
            Exp_Manager m = new Exp_Manager(1);
            // Sending the claim back with a note by user 1 puts it in status 4, and the stored
            // note carries the sender's employee code and name.
            Assert.True(m.StoreExpFuelCorrection(id, "Receipt missing " + date, Alice, "Expense"), m.ErrorLog);
            Assert.NotNull(Mine(4, id));
            XmlNode note = Xml((x, f) => x.GetExpFuelCorrection(f, id)).SelectSingleNode("//Correction");
            Assert.Equal(new[] { "Receipt missing " + date, "E001", "Alice Admin" },
                new[] { note["CorrectionNote"].InnerText, note["EmpCode"].InnerText, note["EmpName"].InnerText });
            // While the claim waits for correction, a manager's approval is refused with 2.
            Assert.Equal("2", Approve(Mark, id, date));

            // Emma corrects (flag 5): pending again, new total, the chain starts again at Priority 2.
            int line = int.Parse(Form(id).SelectSingleNode("//ExpItem/ExpItemId").InnerText);
            // Flag 5 with the existing line id and item flag 2 updates the line from 60 to 65 and
            // puts the claim back to pending.
            Assert.Equal("1", Act(Emma, Emma, Json(id, date, 5, "", Item(date, line, "Taxi", 65m, 2)))[0]);
            Assert.Equal("65.00", Mine(0, id)["ExpFuelAmt"].InnerText);
            Assert.NotNull(Pending(Mark, id));
            // The chain restarts, so the first manager is mailed again with the new total.
            Assert.Single(Mails("emp2@example.test", "New Expense request", date, "Total amount : <b>65</b>"));
            Assert.Equal("1", Approve(Mark, id, date));
        }

        [Fact]
        public void PettyCashCorrectionIsLoggedInTheExpenseLog()
        {
            string date = NewDate();
            // Type 2 makes this a petty-cash claim; every later Act on it must pass 2 as well, and
            // the correction is labelled "Petty Cash".
            int id = SubmitOne(date, 12m, 2);
            Assert.Equal("1", Act(Mark, Emma, Json(id, date, 4), 2)[0]);
            Assert.True(new Exp_Manager(1).StoreExpFuelCorrection(id, "Wrong amount", Alice, "Petty Cash"));
            int line = int.Parse(Form(id).SelectSingleNode("//ExpItem/ExpItemId").InnerText);
            Assert.Equal("1", Act(Emma, Emma, Json(id, date, 5, "", Item(date, line, "Taxi", 11m, 2)), 2)[0]);
            Assert.NotNull(Pending(Mark, id));
            Assert.Equal("1", Act(Mark, Emma, Json(id, date, 4), 2)[0]);
        }

        [Fact]
        public void ApproverGridsListTheClaim()
        {
            string date = NewDate();
            int id = SubmitOne(date, 33m, 2);
            // Finance's all-claims grid lists the claim even before its own turn, and shows the
            // type name, the total and the claimant's role.
            XmlNode all = Row(Xml((m, f) => m.GetExpenseFuelGrids(f, 1000, 0, 0, Alice, "", "First")), "//ExpenseFuel", id);
            Assert.Equal(new[] { "Petty Cash", "33.00", "Staff" },
                new[] { all["ReqType"].InnerText, all["ExpFuelAmt"].InnerText, all["JobRoleName"].InnerText });
            // Filtering by request type 2 with the name search finds the claim, while type 1
            // leaves it out.
            Assert.NotNull(Row(Xml((m, f) => m.GetExpFuelBpNoGridsByReqType(f, 1000, 0, 0, Mark, "Emma", "SFirst", 2)), "//ExpenseFuel", id));
            Assert.Null(Row(Xml((m, f) => m.GetExpFuelBpNoGridsByReqType(f, 1000, 0, 0, Mark, "", "First", 1)), "//ExpenseFuel", id));
            // In the line grid, the line's description appears as ExpMerchant, and category 1 and
            // pay method 1 appear by their seed names.
            XmlNode line = Row(Xml((m, f) => m.GetExpenseGrids(f, 1000, 0, 0, Mark, "", "First")), "//Expense", id);
            Assert.Equal(new[] { "Taxi", "Travel", "Cash" },
                new[] { line["ExpMerchant"].InnerText, line["ExpCategoryName"].InnerText, line["PayMethodName"].InnerText });
        }

        [Fact]
        public void EmployeeGridsListOwnClaims()
        {
            string date = NewDate();
            int id = SubmitOne(date, 21m);
            XmlNode row = Mine(0, id);
            Assert.Equal(new[] { "Expense", "21.00", "E003" },
                new[] { row["ReqType"].InnerText, row["ExpFuelAmt"].InnerText, row["EmpCode"].InnerText });
            XmlNode line = Row(Xml((m, f) => m.GetEmpExpenseGrids(f, Emma, 0, 1000, 0)), "//Expense", id);
            Assert.Equal("Trip " + date, line["Notes"].InnerText);
        }

        [Fact]
        public void ExpenseAndFuelGridsGiveTheRecordCount()
        {
            // Ensures the expense grids have at least one row; seed employee 9105 supplies the
            // fuel row. The union path covers both kinds of row element, and TotalRec can equal
            // the count only because the page size of 1000 exceeds the number of rows.
            SubmitOne(NewDate(), 12m);
            // Seed employee 9105 has one declined fuel claim.
            foreach (XmlDocument doc in new[] { Xml((m, f) => m.GetExpenseGrids(f, 1000, 0, 0, Mark, "", "First")),
                Xml((m, f) => m.GetEmpExpenseGrids(f, Emma, 0, 1000, 0)), Xml((m, f) => m.GetEmpFuelGrids(f, 9105, 2, 1000, 0)) })
            {
                int rows = doc.SelectNodes("/*/Expense | /*/Fuel").Count;
                Assert.True(rows > 0);
                Assert.Equal(rows.ToString(), doc.SelectSingleNode("/*/TotalRec").InnerText);
            }
        }

        [Fact]
        public void ClaimFormAndItemDetails()
        {
            string date = NewDate();
            // receipt1.pdf is the file the constructor places in Temp.
            string[] r = Act(Emma, Emma, Json(0, date, 1, "claim.pdf", Item(date, 0, "Taxi", 14m, 1, "receipt1.pdf")));
            int id = MastId(r);
            // In "Add" mode the form holds the employee, the claim, its lines with attachment URLs
            // and GL and branch data, and the employee's branches.
            XmlDocument doc = Xml((m, f) => m.GetEmpExpenseDetails(f, id, Emma, "Add", Emma));
            Assert.Equal("E003", doc.SelectSingleNode("/Employees/Employee/EmpCode").InnerText);
            Assert.Equal(date, doc.SelectSingleNode("//ExpenseData/Expenses/Expense/Exp_Date").InnerText);
            XmlNode item = doc.SelectSingleNode("//ExpenseData/ExpItems/ExpItem");
            // The URL joins the site base, the UserFiles/Expense folder, the 1/3 subfolders and
            // the file name.
            Assert.Equal("http://127.0.0.1/UserFiles/Expense/1/3/receipt1.pdf", item["FileURL"].InnerText);
            Assert.Equal(new[] { "GL6100", "Manchester", "MAN" },
                new[] { item["GLCode"].InnerText, item["BranchName"].InnerText, item["Branch_Code"].InnerText });
            Assert.NotNull(doc.SelectSingleNode("//ExpenseData/EmployeeBranch/Branch"));

            XmlNode head = Form(id).SelectSingleNode("//ExpDetail");
            // ReqType 1 in the form head marks an expense claim.
            Assert.Equal(new[] { "1", "Emma Staff", "claim.pdf" },
                new[] { head["ReqType"].InnerText, head["EmpName"].InnerText, head["DocName"].InnerText });
        }

        // Runs the steps on a month-first (en-US) server; claim dates are sent in its format.
        internal static void MonthFirst(Action steps)
        {
            // The culture is changed only for the current thread and restored in finally, so later
            // tests keep their culture even if the steps throw.
            System.Globalization.CultureInfo old = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            try { steps(); }
            finally { Thread.CurrentThread.CurrentCulture = old; }
        }

        [Fact]
        public void FinalApprovalOnMonthFirstServerNotifiesClaimDateAfterThe12th()
        {
            MonthFirst(() =>
            {
                // A day of 25 cannot be read as a month, so a day-first reading of the month-first
                // input would fail instead of passing unnoticed; the notice must still show the
                // date day first.
                int id = SubmitOne("01/25/2032", 50m);
                Assert.Equal("1", Approve(Mark, id, "01/25/2032"));
                Assert.Equal("1", Approve(Alice, id, "01/25/2032"));
                Assert.Single(Notices("Message = 'Expense Request has been approved for 25/01/2032'"));
            });
        }

        [Fact]
        public void ResubmitCompletingTheChainOnMonthFirstServerNotifiesClaimDateAfterThe12th()
        {
            // Mark's role has no expense chain, so his resubmit (flag 2) completes it at once.
            MonthFirst(() =>
            {
                string date = "01/26/2032";
                // Mark is both user and employee here, so the claim is his own.
                int id = MastId(Act(Mark, Mark, Json(0, date, 1, "", Item(date, 0, "Taxi", 9m, 1))));
                // The resubmit completes the claim, and its approval notice still gives the date
                // day first.
                Assert.Equal("1", Act(Mark, Mark, Json(id, date, 2))[0]);
                Assert.Single(Notices("Message = 'Expense Request has been approved for 26/01/2032'"));
            });
        }

        // Exp_Manager.AddExpItemDetails: items added to Emma's claim id.
        static string AddItems(int id, params string[] items)
        {
            // Only an Items wrapper is sent; the claim id and the employee come as arguments, and
            // the JSON reply is returned as it stands.
            return new Exp_Manager(1).AddExpItemDetails("{\"Items\":[" + string.Join(",", items) + "]}", Emma, id);
        }

        [Fact]
        public void AddExpItemDetailsStoresTheItemFileName()
        {
            string date = NewDate();
            int id = SubmitOne(date, 10m);
            // A new line with a file adds 5 to the 10 already claimed, so the total becomes 15.00,
            // and its file name is stored.
            Assert.StartsWith("{\"Success\":\"1\"", AddItems(id, Item(date, 0, "Bus", 5m, 1, "bus.pdf")));
            Assert.Equal("bus.pdf", Form(id).SelectSingleNode("//ExpItem[Descr='Bus']/FileName").InnerText);
            Assert.Equal("15.00", Mine(0, id)["ExpFuelAmt"].InnerText);
        }

        [Fact]
        public void AddExpItemDetailsTakesNoValueOverFromTheItemBefore()
        {
            string date = NewDate();
            int id = SubmitOne(date, 10m);
            int taxi = int.Parse(Form(id).SelectSingleNode("//ExpItem/ExpItemId").InnerText);
            // The Bus item has no ItemId key at all, so it must be saved as a new line instead of
            // reusing Taxi's id: the result is two lines and a total of 12 + 5 = 17.00.
            Assert.StartsWith("{\"Success\":\"1\"", AddItems(id, Item(date, taxi, "Taxi", 12m, 2), Item(date, 0, "Bus", 5m, 1).Replace("\"ItemId\":\"\",", "")));
            Assert.Equal(new[] { "Taxi", "Bus" }, Form(id).SelectNodes("//ExpItem/Descr").Cast<XmlNode>().Select(n => n.InnerText));
            Assert.Equal("17.00", Mine(0, id)["ExpFuelAmt"].InnerText);
        }

        [Fact]
        public void AddExpItemDetailsReportsAnItemTheDatabaseRejects()
        {
            string date = NewDate();
            int id = SubmitOne(date, 10m);
            // A 1001-character description is rejected by the database; the reply is Success 0,
            // and its data names the method and the database call.
            Assert.StartsWith("{\"Success\":\"0\",\"data\":\"AddExpItemDetails DB_AddExpenseItemDetails", AddItems(id, Item(date, 0, new string('B', 1001), 5m, 1)));
        }

        [Fact]
        public void AddExpItemDetailsLeavesADeletedItemOutOfTheTotal()
        {
            string date = NewDate();
            int id = Submit(date, 1, Item(date, 0, "Taxi", 10m, 1), Item(date, 0, "Bus", 5m, 1));
            int bus = int.Parse(Form(id).SelectSingleNode("//ExpItem[Descr='Bus']/ExpItemId").InnerText);
            // Flag 3 on the existing Bus line deletes it, so the total falls from 15 to 10.00.
            Assert.StartsWith("{\"Success\":\"1\"", AddItems(id, Item(date, bus, "Bus", 5m, 3)));
            Assert.Equal("10.00", Mine(0, id)["ExpFuelAmt"].InnerText);
        }
    }
}
