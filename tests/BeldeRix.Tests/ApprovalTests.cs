/*
 * These tests drive ExpApprovalRule and Exp_Manager against the seeded database. Each test adds a
 * rule with AddApproveRulesJson and finds its id by name through PopulateApprovalRule. It then
 * checks the JSON from GetApprovalStr, the rows in ExpApprovalRuleLog or ActionLog read with
 * Db.Query, and the CheckRequestBy, CheckApprovedBy and ErrorFlag results. Rule names carry a
 * random suffix, so rows left by earlier runs never match a lookup.
 */
using System;
using System.Data;
using System.IO;
using System.Xml;
using BeldeRix;
using Xunit;

namespace BeldeRix.Tests
{
    // Roles 41-47 and employees 41-43 come from tests/seed_approval.sql; every test uses its own
    // requester role / request type pair, so the tests do not depend on each other's rules.
    public class ApprovalTests
    {
        /// <summary>
        /// This is the exact JSON that add and update return on success. A refused duplicate
        /// returns Success "2" with a message instead (see the second-rule test).
        /// </summary>
        const string Ok = "{\"Success\":\"1\",\"data\":\"\"}";
        static readonly string Dir = "/tmp/belderix-approval/";

        /// <summary>
        /// Appends the first 8 hex digits of a new GUID, e.g. "Clerk Expense 1a2b3c4d". This lets
        /// RuleId find exactly one row even when the database keeps rules from repeated runs.
        /// </summary>
        static string Fresh(string name) { return name + " " + Guid.NewGuid().ToString("N").Substring(0, 8); }

        /// <summary>
        /// The name is pasted into a DataTable filter expression, so a name containing a single
        /// quote would break the filter. Assert.Single fails when no rule or more than one rule has
        /// the name.
        /// </summary>
        static int RuleId(string name)
        {
            DataTable dt = new ExpApprovalRule(1).PopulateApprovalRule();
            DataRow[] rows = dt.Select("RuleName = '" + name + "'");
            Assert.Single(rows);
            return Convert.ToInt32(rows[0]["Id"]);
        }

        [Fact]
        public void AddedRuleIsListedAndLoadsForEditHighestPriorityFirst()
        {
            ExpApprovalRule rule = new ExpApprovalRule(1);
            string name = Fresh("Clerk Expense");
            // Approvers are "role,priority" pairs joined by '!'; here role 42 has priority 1 and
            // role 43 has priority 2. The last argument is the request type, which comes back as
            // the fourth field of each ApprovalStr entry.
            Assert.Equal(Ok, rule.AddApproveRulesJson(41, "42,1!43,2", name, 1, 1));

            int id = RuleId(name);
            // Stored priorities 2 (Head, acts first) and 1 (Lead) come back renumbered 1, 2.
            Assert.Equal("{\"ApprovalStr\":\"43,Approval Head,1,1!42,Approval Lead,2,1\",\"ReqestedBy\":\"41,Approval Clerk\"}",
                rule.GetApprovalStr(id));
        }

        [Fact]
        public void SecondRuleForTheSameRequesterAndTypeIsRefused()
        {
            ExpApprovalRule rule = new ExpApprovalRule(1);
            Assert.Equal(Ok, rule.AddApproveRulesJson(41, "42,1", Fresh("Clerk Petty Cash"), 1, 2));
            string second = Fresh("Clerk Petty Cash");
            Assert.Equal("{\"Success\":\"2\",\"data\":\"Record already exists!\"}",
                rule.AddApproveRulesJson(41, "43,1", second, 1, 2));
            Assert.Empty(rule.PopulateApprovalRule().Select("RuleName = '" + second + "'"));
        }

