/*
 * Checks the employee expense tab and the yearly totals against fixed employees 9101 to 9105 from
 * the seed script. It covers saving amounts with SetEmpExpenseFuelAddUpdate and reading them back
 * in the tab XML, per-user tab rights, dated category rates and offered categories, and the
 * GetEmpExpFuelTotal sums. Each XML-writing call gets a fresh GUID file path, and the file is read
 * back by XPath through Text.
 */
using System;
using System.Data;
using System.IO;
using System.Xml;
using BeldeRix;
using Xunit;

namespace BeldeRix.Tests
{
    // Employees 9101-9105 and their requests come from tests/seed_employee.sql.
    public class EmployeeTests
    {
        private static string NewPath(string name)
        {
            Directory.CreateDirectory("/tmp/belderix-employee");
            return "/tmp/belderix-employee/" + name + "-" + Guid.NewGuid().ToString("N") + ".xml";
        }

        private static XmlDocument Load(string path)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            return doc;
        }

        /// <summary>
        /// Asserting the node first reports the missing XPath instead of failing with a null
        /// reference.
        /// </summary>
        private static string Text(XmlDocument doc, string xpath)
        {
            XmlNode node = doc.SelectSingleNode(xpath);
            Assert.True(node != null, "missing " + xpath);
            return node.InnerText;
        }

        /// <summary>
        /// The mode picks the listing: "First" lists one employee by id, and "SFirst" searches by
        /// text with empId 0.
        /// </summary>
        private static XmlDocument Totals(int userId, int empId, string search, string mode)
        {
            Exp_Manager manager = new Exp_Manager(1);
            string path = NewPath("totals");
            Assert.True(manager.GetEmpExpFuelTotal(path, empId, 10, 1, userId, search, mode), manager.ErrorLog);
            return Load(path);
        }

        [Fact]
        public void ExpenseTabSavesAmountsAndShowsHeaderAmountsFuelAndRights()
        {
            EmployeeExpence tab = new EmployeeExpence(1);
            // Sends Fuel 12.5 and amounts for categories 1 and 2.
            string json = "{\"ExpenseInfo\":{\"Fuel\":12.5,\"ExpFlag\":\"1\",\"Expense\":[{\"Id\":1,\"Amt\":200},{\"Id\":2,\"Amt\":35.5}]}}";
            Assert.True(tab.SetEmpExpenseFuelAddUpdate(json, 1, 9102), tab.ErrorLog);

            string path = NewPath("tab");
            Assert.True(tab.GetEmpExpenseXML(9102, path, "Edit", 800, "Expense", 1), tab.ErrorLog);
            XmlDocument doc = Load(path);
            Assert.Equal("Edit", Text(doc, "/Data/Mode"));
            Assert.Equal("P9102", Text(doc, "/Data/Header/EmpCode"));
            Assert.Equal("Xena Tabb", Text(doc, "/Data/Header/EmpName"));
            Assert.Equal("Manchester", Text(doc, "/Data/Header/BranchName"));
            Assert.Equal("03-02-2021", Text(doc, "/Data/Header/DOJ"));
            // The DOL node is present even when it has no date, so the text is empty rather than
            // missing.
            Assert.Equal("", Text(doc, "/Data/Header/DOL"));
            Assert.Equal("1", Text(doc, "/Data/IsShowBtn"));
            Assert.Equal("2", Text(doc, "/Data/ExpensesRoot/NodFlag"));
            // Saved amounts come back with two decimals: 200 becomes "200.00" and 35.5 becomes
            // "35.50". A category with no saved amount shows a plain "0".
            Assert.Equal("200.00", Text(doc, "/Data/ExpensesRoot/Expenses/Expense[ExpId='1']/ExpAmt"));
            Assert.Equal("35.50", Text(doc, "/Data/ExpensesRoot/Expenses/Expense[ExpId='2']/ExpAmt"));
            Assert.Equal("0", Text(doc, "/Data/ExpensesRoot/Expenses/Expense[ExpName='Accommodation']/ExpAmt"));
            Assert.Equal("12.50", Text(doc, "/Data/ExpensesRoot/Fuel"));
            Assert.Equal("1", Text(doc, "/Data/Access"));
            Assert.Equal("1", Text(doc, "/Data/IsEdit"));

            // User 1 has one rights row for the Expense tab, and its IsEdit matches the IsEdit
            // flag in the XML.
            DataTable rights = tab.GetTabAccessDetails("Expense", 1);
            Assert.Single(rights.Rows);
            Assert.Equal(1, rights.Rows[0]["IsEdit"]);
        }

