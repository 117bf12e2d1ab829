/*
 * Tests the master-data classes against the seeded database: categories, GL codes, fuel
 * categories, vehicle types, request types and branch dimensions. Each test writes through a
 * class's JSON or store method, then reads the rows back through a grid method that writes an XML
 * file, which the helpers load and parse. Every helper asserts the call's boolean result and
 * passes the class's ErrorLog as the failure message. Rows are never deleted afterwards, so tests
 * find their own rows by searching for a fresh random token rather than by counting the whole
 * table.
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
    // MASTERS: categories, payment methods, GL codes, vehicle types, request types,
    // branch dimensions. Seed: categories 1 Travel, 2 Meals (Personal Card), 3 Accommodation
    // (expense), 4 Business Mileage, 5 Personal Mileage (fuel); payment methods 1 Cash,
    // 2 Company Card, 3 Personal Card; branch 3 Leeds; users 1 Alice Admin, 2 Mark Manager.
    public class MastersTests
    {
        /// <summary>
        /// Every grid file is written under this directory; NewPath creates it on first use.
        /// </summary>
        static readonly string Dir = "/tmp/belderix-masters";

        /// <summary>
        /// "M" plus the first 10 hex digits of a new GUID, an 11-character token. It contains no
        /// quotes, so it can be spliced into JSON text, and as search text it matches only rows
        /// made with it.
        /// </summary>
        static string Tok() { return "M" + Guid.NewGuid().ToString("N").Substring(0, 10); }

        /// <summary>
        /// Each grid read gets a new file, so a read never parses output left by an earlier call.
        /// </summary>
        static string NewPath() { Directory.CreateDirectory(Dir); return Path.Combine(Dir, Tok() + ".xml"); }

        /// <summary>
        /// Casting a missing child element to string gives null instead of throwing, so an absent
        /// field fails an Equal assertion rather than the helper.
        /// </summary>
        static string V(XElement e, string name) { return (string)e.Element(name); }

        // Category grid (Exp_Category.PopulateExpFuelCategoryXML) rows of a search, type 2 = expense.
        static XElement[] Categories(string search, int catType = 2, string mode = "SFirst", int limit = 50, int page = 0)
        {
            string path = NewPath();
            Exp_Category cat = new Exp_Category(1);
            // catType 2 selects expense categories and 1 selects fuel ones. With the default
            // "SFirst" mode the search filters by partial match. Page 0 is the first page.
            Assert.True(cat.PopulateExpFuelCategoryXML(limit, mode, page, search, path, catType), cat.ErrorLog);
            return XDocument.Load(path).Root.Elements("Category").ToArray();
        }

        static XElement[] GlCodes(string search, string mode = "SFirst", int limit = 50)
        {
            string path = NewPath();
            Exp_GLCode gl = new Exp_GLCode(1);
            Assert.True(gl.PopulateExpGLCodeXML(limit, mode, 0, search, path), gl.ErrorLog);
            return XDocument.Load(path).Root.Elements("ExpenseGLCode").ToArray();
        }

        static XElement[] VehTypes(string search, int limit = 50, int page = 0)
        {
            string path = NewPath();
            Exp_Manager man = new Exp_Manager(1);
            Assert.True(man.GetVehTypeMaster(path, limit, page, search, "SFirst"), man.ErrorLog);
            XElement root = XDocument.Load(path).Root;
            // The test requires TotalRec to equal the number of rows in the page that was
            // returned. With limit 2, for example, TotalRec must read "2".
            Assert.Equal(root.Elements("VehType").Count().ToString(), V(root, "TotalRec"));
            return root.Elements("VehType").ToArray();
        }

        static XElement[] FuelCategories(string search)
        {
            string path = NewPath();
            Add_Fuel fuel = new Add_Fuel(1);
            Assert.True(fuel.GetFuelCategory(path, 50, 0, search, "SFirst"), fuel.ErrorLog);
            return XDocument.Load(path).Root.Elements("Category").ToArray();
        }

        /// <summary>
        /// user is the acting user id that the listings later show as CreatedBy or UpdatedBy.
        /// </summary>
        static void SaveCategory(string json, int user = 1)
        {
            Exp_Category cat = new Exp_Category(1);
            Assert.True(cat.SaveExpFuelCatMaster(json, user), cat.ErrorLog);
        }

        // A fresh expense category without GL code (GL tests never touch the seed categories'
        // GL codes, which other areas read); returns its id.
        static string NewCategory(string name)
        {
            // The name is spliced into the JSON unescaped. Assert.Single then requires the search
            // to match exactly one category, so callers pass a token-based name.
            SaveCategory("{\"exp_cat_name\":\"" + name + "\",\"gl_code\":\"\",\"pay_type_id\":\"1\",\"exp_cat_type\":\"2\",\"flag_cat\":\"1\"}");
            return V(Assert.Single(Categories(name)), "cat_id");
        }

        static void SaveGl(string json)
        {
            Exp_GLCode gl = new Exp_GLCode(1);
            Assert.True(gl.SaveExpGLCodeMaster(json, 1), gl.ErrorLog);
        }

        // ---------------------------------------------------------------- one test per job

        [Fact]
        public void CategorySavedFromJsonIsListedWithGlCodeAndPaymentMethod()
        {
            string t = Tok();
            // pay_type_id 2 is the seeded Company Card. A non-empty gl_code makes the save create
            // a GL code row as well.
            SaveCategory("{\"exp_cat_name\":\"" + t + "\",\"gl_code\":\"GL" + t + "\",\"pay_type_id\":\"2\",\"exp_cat_type\":\"2\",\"flag_cat\":\"1\"}");

            string path = NewPath();
            Assert.True(new Exp_Category(1).PopulateExpFuelCategoryXML(10, "SFirst", 0, t, path, 2));
            XDocument doc = XDocument.Load(path);
            // The grid file must carry a processing instruction naming the TeamRequest.xslt
            // stylesheet.
            Assert.Contains("href='TeamRequest.xslt'", doc.Nodes().OfType<XProcessingInstruction>().Single().Data);
            XElement row = Assert.Single(doc.Root.Elements("Category"));
            Assert.Equal(t, V(row, "cat_name"));
            Assert.Equal("GL" + t, V(row, "gl_code"));
            // A gl_id other than "0" shows that a GL row was created and linked. A category saved
            // without a code lists gl_id "0".
            Assert.NotEqual("0", V(row, "gl_id"));
            Assert.Equal("2", V(row, "pay_id"));
            Assert.Equal("Company Card", V(row, "pay_name"));
            // The same search with type 1 finds nothing, so the category type filters the grid.
            Assert.Empty(Categories(t, 1));
        }

        [Fact]
        public void PaymentMethodListAndCategoryLookupAsJson()
        {
            Exp_Category cat = new Exp_Category(1);
            // GetPaymentMastEntry returns a JSON array. Only the first three entries, the seeded
            // methods, are compared, in id order.
            JArray pays = JArray.Parse(cat.GetPaymentMastEntry());
            Assert.Equal(new[] { "1:Cash", "2:Company Card", "3:Personal Card" },
                pays.Take(3).Select(p => p["pay_id"] + ":" + p["pay_name"]).ToArray());

            // An empty pay_id filters by category alone. Category 2 comes back joined to its
            // seeded payment method 3, Personal Card.
            JObject meals = (JObject)Assert.Single(JArray.Parse(cat.FilterCatAndPayById("{\"cat_id\":\"2\",\"pay_id\":\"\",\"cat_type\":\"2\"}")));
            Assert.Equal("Meals", (string)meals["cat_name"]);
            Assert.Equal("3", (string)meals["pay_id"]);
            Assert.Equal("Personal Card", (string)meals["pay_name"]);

            // An empty cat_id with pay_id 1 and cat_type 1 lists the fuel categories paid by Cash.
            // It includes category 4 and excludes expense category 1.
            JArray cashFuel = JArray.Parse(new Exp_Category(1).FilterCatAndPayById("{\"cat_id\":\"\",\"pay_id\":\"1\",\"cat_type\":\"1\"}"));
            Assert.Contains(cashFuel, c => (string)c["cat_id"] == "4" && (string)c["cat_name"] == "Business Mileage");
            Assert.DoesNotContain(cashFuel, c => (string)c["cat_id"] == "1");
        }

        [Fact]
        public void FuelCategoryStoredRenamedAndListed()
        {
            string t = Tok();
            Add_Fuel fuel = new Add_Fuel(1);
            Assert.True(fuel.StoreFuelCategory(t, 1), fuel.ErrorLog);
            XElement row = Assert.Single(FuelCategories(t));
            Assert.Equal("Alice Admin", V(row, "CreatedBy"));
            // Before any update, UpdatedOn always shows this fixed value.
            Assert.Equal("01-01-1900 00:00", V(row, "UpdatedOn"));

            int id = int.Parse(V(row, "CateId"));
            // The update runs as user 2. Searching for t still finds the renamed row because t is
            // a prefix of t + "b".
            Assert.True(fuel.UpdateFuelCateGory(id, t + "b", 2), fuel.ErrorLog);
            row = Assert.Single(FuelCategories(t));
            Assert.Equal(t + "b", V(row, "CateName"));
            Assert.Equal("Mark Manager", V(row, "UpdatedBy"));
            // UpdatedOn is laid out as day-month-year then hours and minutes, so its first 10
            // characters are the date of the update.
            Assert.Equal(DateTime.Now.ToString("dd-MM-yyyy"), V(row, "UpdatedOn").Substring(0, 10));
            // A fuel category is a category of type 1 in the combined grid.
            Assert.Equal(id.ToString(), V(Assert.Single(Categories(t, 1)), "cat_id"));
        }

        [Fact]
        public void GlCodeSavedFromJsonIsListedWithItsCategory()
        {
            string t = Tok();
            string catId = NewCategory("C" + t);
            // An empty gl_id with flag_glCode 1 inserts a new code for the given category.
            SaveGl("{\"gl_id\":\"\",\"cat_id\":\"" + catId + "\",\"gl_code\":\"" + t + "\",\"flag_glCode\":\"1\"}");
            XElement row = Assert.Single(GlCodes(t));
            Assert.Equal(t, V(row, "GL_Code"));
            Assert.Equal(catId, V(row, "cat_id"));
            Assert.Equal("C" + t, V(row, "cat_name"));
        }

        [Fact]
        public void VehicleTypeStoredRenamedAndListed()
        {
            string t = Tok();
            Exp_Manager man = new Exp_Manager(1);
            // StoreVehType takes the name and the creating user id. UpdateVehType below takes the
            // row id, the new name and the updating user.
            Assert.True(man.StoreVehType(t, 1), man.ErrorLog);
            XElement row = Assert.Single(VehTypes(t));
            Assert.Equal(t, V(row, "VehType"));
            Assert.Equal("Alice Admin", V(row, "CreatedBy"));
            Assert.Equal("01-01-1900 00:00", V(row, "UpdatedOn"));

            Assert.True(man.UpdateVehType(int.Parse(V(row, "VehTypeId")), t + "x", 2), man.ErrorLog);
            row = Assert.Single(VehTypes(t));
            Assert.Equal(t + "x", V(row, "VehType"));
            Assert.Equal("Mark Manager", V(row, "UpdatedBy"));
        }

        [Fact]
        public void RequestTypesAsJsonAndXml()
        {
            Exp_Manager man = new Exp_Manager(1);
            // The parameterless overload returns JSON with Success "1" and a data array. The path
            // overload writes the same six types as Request elements, and both must appear in id
            // order.
            JObject json = JObject.Parse(man.GetRequestTypeMaster());
            Assert.Equal("1", (string)json["Success"]);
            string[] expected = { "1:Expense", "2:Petty Cash", "3:Fuel", "4:Car Details", "5:BP Number", "6:Credit Card" };
            Assert.Equal(expected, json["data"].Select(r => r["Id"] + ":" + r["Name"]).ToArray());

            string path = NewPath();
            Assert.True(man.GetRequestTypeMaster(path), man.ErrorLog);
            Assert.Equal(expected, XDocument.Load(path).Root.Elements("Request").Select(r => V(r, "Id") + ":" + V(r, "Name")).ToArray());
        }

        [Fact]
        public void BranchDimensionSavedFlaggedListedAndUpdated()
        {
            Exp_Manager man = new Exp_Manager(1);
            string t = Tok();
            // Id 0 with flag 0 inserts a dimension row for branch 3. The third and fourth
            // arguments become the area and region codes, as the later reads show.
            Assert.True(man.UpdateExpBranchDimension(0, 3, "A" + t, "R" + t, 1, 0), man.ErrorLog);

            string path = NewPath();
            // Searching "A" + t matches the new row's area code.
            Assert.True(man.GetExpBranchDimension(0, 10, "A" + t, path), man.ErrorLog);
            XElement data = Assert.Single(XDocument.Load(path).Root.Element("Branch").Elements("Data"));
            Assert.Equal("3", V(data, "BranchId"));
            Assert.Equal("Leeds", V(data, "BranchName"));
            Assert.Equal("R" + t, V(data, "RegionCode"));

            // Each branch is flagged 1 exactly when it has a dimension row.
            DataTable branches = man.GetBranchXML(1, "");
            foreach (DataRow b in branches.Rows)
            {
                // Each branch is looked up by name with limit 100, and counts as having a
                // dimension row if any returned Data element carries its BranchId.
                Assert.True(man.GetExpBranchDimension(0, 100, (string)b["BranchName"], path), man.ErrorLog);
                bool has = XDocument.Load(path).Descendants("Data").Any(d => V(d, "BranchId") == (string)b["BranchId"]);
                Assert.Equal(has ? "1" : "0", (string)b["Flag"]);
            }
            Assert.Equal("1", (string)branches.Select("BranchId='3'").Single()["Flag"]);

            // Flag 1 (branch already has a row) updates that row in place.
            Assert.True(man.UpdateExpBranchDimension(int.Parse(V(data, "Id")), 3, "B" + t, "S" + t, 2, 1), man.ErrorLog);
            // The bare token matches both the area code "B" + t and the region code "S" + t, yet
            // only one row comes back.
            Assert.True(man.GetExpBranchDimension(0, 10, t, path), man.ErrorLog);
            data = Assert.Single(XDocument.Load(path).Root.Element("Branch").Elements("Data"));
            Assert.Equal("B" + t, V(data, "AreaCode"));
            Assert.Equal("S" + t, V(data, "RegionCode"));
        }

        // ---------------------------------------------------------------- rules

        [Fact]
        public void CategoryJsonFlagsUpdateDeleteAndRefuseUnknown()
        {
            string t = Tok();
            SaveCategory("{\"exp_cat_name\":\"" + t + "\",\"gl_code\":\"G" + t + "\",\"pay_type_id\":\"1\",\"exp_cat_type\":\"2\",\"flag_cat\":\"1\"}");
            XElement row = Assert.Single(Categories(t));

            // flag_cat 2 updates the category named by exp_cat_id, and gl_id updates its linked GL
            // code in place, here as user 2.
            SaveCategory("{\"exp_cat_id\":\"" + V(row, "cat_id") + "\",\"exp_cat_name\":\"" + t + "u\",\"gl_id\":\"" + V(row, "gl_id")
                + "\",\"gl_code\":\"H" + t + "\",\"pay_type_id\":\"3\",\"exp_cat_type\":\"2\",\"flag_cat\":\"2\"}", 2);
            XElement upd = Assert.Single(Categories(t));
            // The id and gl_id stay the same while the name, GL code and payment method change.
            // Payment method 3 lists as Personal Card.
            Assert.Equal(new[] { V(row, "cat_id"), t + "u", V(row, "gl_id"), "H" + t, "3", "Personal Card" },
                new[] { "cat_id", "cat_name", "gl_id", "gl_code", "pay_id", "pay_name" }.Select(n => V(upd, n)).ToArray());

            Exp_Category cat = new Exp_Category(1);
            // Any flag_cat other than 1, 2 or 3 makes the save return false and log this message.
            Assert.False(cat.SaveExpFuelCatMaster("{\"exp_cat_id\":\"" + V(row, "cat_id") + "\",\"flag_cat\":\"4\"}", 1));
            Assert.Contains("Unknown exception in setExpJson", cat.ErrorLog);
            // An empty JSON string is accepted and changes nothing, as the following Single check
            // shows.
            Assert.True(cat.SaveExpFuelCatMaster("", 1));
            Assert.Single(Categories(t));

            // flag_cat 3 deletes the category. The empty GL search afterwards shows its linked GL
            // code is removed too.
            SaveCategory("{\"exp_cat_id\":\"" + V(row, "cat_id") + "\",\"flag_cat\":\"3\"}");
            Assert.Empty(Categories(t));
            Assert.Empty(GlCodes("H" + t));
        }

        [Fact]
        public void GlCodeJsonFlagsUpdateDeleteAndRefuseUnknown()
        {
            string t = Tok();
            string catA = NewCategory("A" + t), catB = NewCategory("B" + t);
            // The JSON has no gl_id key at all, yet flag 1 still inserts.
            SaveGl("{\"cat_id\":\"" + catA + "\",\"gl_code\":\"" + t + "\",\"flag_glCode\":\"1\"}");
            // The save returns only a bool, so the new GL_Id is read back from the grid.
            string id = V(Assert.Single(GlCodes(t)), "GL_Id");

            // flag_glCode 2 can move a code to another category. The grid then shows the new
            // category's id and name.
            SaveGl("{\"gl_id\":\"" + id + "\",\"cat_id\":\"" + catB + "\",\"gl_code\":\"" + t + "u\",\"flag_glCode\":\"2\"}");
            XElement row = Assert.Single(GlCodes(t + "u"));
            Assert.Equal(new[] { id, t + "u", catB, "B" + t }, new[] { "GL_Id", "GL_Code", "cat_id", "cat_name" }.Select(n => V(row, n)).ToArray());

            Exp_GLCode gl = new Exp_GLCode(1);
            // Flag 0 is refused like any flag outside 1 to 3.
            Assert.False(gl.SaveExpGLCodeMaster("{\"gl_id\":\"" + id + "\",\"flag_glCode\":\"0\"}", 1));
            Assert.Contains("Unknown exception in setExpGLCodeJson", gl.ErrorLog);

            SaveGl("{\"gl_id\":\"" + id + "\",\"flag_glCode\":\"3\"}");
            // The search for t would still match the renamed t + "u" row by prefix, so an empty
            // result proves the row was deleted.
            Assert.Empty(GlCodes(t));
        }

        [Fact]
        public void SearchModeFiltersAndFirstModeListsAll()
        {
            string t = Tok();
            SaveCategory("{\"exp_cat_name\":\"" + t + "\",\"gl_code\":\"\",\"pay_type_id\":\"1\",\"exp_cat_type\":\"2\",\"flag_cat\":\"1\"}");
            // In "First" mode with an empty search, every expense-type category up to the limit is
            // listed. Fuel categories such as Business Mileage are left out.
            string[] names = Categories("", 2, "First", 1000).Select(r => V(r, "cat_name")).ToArray();
            Assert.Contains(t, names);
            Assert.Contains("Travel", names);
            Assert.DoesNotContain("Business Mileage", names);
            XElement row = Assert.Single(Categories(t));
            Assert.Equal("0", V(row, "gl_id"));
            Assert.Equal("", V(row, "gl_code"));
            // Search matches part of a GL code or a category name.
            Assert.Contains(GlCodes("GL61"), r => V(r, "cat_name") == "Travel");
            Assert.Contains(GlCodes("eals"), r => V(r, "GL_Code") == "GL6200");
            Assert.Contains(VehTypes("Diese"), r => V(r, "VehType") == "Diesel");
            // Only "First" and "SFirst" are modes: any other fails the grid.
            Exp_GLCode gl = new Exp_GLCode(1);
            // Any mode other than "First" or "SFirst" makes the grid call return false.
            Assert.False(gl.PopulateExpGLCodeXML(10, "Next", 0, "", NewPath()));
        }

        [Fact]
        public void GridsPageFromZeroNewestFirst()
        {
            string t = Tok();
            Exp_Manager man = new Exp_Manager(1);
            for (int i = 1; i <= 3; i++)
                Assert.True(man.StoreVehType(t + i, 1), man.ErrorLog);
            // Rows come newest first, and the page index is zero-based. Three rows with limit 2
            // give t3, t2 on page 0 and t1 on page 1.
            Assert.Equal(new[] { t + 3, t + 2 }, VehTypes(t, 2, 0).Select(r => V(r, "VehType")).ToArray());
            Assert.Equal(new[] { t + 1 }, VehTypes(t, 2, 1).Select(r => V(r, "VehType")).ToArray());

            for (int i = 1; i <= 3; i++)
                SaveCategory("{\"exp_cat_name\":\"" + t + i + "\",\"gl_code\":\"\",\"pay_type_id\":\"1\",\"exp_cat_type\":\"2\",\"flag_cat\":\"1\"}");
            // The category grid pages the same way: page 1 of size 2 holds only the oldest of the
            // three.
            Assert.Equal(new[] { t + 1 }, Categories(t, 2, "SFirst", 2, 1).Select(r => V(r, "cat_name")).ToArray());
        }

        [Fact]
        public void GlGridIsNewestIdFirstAcrossDigitCounts()
        {
            string t = Tok(), catId = NewCategory(t);
            for (int i = 0; i < 6; i++)
                SaveGl("{\"cat_id\":\"" + catId + "\",\"gl_code\":\"" + t + i + "\",\"flag_glCode\":\"1\"}");
            int[] ids = GlCodes("", "First", 1000).Select(r => int.Parse(V(r, "GL_Id"))).ToArray();
            // At least one id has two digits. The ordering check then compares ids as numbers: 10
            // must come before 9, whereas a text sort would put "9" first.
            Assert.True(ids.Max() >= 10);
            Assert.Equal(ids.OrderByDescending(i => i).ToArray(), ids);
        }

        [Fact]
        public void MissingNameIsRefusedAndNothingIsListed()
        {
            string t = Tok();
            Exp_Category cat = new Exp_Category(1);
            // A save without exp_cat_name fails and logs the method name. Its gl_code is not
            // created either, so nothing is half-saved.
            Assert.False(cat.SaveExpFuelCatMaster("{\"gl_code\":\"" + t + "\",\"pay_type_id\":\"1\",\"exp_cat_type\":\"2\",\"flag_cat\":\"1\"}", 1));
            Assert.Contains("SaveExpFuelCatMaster", cat.ErrorLog);
            Assert.Empty(GlCodes(t));

            Exp_GLCode gl = new Exp_GLCode(1);
            // A GL save without gl_code is refused the same way.
            Assert.False(gl.SaveExpGLCodeMaster("{\"cat_id\":\"" + NewCategory(t) + "\",\"flag_glCode\":\"1\"}", 1));
            Assert.Contains("SaveExpGLCodeMaster", gl.ErrorLog);

            Exp_Manager man = new Exp_Manager(1);
            // A null name is refused by both StoreVehType and StoreFuelCategory.
            Assert.False(man.StoreVehType(null, 1));
            Assert.Contains("StoreVehType", man.ErrorLog);
            Assert.False(new Add_Fuel(1).StoreFuelCategory(null, 1));
        }
    }
}
