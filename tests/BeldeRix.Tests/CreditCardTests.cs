/*
 * Tests the credit-card flow from start to finish. Finance imports statement lines from a CSV,
 * each employee sees their lines in a status grid, and an employee claims a line with an optional
 * receipt copied from the temp folder into the upload folder; the claim then climbs the approval
 * chain. Statement imports one uniquely tagged line and reads its id back from the employee's
 * status-0 grid, and Claim builds the JSON the claim page sends. This lets each test work on its
 * own line in a database shared with other runs. Results are checked in the XML written by the
 * grid and form methods, in the Notifications table and in .eml files, with counts taken before
 * and after each action.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using BeldeRix;
using Newtonsoft.Json.Linq;
using Xunit;

namespace BeldeRix.Tests
{
    // CREDITCARD: the card statement CSV import with its grids and form, and the
    // claims employees make for statement lines. Seed: type-6 chain Staff -> Manager (Priority 2:
    // users 2, 5) -> Finance (Priority 1: user 1); staff claimants 3 (E003), 4 (E004).
    public class CreditCardTests
    {
        /// <summary>
        /// Ends with a slash because paths below are joined by concatenation, not Path.Combine.
        /// </summary>
        const string Dir = "/tmp/belderix-cc/";
        const string Temp = Dir + "temp";
        /// <summary>
        /// Receipts land under a subfolder ending in the employee id, for example "1/3/" for
        /// employee 3.
        /// </summary>
        const string Upload = Dir + "upload/";
        const string MailDir = "/tmp/belderix/mail";
        static readonly Random Rnd = new Random();

        public CreditCardTests() { Directory.CreateDirectory(MailDir); }

        /// <summary>
        /// Gives "CC" plus seven digits. It is used as a statement description, so Line can find
        /// exactly this test's line.
        /// </summary>
        static string Tag() { lock (Rnd) return "CC" + Rnd.Next(1000000, 9999999); }

        /// <summary>
        /// Creating Temp also creates Dir, its parent. The returned path sits in Dir, not in Temp.
        /// </summary>
        static string NewFile(string ext)
        {
            Directory.CreateDirectory(Temp);
            return Dir + Guid.NewGuid().ToString("N") + ext;
        }

        static string V(XElement e, string name) { return (string)e.Element(name); }

        // Finance imports statement lines (Exp_Manager.SaveFileData, reading them with ReadCSV).
        static void Import(params string[] lines)
        {
            string path = NewFile(".csv");
            // The header row is written first, followed by the caller's statement lines unchanged.
            File.WriteAllLines(path, new[] { "EmpCode,Date,Description,TransactionAmount" }.Concat(lines));
            Exp_Manager man = new Exp_Manager(1);
            Assert.True(man.SaveFileData(path, 1), man.ErrorLog);
        }

        // An employee's statement line of one status (Exp_Manager.GetEmpCreditCardData), by text.
        static XElement Line(int emp, int status, string desc)
        {
            string path = NewFile(".xml");
            Exp_Manager man = new Exp_Manager(1);
            Assert.True(man.GetEmpCreditCardData(path, emp, status), man.ErrorLog);
            XElement root = XDocument.Load(path).Root;
            // The XML echoes the requested status as Mode. The returned line is null when no line
            // with that description has that status.
            Assert.Equal(status.ToString(), V(root, "Mode"));
            return root.Elements("Data").SingleOrDefault(e => V(e, "Description") == desc);
        }

        static int Statement(string code, int emp, string desc)
        {
            // Imports one line dated 03/05/2026 for 42.50. Its id is then read from status 0,
            // which lists lines not yet claimed.
            Import(code + ",03/05/2026," + desc + ",42.50");
            return (int)Line(emp, 0, desc).Element("Id");
        }

        static string Receipt(string name)
        {
            // Only the name is returned, because AddCreditCard and UpdateFileName take the file
            // name and the folders separately.
            File.WriteAllText(Path.Combine(Temp, name), "receipt");
            return name;
        }

        // Exp_Manager.AddCreditCard as the claim page sends it: one line for statement line card.
        static JObject Claim(int user, int emp, int id, int flag, int card = 0, string file = "")
        {
            // Without a card, only the id and flag are sent; approvals and declines use this form.
            JObject req = new JObject { ["ExpFuelReqMastId"] = id, ["Flag"] = flag };
            if (card != 0)
            {
                // The claimed amounts are 35.40 net plus 7.08 VAT, giving 42.48 gross. Category 3
                // shows as Accommodation in the form. UploadDocFlag is 1 only when a receipt name
                // is given.
                req["Items"] = new JArray(new JObject
                {
                    ["CredCardId"] = card, ["Date"] = "03/05/2026", ["Description"] = "Hotel night", ["Amount"] = "35.40",
                    ["Vat"] = "7.08", ["Gross_amt"] = "42.48", ["Vat_Nil"] = 0, ["CategoryId"] = 3, ["ReCharge_To"] = 2,
                    ["FileName"] = file, ["UploadDocFlag"] = file == "" ? 0 : 1, ["Flag"] = 1
                });
            }
            // The last argument, 6, matches the type-6 approval chain in the class comment.
            return JObject.Parse(new Exp_Manager(1).AddCreditCard(req.ToString(), emp, user, Temp, Upload, 6));
        }

        static int Submit(int emp, int card, string file = "")
        {
            JObject r = Claim(emp, emp, 0, 1, card, file);
            // On failure, data carries the server's message, which becomes the assert message.
            Assert.True("1" == (string)r["Success"], (string)r["data"]);
            return (int)r["data"];
        }

        static int Scalar(string sql)
        {
            return Convert.ToInt32(Db.Query(sql).Rows[0][0]);
        }

        // Pending notices of one request to an employee, or (id 0) credit-card approval notices.
        static int Notices(int toEmp, int id)
        {
            // With an id, the URL must end with that exact id. With id 0, the query counts all
            // credit-card approval notices to the employee, so callers compare against an earlier
            // count.
            return Scalar("SELECT COUNT(*) FROM Notifications WHERE ToEmpId = " + toEmp + (id != 0
                ? " AND ActionUrl LIKE '%ExpFuelID=" + id + "' AND Message LIKE 'Credit Card Request for % is pending'"
                : " AND Message LIKE 'Credit Card Request has been approved for %'"));
        }

        static int Mails(string to, string subject)
        {
            return Directory.GetFiles(MailDir, "*.eml").Select(File.ReadAllText)
                .Count(t => t.Contains(to) && t.Contains("Subject: " + subject));
        }

        [Fact]
        public void ClaimCopiesReceiptClaimsTheLineAndNotifiesFirstLevel()
        {
            string tag = Tag();
            int card = Statement("E003", 3, tag);
            int mails = Mails("emp2@example.test", "New Credit Card request");

            // Submitting copies the receipt out of Temp into the upload folder under employee 3's
            // subfolder.
            int id = Submit(3, card, Receipt(tag + ".pdf"));

            Assert.True(id > 0);
            Assert.True(File.Exists(Upload + "1/3/" + tag + ".pdf"));
            // Once claimed, the line leaves the unclaimed status-0 grid and appears under status
            // 1, linked to the claim id.
            Assert.Null(Line(3, 0, tag));
            Assert.Equal(id.ToString(), V(Line(3, 1, tag), "ExpFueId"));

            // The claim's form (GetEmpCreditCardDetails with the request id) shows the saved line.
            string path = NewFile(".xml");
            Exp_Manager man = new Exp_Manager(1);
            // Opening the form in Edit mode with the claim id shows the claimed amount (35.40),
            // not the statement's 42.50.
            Assert.True(man.GetEmpCreditCardDetails(path, card, 3, "Edit", 3, 1, id), man.ErrorLog);
            XElement cc = XDocument.Load(path).Root.Element("CreditCardData").Element("CreditCards").Elements("CreditCard").Single();
            Assert.Equal(card.ToString(), V(cc, "Id"));
            Assert.Equal("35.40", V(cc, "Amount"));
            Assert.Equal("Accommodation", V(cc, "Category"));
            Assert.Equal("Manchester", V(cc, "BranchName"));
            Assert.Equal("Emma Staff", V(cc, "EmpName"));
            Assert.Equal("http://127.0.0.1/UserFiles/CreditCard/1/3/" + tag + ".pdf", V(cc, "FileURL"));

            // Priority 2 (both managers) is told first; Finance waits for its turn.
            Assert.Equal(1, Notices(2, id));
            Assert.Equal(1, Notices(5, id));
            Assert.Equal(0, Notices(1, id));
            Assert.Equal(mails + 1, Mails("emp2@example.test", "New Credit Card request"));
        }

        [Fact]
        public void ImportedLineIsListedTakesAReceiptAndOpensInTheForm()
        {
            string tag = Tag();
            int card = Statement("E004", 4, tag);
            XElement line = Line(4, 0, tag);
            // The imported date 03/05/2026 is shown as 03-05-2026, and 42.50 keeps two decimals.
            // IsUpload stays 0 until a receipt is attached.
            Assert.Equal("03-05-2026", V(line, "Date"));
            Assert.Equal("42.50", V(line, "Amount"));
            Assert.Equal("0", V(line, "IsUpload"));

            Exp_Manager man = new Exp_Manager(1);
            // Attaching a receipt to an unclaimed line copies it into employee 4's upload folder
            // and sets IsUpload to 1.
            Assert.True(man.UpdateFileName(Receipt(tag + ".jpg"), 4, Temp, Upload, card), man.ErrorLog);
            Assert.True(File.Exists(Upload + "1/4/" + tag + ".jpg"));
            line = Line(4, 0, tag);
            Assert.Equal("1", V(line, "IsUpload"));
            Assert.Equal("http://127.0.0.1/UserFiles/CreditCard/1/4/" + tag + ".jpg", V(line, "FileNamePath"));

            // Finance's view of the statement line (GetCredCardCompInComData, incomplete lines).
            string path = NewFile(".xml");
            Assert.True(man.GetCredCardCompInComData(card, 0, path), man.ErrorLog);
            XElement d = XDocument.Load(path).Root.Elements("Details").Single();
            Assert.Equal("03-05-2026", V(d, "Date"));
            Assert.Equal("Ethan Staff", V(d, "EmpName"));
            Assert.Equal(tag + ".jpg", V(d, "FileName"));
            // EpxFuelReqMastId is 0 because the line has not been claimed yet.
            Assert.Equal("0", V(d, "EpxFuelReqMastId"));

            // The new-claim form: employee, the line with its receipt link, branches, categories.
            path = NewFile(".xml");
            Assert.True(man.GetEmpCreditCardDetails(path, card, 4, "Add", 4, 0, 0), man.ErrorLog);
            XElement root = XDocument.Load(path).Root;
            Assert.Equal("E004", V(root.Element("Employee"), "EmpCode"));
            XElement data = root.Element("CreditCardData");
            Assert.Equal("Add", V(data, "Mode"));
            XElement cc = data.Element("CreditCards").Elements("CreditCard").Single();
            Assert.Equal(card.ToString(), V(cc, "Id"));
            Assert.Equal("http://127.0.0.1/UserFiles/CreditCard/1/4/" + tag + ".jpg", V(cc, "FileURL"));
            Assert.NotEmpty(data.Element("EmployeeBranch").Elements("Branch"));
            Assert.Contains(data.Element("Masters").Element("Categories").Elements("Category"), c => V(c, "Name") == "Accommodation");

            // Opened by Finance (user 1), the line's receipt link still points into Ethan's folder.
            path = NewFile(".xml");
            // Finance opens the same line. The receipt URL follows the line's owner (employee 4),
            // not the viewing user.
            Assert.True(man.GetEmpCreditCardDetails(path, card, 1, "Add", 1, 0, 0), man.ErrorLog);
            cc = XDocument.Load(path).Root.Element("CreditCardData").Element("CreditCards").Elements("CreditCard").Single();
            Assert.Equal("http://127.0.0.1/UserFiles/CreditCard/1/4/" + tag + ".jpg", V(cc, "FileURL"));
        }

        // ---------------------------------------------------------------- rules

        [Fact]
        public void ApprovalGoesDownTheChainAndAProcessedClaimAnswersMinusOne()
        {
            int id = Submit(3, Statement("E003", 3, Tag()));
            int approved = Notices(3, 0);
            int mails = Mails("emp3@example.test", "Approved Credit Card request");

            // A successful action returns the claim id in data. After manager 2 approves, Finance
            // gets its pending notice.
            Assert.Equal(id, (int)Claim(2, 3, id, 4)["data"]);
            Assert.Equal(1, Notices(1, id));
            // Manager 5 is at the level that has already approved.
            Assert.Equal("2", (string)Claim(5, 3, id, 4)["Success"]);
            // The claimant gets no approval notice until Finance has approved.
            Assert.Equal(approved, Notices(3, 0));

            Assert.Equal(id, (int)Claim(1, 3, id, 4)["data"]);
            Assert.Equal(approved + 1, Notices(3, 0));
            Assert.Equal(mails + 1, Mails("emp3@example.test", "Approved Credit Card request"));
            // Acting on a fully approved claim is refused with "2" and a fixed message.
            JObject again = Claim(1, 3, id, 4);
            Assert.Equal("2", (string)again["Success"]);
            Assert.Equal("Credit card request has already been processed", (string)again["data"]);

            // A declined claim is processed too.
            int declined = Submit(4, Statement("E004", 4, Tag()));
            // Manager 5 declines with flag 3. Finance's later approval is then refused.
            Assert.Equal(declined, (int)Claim(5, 4, declined, 3)["data"]);
            Assert.Equal("2", (string)Claim(1, 4, declined, 4)["Success"]);

            // Sent back and corrected, the claim starts its chain again at the managers.
            int card = Statement("E004", 4, Tag());
            int corrected = Submit(4, card);
            Assert.Equal(corrected, (int)Claim(2, 4, corrected, 4)["data"]);
            // The claim goes back to the claimant after manager 2 has approved. Manager 2 cannot
            // approve while the correction is pending.
            Assert.True(new Exp_Manager(1).StoreExpFuelCorrection(corrected, "Wrong category", 1, "Credit Card"));
            Assert.Equal("2", (string)Claim(2, 4, corrected, 4)["Success"]);
            // The claimant resubmits with flag 5 and the same card, and the id stays the same.
            Assert.Equal(corrected, (int)Claim(4, 4, corrected, 5, card)["data"]);
            Assert.Equal(corrected, (int)Claim(2, 4, corrected, 4)["data"]);
            // Each manager approval sends Finance a pending notice, so the claim's two passes
            // leave Finance with 2.
            Assert.Equal(2, Notices(1, corrected));
        }

        [Fact]
        public void StatementLineForUnknownEmployeeCodeRefusesTheFile()
        {
            string unknown = Tag(), blank = Tag();
            // A line with an empty employee code is skipped, and the rest of the file still
            // imports.
            Import(",04/05/2026," + blank + ",6.00");
            // A line without an employee code is skipped.
            Assert.Null(Line(0, 0, blank));

            // An unknown employee code is a bad line: the file is refused, with its line number.
            string path = NewFile(".csv");
            // The unknown code is on the second data line; the header is not counted.
            File.WriteAllLines(path, new[] { "EmpCode,Date,Description,TransactionAmount", "E003,04/05/2026," + blank + ",6.00", "ZZ" + unknown + ",04/05/2026," + unknown + ",5.00" });
            Exp_Manager man = new Exp_Manager(1);
            Assert.False(man.SaveFileData(path, 1));
            Assert.Contains("Line no =>2", man.ErrorLog);
            // A refused file stores nothing: the valid E003 line before the bad one is absent too.
            Assert.Null(Line(0, 0, unknown));
            Assert.Null(Line(3, 0, blank));
        }

        [Fact]
        public void ImportReleasesTheFile()
        {
            string path = NewFile(".csv");
            File.WriteAllLines(path, new[] { "EmpCode,Date,Description,TransactionAmount", "E003,04/05/2026," + Tag() + ",6.00" });
            Exp_Manager man = new Exp_Manager(1);
            Assert.True(man.SaveFileData(path, 1), man.ErrorLog);
            // Opening the file with FileShare.None throws if SaveFileData still holds a handle on
            // it.
            File.Open(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
        }

        [Fact]
        public void ReceiptPathOutsideTheUploadFolderIsRefused()
        {
            string tag = Tag();
            int card = Statement("E003", 3, tag);
            // The backslash segments lead out of the temp folder.
            string evil = "..\\..\\" + tag + ".pdf";

            JObject r = Claim(3, 3, 0, 1, card, evil);
            // This refusal answers "0", unlike the "2" used for refused approvals.
            Assert.Equal("0", (string)r["Success"]);
            Assert.Contains("Invalid file name", (string)r["data"]);

            Exp_Manager man = new Exp_Manager(1);
            Assert.False(man.UpdateFileName(evil, 3, Temp, Upload, card));
            Assert.Contains("Invalid file name", man.ErrorLog);

            // Neither call changed the line: it stays unclaimed with no receipt, and no file
            // appears in the upload folder.
            XElement line = Line(3, 0, tag);
            Assert.Equal("0", V(line, "ExpFueId"));
            Assert.Equal("0", V(line, "IsUpload"));
            Assert.False(File.Exists(Upload + tag + ".pdf"));
        }
    }
}