        [Fact]
        public void EditingARuleChangesItsApproversAndWritesTheLog()
        {
            ExpApprovalRule rule = new ExpApprovalRule(1);
            string name = Fresh("Lead Expense");
            Assert.Equal(Ok, rule.AddApproveRulesJson(42, "43,1!44,2", name, 1, 1));
            int id = RuleId(name);

            // Head moves from priority 1 to 2, Clerk is added at 1, Auditor is dropped, renamed.
            string renamed = Fresh("Lead Expense v2");
            Assert.Equal(Ok, rule.UpdateApproveRulesJson(id, 42, "43,2!41,1", renamed, 2, 1));

            // Each entry reads "role,role name,renumbered priority,request type". Head was sent at
            // 2 and Clerk at 1, so Head is listed first with 1, matching the renumbering in the
            // first test.
            Assert.Equal("{\"ApprovalStr\":\"43,Approval Head,1,1!41,Approval Clerk,2,1\",\"ReqestedBy\":\"42,Approval Lead\"}",
                rule.GetApprovalStr(id));
            Assert.Equal(id, RuleId(renamed));
            DataTable log = Db.Query("SELECT Log_Type, OldValue, NewValue, CreatedBy FROM ExpApprovalRuleLog WHERE Rule_Id = @Id ORDER BY Id", id);
            // Each log row is flattened to "Log_Type Old>New by CreatedBy". For example, "Priority
            // 1>2 by 2" is Head's priority change made by user 2, the update's fifth argument.
            string[] entries = Array.ConvertAll(log.Select(), r => r["Log_Type"] + " " + r["OldValue"] + ">" + r["NewValue"] + " by " + r["CreatedBy"]);
            Assert.Contains("Priority 1>2 by 2", entries);
            Assert.Contains("Add Rule 0>41 by 2", entries);
            Assert.Contains("Rule Name " + name + ">" + renamed + " by 2", entries);

            // A rule saved without approvers gets its first approvers in an edit.
            string bare = Fresh("Auditor Expense");
            Assert.Equal(Ok, rule.AddApproveRulesJson(44, "", bare, 1, 1));
            int bareId = RuleId(bare);
            Assert.Equal(Ok, rule.UpdateApproveRulesJson(bareId, 44, "43,1", bare, 2, 1));
            Assert.Equal("{\"ApprovalStr\":\"43,Approval Head,1,1\",\"ReqestedBy\":\"44,Approval Auditor\"}",
                rule.GetApprovalStr(bareId));
        }

        [Fact]
        public void ChangingTheRequesterMovesTheRule()
        {
            ExpApprovalRule rule = new ExpApprovalRule(1);
            string name = Fresh("Trainee Fuel");
            Assert.Equal(Ok, rule.AddApproveRulesJson(46, "42,1", name, 1, 3));
            int id = RuleId(name);
            Assert.True(rule.CheckRequestBy(46));
            Assert.False(rule.CheckRequestBy(45));

            Assert.Equal(Ok, rule.UpdateApproveRulesJson(id, 45, "42,1", name, 1, 3));

            Assert.Equal("{\"ApprovalStr\":\"42,Approval Lead,1,3\",\"ReqestedBy\":\"45,Approval Temp\"}", rule.GetApprovalStr(id));
            Assert.True(rule.CheckRequestBy(45));
            Assert.False(rule.CheckRequestBy(46));
            Assert.False(rule.ErrorFlag);
            DataTable log = Db.Query("SELECT Log_Type, OldValue, NewValue FROM ExpApprovalRuleLog WHERE Rule_Id = @Id", id);
            // Only the first row returned is checked, and the query has no ORDER BY. The check
            // therefore relies on the requester change being this rule's only log entry, since
            // approvers, name and type stay the same.
            Assert.Equal("Request By 46>45", log.Rows[0]["Log_Type"] + " " + log.Rows[0]["OldValue"] + ">" + log.Rows[0]["NewValue"]);
        }

        [Fact]
        public void DeletedRuleIsGoneWithItsApprovers()
        {
            ExpApprovalRule rule = new ExpApprovalRule(1);
            string name = Fresh("Head BP");
            Assert.Equal(Ok, rule.AddApproveRulesJson(43, "47,1", name, 1, 5));
            int id = RuleId(name);
            Assert.True(rule.CheckApprovedBy(47));

            Assert.True(rule.DeleteApprovalRuleMain(id));

            Assert.Empty(rule.PopulateApprovalRule().Select("Id = " + id));
            // Once a rule is deleted, the JSON holds only an empty ApprovalStr and no ReqestedBy
            // key.
            Assert.Equal("{\"ApprovalStr\":\"\"}", rule.GetApprovalStr(id));
            Assert.False(rule.CheckApprovedBy(47));
            Assert.False(rule.ErrorFlag);
        }