        [Fact]
        public void UserWithoutRightsOnTheTabGetsNoEditRights()
        {
            EmployeeExpence tab = new EmployeeExpence(1);
            // User 3 has no rights row for the tab, so every access flag in the XML is 0, even in
            // View mode.
            Assert.Empty(tab.GetTabAccessDetails("Expense", 3).Rows);

            string path = NewPath("norights");
            Assert.True(tab.GetEmpExpenseXML(9102, path, "View", 800, "Expense", 3), tab.ErrorLog);
            XmlDocument doc = Load(path);
            foreach (string flag in new[] { "Access", "IsAdd", "IsEdit", "IsDelete", "IsView" })
            {
                Assert.Equal("0", Text(doc, "/Data/" + flag));
            }
        }

        [Fact]
        public void CategoryRatesAreStoredOverDatesAndOwnCategoriesAreOffered()
        {
            EmployeeExpence tab = new EmployeeExpence(1);
            // The to-date carries a time of 18:00, but the rate list shows dates only, as
            // dd/MM/yyyy, and shows the rate as text.
            Assert.True(tab.StoreEmpExpCat(9103, 2, 12.75, new DateTime(2026, 4, 1), new DateTime(2027, 3, 31, 18, 0, 0), 1), tab.ErrorLog);
            DataTable rates = tab.GetEmployeeExpense(9103);
            Assert.NotNull(rates);
            Assert.Single(rates.Rows);
            Assert.Equal("Meals", rates.Rows[0]["ExpCatName"]);
            Assert.Equal("12.75", rates.Rows[0]["ExpRate"]);
            Assert.Equal("01/04/2026", rates.Rows[0]["FromDate"]);
            Assert.Equal("31/03/2027", rates.Rows[0]["ToDate"]);

            string json = "{\"ExpenseInfo\":{\"Fuel\":0,\"ExpFlag\":\"1\",\"Expense\":[{\"Id\":1,\"Amt\":50}]}}";
            Assert.True(tab.SetEmpExpenseFuelAddUpdate(json, 1, 9103), tab.ErrorLog);
            Exp_Manager manager = new Exp_Manager(1);
            // The offered list holds only category 1, the one given an amount. It does not include
            // Meals, even though a rate for Meals was stored above.
            Assert.Equal("{\"Expenses\":[{\"ExpId\":\"1\",\"ExpName\":\"Travel\"}]}", manager.GetEmpExpCategory(9103));
        }

        [Fact]
        public void EmployeeWithoutOwnCategoriesGetsTheMasterList()
        {
            Exp_Manager manager = new Exp_Manager(1);
            // Employee 9104 has no categories of their own, so the master list is returned,
            // without Mileage.
            string json = manager.GetEmpExpCategory(9104);
            Assert.True(json != "", manager.ErrorLog);
            Assert.Contains("{\"ExpId\":\"1\",\"ExpName\":\"Travel\"}", json);
            Assert.Contains("{\"ExpId\":\"2\",\"ExpName\":\"Meals\"}", json);
            Assert.Contains("{\"ExpId\":\"3\",\"ExpName\":\"Accommodation\"}", json);
            Assert.DoesNotContain("Mileage", json);
        }

        [Fact]
        public void YearTotalsSumEachEmployeesApprovedExpenseAndFuel()
        {
            XmlDocument doc = Totals(1, 9101, "", "First");
            Assert.Equal(1, doc.SelectNodes("/Employees/Employee").Count);
            Assert.Equal("P9101", Text(doc, "/Employees/Employee/EmpCode"));
            Assert.Equal("Tara Totals", Text(doc, "/Employees/Employee/EmpName"));
            Assert.Equal("London", Text(doc, "/Employees/Employee/BranchName"));
            Assert.Equal("Staff", Text(doc, "/Employees/Employee/JobRoleName"));
            // Totals are shown with two decimals.
            Assert.Equal("45.25", Text(doc, "/Employees/Employee/TotalExp"));
            Assert.Equal("22.50", Text(doc, "/Employees/Employee/TotalFuel"));
        }

        [Fact]
        public void YearTotalsSearchModeListsTheMatchingEmployees()
        {
            XmlDocument doc = Totals(1, 0, "Totals", "SFirst");
            Assert.Equal(1, doc.SelectNodes("/Employees/Employee").Count);
            Assert.Equal("9101", Text(doc, "/Employees/Employee/EmpId"));
            Assert.Equal("45.25", Text(doc, "/Employees/Employee/TotalExp"));
            Assert.Equal("22.50", Text(doc, "/Employees/Employee/TotalFuel"));
        }

        [Fact]
        public void YearTotalsLeaveOutPendingDeclinedDeletedAndOtherYearsClaims()
        {
            XmlDocument doc = Totals(1, 9105, "", "First");
            Assert.Equal("P9105", Text(doc, "/Employees/Employee/EmpCode"));
            // None of 9105's claims count, so both totals are zero, shown as "0.00" rather than
            // the tab's plain "0".
            Assert.Equal("0.00", Text(doc, "/Employees/Employee/TotalExp"));
            Assert.Equal("0.00", Text(doc, "/Employees/Employee/TotalFuel"));
        }
    }
}