        [Fact]
        public void RuleGridXmlIsWrittenByBothOverloads()
        {
            Directory.CreateDirectory(Dir);
            ExpApprovalRule rule = new ExpApprovalRule(1);
            string name = Fresh("Head Card");
            Assert.Equal(Ok, rule.AddApproveRulesJson(43, "42,1", name, 1, 6));

            string all = Dir + "rules.xml";
            Assert.True(rule.PopulateApprovalRuleXML(all));
            XmlDocument doc = new XmlDocument();
            doc.Load(all);
            XmlNode row = doc.SelectSingleNode("/AttApprovalRules/Rule[RuleName='" + name + "']");
            // The regexes check only the digit layout. The full export includes seconds, while the
            // searched export below, made after LocaleId is set to 2057, is expected to stop at
            // minutes.
            Assert.Matches(@"^\d{2}/\d{2}/\d{4} \d{2}:\d{2}:\d{2}$", row["CreatedOn"].InnerText);
            // RowCount must equal the number of Rule elements in the unfiltered export.
            Assert.Equal(doc.SelectNodes("/AttApprovalRules/Rule").Count.ToString(), doc.SelectSingleNode("/AttApprovalRules/RowCount").InnerText);

            rule.LocaleId = 2057;
            string found = Dir + "rules-search.xml";
            // The search mode is "SFirst" and the search text is the fresh name, so exactly one
            // rule should match, giving a RowCount of 1.
            Assert.True(rule.PopulateApprovalRuleXML(0, 10, "SFirst", name, "Id", found));
            doc.Load(found);
            Assert.Equal("1", doc.SelectSingleNode("/AttApprovalRules/RowCount").InnerText);
            row = doc.SelectSingleNode("/AttApprovalRules/Rule");
            Assert.Equal(name, row["RuleName"].InnerText);
            Assert.Equal("6", row["reqType"].InnerText);
            Assert.Matches(@"^\d{2}/\d{2}/\d{4} \d{2}:\d{2}$", row["UpdatedOn"].InnerText);

            // A mode the search does not know (here none) fails the export instead of passing without a file.
            Assert.False(rule.PopulateApprovalRuleXML(0, 10, "", name, "Id", Dir + "rules-none.xml"));
            Assert.True(rule.ErrorFlag);
        }

        [Fact]
        public void ActionLogRowIsStored()
        {
            ExpApprovalRule rule = new ExpApprovalRule(1);
            Assert.True(rule.AddAttActionLog(41, 42, DateTime.Now, 2));
            // The stored row is expected to carry LogType 1 and ExpFuelReqMast_Id 0. If no row
            // matches, Rows[0] throws instead of failing an assertion.
            DataTable dt = Db.Query("SELECT ActionBy, ActionStatus FROM ActionLog WHERE LogType = 1 AND Emp_Id = @Id AND ExpFuelReqMast_Id = 0", 41);
            Assert.Equal("42 2", dt.Rows[0]["ActionBy"] + " " + dt.Rows[0]["ActionStatus"]);
        }

        [Fact]
        public void ApprovalFlagSaysWhetherTheUserApprovesTheEmployee()
        {
            // Going by the seed comment, the first argument is the employee and the second is the
            // user being checked: 3 is Emma, 2 is Mark, 1 is Alice and 4 is Ethan.
            Exp_Manager manager = new Exp_Manager(1);
            // Seed: Emma (Staff) -> Mark (Manager) and Alice (Finance) for expenses.
            Assert.Equal("{\"Success\":\"1\",\"data\":1}", manager.GetExpApprovalFlag(3, 2, 1));
            Assert.Equal("{\"Success\":\"1\",\"data\":1}", manager.GetExpApprovalFlag(3, 1, 1));
            // Ethan is Staff too, not an approver of Emma; Mark has no rule as a requester.
            Assert.Equal("{\"Success\":\"1\",\"data\":0}", manager.GetExpApprovalFlag(3, 4, 1));
            Assert.Equal("{\"Success\":\"1\",\"data\":0}", manager.GetExpApprovalFlag(2, 1, 1));
        }
    }
}
