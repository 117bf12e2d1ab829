/*
 * Imports employee BP numbers from a comma-separated text file and builds an Excel expense export.
 * The import runs SaveBPCSV, then the extension check, then SaveBpNumberBulkData, which reads the
 * file into an all-string DataTable with GetBPCodeFromCSV and stores one BP number per row with
 * StoreBPNumberCSVData. The report creates an in-memory workbook and writes a header row. It then
 * writes one row per item of each expense request in a date range, sizes the columns and saves the
 * bytes to disk. Failures travel through the shared cErrorFlag/cErrorLog pair plus a false, null
 * or 0 return; each caller checks the flag and rethrows under its own prefix, so messages nest.
 * Most methods call ClearErrors on entry, so the flag must be read straight after the call that
 * set it.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using Common;
using ErrorHandler;
using Validations;
using OfficeOpenXml;
using Notifications;


namespace BeldeRix
{
    public partial class Exp_Manager
    {
        #region BP

        /// <summary>
        /// Accepts only paths whose Path.GetExtension result is exactly ".txt" or ".csv"; the match
        /// is case-sensitive, so ".CSV" is rejected before the file is opened.
        /// </summary>
        public Boolean SaveBPCSV(string vFilePath, int userId)
        {
            try
            {
                ClearErrors();

                // The list has no spaces because ValidateFileExtension splits on ',' and compares
                // each piece exactly; ".txt, .csv" would give " .csv", which never matches.
                string extensions = ".txt,.csv";

                // Validation completed here
                if (!ValidateFileExtension(Path.GetExtension(vFilePath), extensions))
                {
                    // ValidateFileExtension filled ErrorLog before returning false, so this
                    // rethrow carries its message into the catch below.
                    throw new Exception(ErrorLog);
                }
                // A false result counts as failure only when the flag is set; with the flag clear,
                // control falls through to true.
                if (!SaveBpNumberBulkData(vFilePath, userId))
                {
                    if (ErrorFlag)
                    {
                        throw new Exception(ErrorLog);
                    }
                }
                
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "SaveEmployeePayslipData PS : " + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Reads the CSV (header "EmployeeID,Number") into a table and stores each row's BP number
        /// for its employee.
        /// </summary>
        public bool SaveBpNumberBulkData(string Filepath, int UserId)
        {
            try
            {
                ClearErrors();
                // GetBPCodeFromCSV clears errors itself, and every cell it returns is a string;
                // numeric parsing waits until StoreBPNumberCSVData.
                DataTable tblData = GetBPCodeFromCSV(Filepath);
                // GetBPCodeFromCSV returns null only from its catch block, and that block always
                // sets cErrorFlag, so a null table always leads to the throw below.
                if (tblData == null)
                {
                    if (ErrorFlag)
                    {
                        throw new Exception(ErrorLog);
                    }
                }
                // The table must have columns named exactly "EmployeeID" and "Number" after
                // trimming, or the store step fails on the first row.
                if (!StoreBPNumberCSVData(tblData, UserId))
                {
                    if (ErrorFlag)
                    {
                        throw new Exception(ErrorLog);
                    }
                }
              
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "SaveBpNumberBulkData : " + ex.Message;
                return false;
            }
        }
        /// <summary>
        /// Treats the first line as column names and every later non-empty line as one row of
        /// string values. Example: a header "EmployeeID, Number" gives columns "EmployeeID" and
        /// "Number", and the line "12 , 3456" gives the row ("12", "3456"). Any error returns null
        /// with the flag set, and no partial table is returned.
        /// </summary>
        public DataTable GetBPCodeFromCSV(string vFilePath)
        {
            StreamReader csvReader = null;
            try
            {
                ClearErrors();
                DataTable tbllFile = new DataTable();
                csvReader = new StreamReader(vFilePath);
                string headerLine = csvReader.ReadLine();
                if (headerLine == null)
                {
                    throw new Exception("Invalid CSV format. Header line not found.");
                }

                // The split is plain, so a quoted field containing a comma becomes two values and
                // fails the column-count check below.
                string[] headers = headerLine.Split(','); // Assuming CSV file is separated by commas
                foreach (string header in headers)
                {
                    // A repeated header name makes Columns.Add throw a duplicate-name exception,
                    // which the catch turns into a null result.
                    tbllFile.Columns.Add(header.Trim(), typeof(string)); // Add header row as columns
                }
                while (!csvReader.EndOfStream)
                {
                    string line = csvReader.ReadLine();
                    // A whitespace-only line is not empty, so it is split like data; it yields one
                    // value and matches only a one-column header.
                    if (string.IsNullOrEmpty(line))
                        continue; // Skip empty lines
                    string[] values = line.Split(',');
                    // One line with the wrong number of values aborts the whole read; the rows
                    // added so far are discarded because the catch returns null.
                    if (values.Length == headers.Length)
                    {
                        DataRow row = tbllFile.Rows.Add();
                        for (int i = 0; i < headers.Length; i++)
                        {
                            row[i] = values[i].Trim();
                        }
                    }
                    else
                    {
                        throw new Exception("Invalid CSV format. Number of columns in data line does not match headers.");
                    }
                }
                return tbllFile;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetBPCodeFromCSV : " + ex.Message;
                return null;
            }
            finally
            {
                // Runs on success and on failure. csvReader is still null when the constructor
                // threw, for example for a missing file, so it is guarded before Close.
                if (csvReader != null)
                {
                    csvReader.Close();
                }
            }
        }
        /// <summary>
        /// Parses each row's two string cells as integers and stores them one row at a time. An
        /// empty or non-numeric cell throws a FormatException, and a value beyond the int range
        /// throws an OverflowException. Rows before the failing one have already been stored,
        /// because this loop does nothing to undo earlier calls.
        /// </summary>
        public bool StoreBPNumberCSVData(DataTable tblData, int userId)
        {
            try
            {
                ClearErrors();
                // A null table throws a NullReferenceException here, which the catch reports as a
                // false return with the flag set.
                foreach (DataRow dr in tblData.Rows)
                {
                    int EmployeeID = Convert.ToInt32(dr["EmployeeID"]);
                    int BpNumber = Convert.ToInt32(dr["Number"]);
                    if (!ocExpDB.StoreBpNumberFromCSV(EmployeeID, BpNumber, userId))
                    {
                        // The store call sets the data helper's flag, so a false result aborts the
                        // loop with that call's error.
                        if (ocExpDB.ErrorFlag)
                        {
                            throw new Exception(ocExpDB.ErrorLog);
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "StoreBPNumberCSVData : " + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Succeeds when FileExtension equals one entry of the comma-separated list exactly,
        /// including case and leading dot. An extension of "" (a path with no dot) matches no entry
        /// and fails.
        /// </summary>
        public bool ValidateFileExtension(string FileExtension, string extensions)
        {
            try
            {
                ClearErrors();
                string[] extensionList = extensions.Split(',');
                bool flag = false;
                foreach (string extension in extensionList)
                {
                    if (FileExtension == extension)
                        flag = true;
                }
                if (!flag)
                {
                    throw new Exception("File is not valid. Please provide " +extensions+ " file types");
                }
                return true;
            }
            catch (Exception ex)
            {
                // This catch writes through the ErrorFlag/ErrorLog properties, whereas the other
                // methods here write the fields directly.
                this.ErrorFlag = true;
                this.ErrorLog = "ValidateFileExtension: " + ex.Message;
                return false;
            }
        }
        /// <summary>
        /// For each row, reads product_id as an int and passes a select text to
        /// objWEL.GetErrorMessage under the label "SelectQuery2". Example: a product_id of "42"
        /// gives "select * from product_images where product_id =42;". A non-numeric id throws and
        /// stops the loop, and earlier rows have already been passed on.
        /// </summary>
        public bool MakeSelectQueryFrmPId(DataTable tblData)
        {
            try
            {
                ClearErrors();
                foreach (DataRow dr in tblData.Rows)
                {
                    int pId = Convert.ToInt32(dr["product_id"]);
                    // Only the int produced by Convert.ToInt32 is concatenated, so the text holds
                    // just digits and an optional minus sign.
                    string SelectQueryStr = "select * from product_images where product_id =" + pId + ";";
                    objWEL.GetErrorMessage(SelectQueryStr, "SelectQuery2");
                }
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "MakeSelectQueryFrmPId : " + ex.Message;
                return false;
            }
        }
        /// <summary>
        /// Reads a CSV into an all-string DataTable with the same rules as GetBPCodeFromCSV. Column
        /// names come from the trimmed header, blank lines are skipped, a count mismatch fails the
        /// whole read, and failure returns null with the flag set.
        /// </summary>
        public DataTable GetProductId(string vFilePath)
        {
            StreamReader csvReader = null;
            try
            {
                ClearErrors();
                DataTable tbllFile = new DataTable();
                csvReader = new StreamReader(vFilePath);
                string headerLine = csvReader.ReadLine();
                if (headerLine == null)
                {
                    throw new Exception("Invalid CSV format. Header line not found.");
                }
                string[] headers = headerLine.Split(','); // Assuming CSV file is separated by commas
                foreach (string header in headers)
                {
                    tbllFile.Columns.Add(header.Trim(), typeof(string)); // Add header row as columns
                }
                while (!csvReader.EndOfStream)
                {
                    string line = csvReader.ReadLine();
                    if (string.IsNullOrEmpty(line))
                        continue; // Skip empty lines
                    string[] values = line.Split(',');
                    if (values.Length == headers.Length)
                    {
                        DataRow row = tbllFile.Rows.Add();
                        for (int i = 0; i < headers.Length; i++)
                        {
                            row[i] = values[i].Trim();
                        }
                    }
                    else
                    {
                        throw new Exception("Invalid CSV format. Number of columns in data line does not match headers.");
                    }
                }
                return tbllFile;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "GetBPCodeFromCSV : " + ex.Message;
                return null;
            }
            finally
            {
                if (csvReader != null)
                {
                    csvReader.Close();
                }
            }
        }
        #endregion

        #region Excel report
        /// <summary>
        /// Builds the workbook in memory in a fixed order: header, data, column widths, save. The
        /// order matters because AutoFitAllColumns reads worksheet.Dimension, which is null on a
        /// sheet with no cells. The header row guarantees at least one used cell.
        /// </summary>
        public bool ExpenseExcelReport(string vFilepath, DateTime fromDate , DateTime ToDate)
        {
            try
            {
                    // The package is disposed when the using block ends, after its bytes have been
                    // written, so its memory is released on both the success and the exception
                    // path.
                    using (var package = new ExcelPackage())
                    {
                        ExcelWorksheet worksheet = package.Workbook.Worksheets.Add("Sheet1");

                        // This method never calls ClearErrors itself; each step clears the flag on
                        // entry, so a false return stops the report only when that step set the
                        // flag.
                        if (!AddHeaders(worksheet))
                        {
                            if (ErrorFlag)
                            {
                                throw new Exception(ErrorLog);
                            }
                        }
                        // Rows for requests in the range are added from row 2 down, directly under
                        // the header row.
                        if (!AddReportData(worksheet, fromDate,ToDate))
                        {
                            if (ErrorFlag)
                            {
                                throw new Exception(ErrorLog);
                            }
                        }
                        if (!AutoFitAllColumns(worksheet))
                        {
                            if (ErrorFlag)
                            {
                                throw new Exception(ErrorLog);
                            }
                        }

                        // GetAsByteArray serialises the whole package. WriteAllBytes creates or
                        // overwrites vFilepath, and it is reached only when no earlier step threw,
                        // so a failed run leaves any existing file untouched.
                        File.WriteAllBytes(vFilepath, package.GetAsByteArray());
                        Console.WriteLine("Excel file created successfully!");
                    }

                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "ExcelReport :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Header i goes to column i + 1 in row 1. The labelled positions line up with the columns
        /// ExpReportData fills: 3 BP number, 6 input date, 9 claim date, 14 request id, 15 run
        /// date, 19 cost centre, 20 line count, 24 GL code, 28 net value, 30 VAT status, 35 region
        /// and 37 area.
        /// </summary>
        public bool AddHeaders(ExcelWorksheet worksheet)
        {
            try
            {
                ClearErrors();

                string[] headers = {
                    "X", "X", "CLAIMEE BP NUMBER", "X", "X", "INPUT DATE - YYYYMMDD", "X", "X",
                    "CLAIM DATE - YYYYMMDD", "X", "X", "X", "X", "EXP LOG NUMBER", "BATCH UPLOAD 271023 (CHANGE DATE)",
                     "X", "X", "X",
                    "COST CENTRE / STORE NUMBER", "HOW MANY LINES ON CLAIM", "X", "X", "X","GL CODE" , "X", "X", "X", "NET VALUE", "X", "VAT = GB001 NO VAT = GBNIL",
                    "X", "X", "X", "X",
                    "DIMENSION - REGIONAL" , "X", "DIMENSION - AREA" , "X", "X", "X", "X" , "X" , "X",  "X" , "X", "X", "X", "X", "X", "X", "X", "X",
                    "X",
                    "X - DELETE THIS COLUMN AND UNUSED ROWS"
                };
               

                for (int i = 0; i < headers.Length; i++)
                {
                    worksheet.Cells[1, i + 1].Value = headers[i];
                }
                return true;
            }
            catch (Exception ex)
            {

                cErrorFlag = true;
                cErrorLog = "AddHeaders :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Fetches every request in the date range and looks up each one's BP number. Only requests
        /// of the Expense type are passed to ExpReportData, which writes one row per item; other
        /// request types produce no rows.
        /// </summary>
        public bool AddReportData(ExcelWorksheet worksheet,DateTime fromDate,DateTime ToDate)
        {
            try
            {
                
                ClearErrors();

                // Row 1 holds the headers, so data starts at row 2.
                int rowIndex = 2;
                bool exists = false;
                DataTable tbl = ocExpDB.GetExpFuelReqDetailByDate(fromDate,ToDate);
                if (tbl == null)
                {
                    if (ocExpDB.ErrorFlag)
                    {
                        throw new Exception(ocExpDB.ErrorLog);
                    }
                }
                foreach (DataRow dr in tbl.Rows)
                {
                    int Id = Convert.ToInt32(dr["ExpFuelReqId"]);
                    int EmpId = Convert.ToInt32(dr["EmpId"]);
                    // The creation date goes into the "INPUT DATE - YYYYMMDD" column, formatted
                    // with the yyyyMMdd pattern.
                    string Indate = Convert.ToDateTime(dr["CreatedDate"]).ToString("yyyyMMdd");
                    int req_Type = Convert.ToInt32(dr["Req_Type"]);
                    string BPNum = "";
                    int totalItemcount = tbl.Rows.Count +1;

                    // The BP number is looked up separately for each request, even when several
                    // requests share an employee.
                    DataTable tblBP = ocExpDB.GetExpBPNumber(EmpId);
                    if (tblBP == null)
                    {
                        if (ocExpDB.ErrorFlag)
                        {
                            throw new Exception(ocExpDB.ErrorLog);
                        }
                    }
                    // With several BP rows the last one wins; with none, BPNum stays "" and the BP
                    // columns are written empty.
                    foreach (DataRow dr1 in tblBP.Rows)
                    {
                        BPNum = Convert.ToString(dr1["Number"]);
                    }
                    if (req_Type == (int)ExpFuelEnum.ReqType.Expense)
                    {
                        // ExpReportData returns the last row it wrote, or 0 on failure. The
                        // increment after the check then moves to the next free row.
                        rowIndex = ExpReportData(worksheet, Id, BPNum, req_Type, Indate, rowIndex);
                        if (rowIndex == 0)
                        {
                            if (ErrorFlag)
                            {
                                throw new Exception(ErrorLog);
                            }
                        }
                        // Trace: rowIndex 2 and an expense with 3 items; ExpReportData fills rows
                        // 2 to 4 and returns 4, so the next request starts at row 5.
                        rowIndex++;
                    }
                
                }
              

                return exists;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "AddReportData :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Walks columns 1 through the last used column and sizes each one in turn. It relies on
        /// Dimension being non-null, which the header row ensures, and it leaves clearing the flag
        /// to AutoFitColumnWidth.
        /// </summary>
        public bool AutoFitAllColumns(ExcelWorksheet worksheet)
        {
            try
            {
                for (int col = 1; col <= worksheet.Dimension.End.Column; col++)
                {
                    if (!AutoFitColumnWidth(worksheet, col))
                    {
                        if (ErrorFlag)
                        {
                            throw new Exception(ErrorLog);
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "AutoFitAllColumns :" + ex.Message;
                return false;
            }
        }
        /// <summary>
        /// Sets the width to the longest displayed text in the column times 1.2, plus 2. Example:
        /// "COST CENTRE / STORE NUMBER" has 26 characters, giving 31.2 + 2 = 33.2. A column with no
        /// values gets width 2.
        /// </summary>
        private bool AutoFitColumnWidth(ExcelWorksheet worksheet, int columnIndex)
        {
            try
            {
                ClearErrors();
                double maxWidth = 0;

                for (int row = 1; row <= worksheet.Dimension.End.Row; row++)
                {
                    var cell = worksheet.Cells[row, columnIndex];

                    if (cell.Value != null)
                    {
                        // cell.Text is the formatted display string, so numbers are measured as
                        // shown, not by their raw value.
                        double cellWidth = cell.Text.Length * 1.2; // Approximate width per character

                        if (cellWidth > maxWidth)
                        {
                            maxWidth = cellWidth;
                        }
                    }
                }

                worksheet.Column(columnIndex).Width = maxWidth + 2; // Adding 2 for padding
                return true;
            }
            catch (Exception ex)
            {

                cErrorFlag = true;
                cErrorLog = "AutoFitColumnWidth :" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Writes one 55-column row per item of the request. The first item goes at row i and each
        /// later item one row lower, and the method returns the last row written, or 0 on failure.
        /// With no items nothing is written and i comes back unchanged, so the caller's increment
        /// leaves that row blank.
        /// </summary>
        public int ExpReportData(ExcelWorksheet worksheet, int expFuelReqId, string bpnum, int reqType, string inDate, int i)
        {
            try
            {
                

                ClearErrors();
                string Exp_Date="";
                string GLCode = "";
                double vatValue  = 0;
                string VATSTATUS = "";
                double NetValue = 0;
                double grossAmt = 0;
                DataTable tbl = ocExpDB.GetExpDetails(expFuelReqId);
                if (tbl == null)
                {
                    if (ocExpDB.ErrorFlag)
                    {
                        throw new Exception(ocExpDB.ErrorLog);
                    }
                }
                foreach (DataRow dr in tbl.Rows)
                {
                    // The claim date is parsed as dd/MM/yyyy and rewritten as yyyyMMdd; with
                    // several detail rows the last one wins. In ParseExact the '/' stands for
                    // CurrentCulture's date separator, and text that does not fit throws a
                    // FormatException, giving a 0 return.
                    Exp_Date = DateTime.ParseExact(Convert.ToString(dr["Exp_Date"]), "dd/MM/yyyy", CultureInfo.CurrentCulture).ToString("yyyyMMdd");
                }

                DataTable tblItem = ocExpDB.GetExpItemDetails(expFuelReqId);
                if (tblItem == null)
                {
                    if (ocExpDB.ErrorFlag)
                    {
                        throw new Exception(ocExpDB.ErrorLog);
                    }
                }
                int count1 = 0;
                int  rowcount = 0;
                foreach (DataRow dr in tblItem.Rows)
               {
                    string AreaCode = Convert.ToString(dr["AreaCode"]);
                    string RegionCode = Convert.ToString(dr["RegionCode"]);
                    string cCTCode = Convert.ToString(dr["Branch_Code"]);
                    vatValue = Convert.ToDouble(dr["VATAmt"]);
                    grossAmt = Convert.ToDouble(dr["GrossAmt"]);
                    NetValue = Convert.ToDouble(dr["Amt"]);
                    GLCode = Convert.ToString(dr["GLCode"]);
                    rowcount++;

                    // Picks the code named in the "VAT = GB001 NO VAT = GBNIL" header: an item
                    // with zero VAT gets GBNIL, any other amount GB001.
                    if (vatValue == 0)
                    {
                        VATSTATUS = "GBNIL";
                    }
                    else
                    {
                        VATSTATUS = "GB001";
                    }
                    string DimensionDetail = "" ;
                    if (reqType == (int)ExpFuelEnum.ReqType.Expense)
                    {
                         DimensionDetail = "Expense";
                    }
                  
                    count1++;

                    // The first item stays on row i; each later one advances i first, so i always
                    // holds the row just written, which is the value returned.
                    if (count1 > 1)
                    {
                        i++;
                    }
                 
                    worksheet.Cells[i, 1].Value = "TIN";
                    worksheet.Cells[i, 2].Value = "";
                    worksheet.Cells[i, 3].Value = bpnum;
                    worksheet.Cells[i, 4].Value = "POUND";
                    worksheet.Cells[i, 5].Value = "PSHO";
                    worksheet.Cells[i, 6].Value = inDate;
                    worksheet.Cells[i, 7].Value = "GBP";
                    worksheet.Cells[i, 8].Value = "1";
                    worksheet.Cells[i, 9].Value = Exp_Date;
                    worksheet.Cells[i, 10].Value = bpnum;
                    worksheet.Cells[i, 11].Value = Exp_Date;
                    worksheet.Cells[i, 12].Value = "D000";
                    worksheet.Cells[i, 13].Value = "DMG";
                    worksheet.Cells[i, 14].Value = expFuelReqId;
                    // The current date is stamped under the "BATCH UPLOAD" header, so the same
                    // data exported on different days differs in this column.
                    worksheet.Cells[i, 15].Value = DateTime.Now.ToString("yyyyMMdd");
                    worksheet.Cells[i, 16].Value = "";
                    worksheet.Cells[i, 17].Value = "";
                    worksheet.Cells[i, 18].Value = "CCT";
                    worksheet.Cells[i, 19].Value = cCTCode;
                    // The number of items on the claim is written here, under the "HOW MANY
                    // LINES ON CLAIM" header.
                    worksheet.Cells[i, 20].Value = tblItem.Rows.Count;
                    worksheet.Cells[i, 21].Value = "PSHO";
                    worksheet.Cells[i, 22].Value = "18L";
                    worksheet.Cells[i, 23].Value = "";
                    worksheet.Cells[i, 24].Value = GLCode;
                    worksheet.Cells[i, 25].Value = "";
                    worksheet.Cells[i, 26].Value = "";
                    worksheet.Cells[i, 27].Value = "Expense";
                    worksheet.Cells[i, 28].Value = NetValue;
                    worksheet.Cells[i, 29].Value = "0";
                    worksheet.Cells[i, 30].Value = VATSTATUS;
                    worksheet.Cells[i, 31].Value = "1";
                    worksheet.Cells[i, 32].Value = "CCT";
                    worksheet.Cells[i, 33].Value = "";
                    worksheet.Cells[i, 34].Value = "REG";
                    worksheet.Cells[i, 35].Value = RegionCode;
                    worksheet.Cells[i, 36].Value = "ARE";
                    worksheet.Cells[i, 37].Value = AreaCode;
                    worksheet.Cells[i, 38].Value = "";
                    worksheet.Cells[i, 39].Value = "";
                    worksheet.Cells[i, 40].Value = "";
                    worksheet.Cells[i, 41].Value = "";
                    worksheet.Cells[i, 42].Value = "";
                    worksheet.Cells[i, 43].Value = "";
                    worksheet.Cells[i, 44].Value = "";
                    worksheet.Cells[i, 45].Value = "";
                    worksheet.Cells[i, 46].Value = "";
                    worksheet.Cells[i, 47].Value = "";
                    worksheet.Cells[i, 48].Value = "";
                    worksheet.Cells[i, 49].Value = "";
                    worksheet.Cells[i, 50].Value = "";
                    worksheet.Cells[i, 51].Value = "";
                    // Column 52 holds the gross amount, while columns 28 and 55 both hold the net
                    // amount.
                    worksheet.Cells[i, 52].Value = grossAmt;
                    worksheet.Cells[i, 53].Value = "0";
                    worksheet.Cells[i, 54].Value = "";
                    worksheet.Cells[i, 55].Value = NetValue;

                   
                }
              
                return i;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "ExpReportData :" + ex.Message;
                return 0;
            }
        }

        /// <summary>
        /// Writes a single row at i from the request's fuel details, taking the date, amount and GL
        /// code from the last detail row. It returns i on success and 0 on failure. The column
        /// layout matches ExpReportData, but the cost centre, region and area cells are left empty.
        /// </summary>
        public int FuelReportData(ExcelWorksheet worksheet, int expFuelReqId, string bpnum, int reqType, string inDate, int i)
        {
            try
            {

                ClearErrors();
                int count1 = 1;
                string Exp_Date = "";
                double vatValue = 0;
                string VATSTATUS = "";
                double NetValue = 0;
                string GLCode = "";
                DataTable tbl = ocExpDB.GetFuelDetails(expFuelReqId);
                if (tbl == null)
                {
                    if (ocExpDB.ErrorFlag)
                    {
                        throw new Exception(ocExpDB.ErrorLog);
                    }
                }
                foreach (DataRow dr in tbl.Rows)
                {
                    // As in ExpReportData, the date must match dd/MM/yyyy, with '/' taken as
                    // CurrentCulture's date separator, or a FormatException yields a 0 return.
                    Exp_Date = DateTime.ParseExact(Convert.ToString(dr["Date"]), "dd/MM/yyyy", CultureInfo.CurrentCulture).ToString("yyyyMMdd");
                    NetValue = Convert.ToDouble(dr["Amount"]);
                    GLCode = Convert.ToString(dr["GLCode"]);
                }

                // vatValue keeps its initial 0 in this method, so this branch sets VATSTATUS to
                // "GBNIL".
                if (vatValue == 0)
                {
                    VATSTATUS = "GBNIL";
                }
                else
                {
                    VATSTATUS = "GB001";
                }
              
                worksheet.Cells[i, 1].Value = "TIN";
                worksheet.Cells[i, 2].Value = "";
                worksheet.Cells[i, 3].Value = bpnum;
                worksheet.Cells[i, 4].Value = "POUND";
                worksheet.Cells[i, 5].Value = "PSHO";
                worksheet.Cells[i, 6].Value = inDate;
                worksheet.Cells[i, 7].Value = "GBP";
                worksheet.Cells[i, 8].Value = "1";
                worksheet.Cells[i, 9].Value = Exp_Date;
                worksheet.Cells[i, 10].Value = bpnum;
                worksheet.Cells[i, 11].Value = Exp_Date;
                worksheet.Cells[i, 12].Value = "D000";
                worksheet.Cells[i, 13].Value = "DMG";
                worksheet.Cells[i, 14].Value = expFuelReqId;
                worksheet.Cells[i, 15].Value = "";
                worksheet.Cells[i, 16].Value = "";
                worksheet.Cells[i, 17].Value = "";
                worksheet.Cells[i, 18].Value = "CCT";
                worksheet.Cells[i, 19].Value = "";
                // A fuel request is written as a single line, so the line count is the fixed value
                // 1.
                worksheet.Cells[i, 20].Value = count1;
                worksheet.Cells[i, 21].Value = "PSHO";
                worksheet.Cells[i, 22].Value = "18L";
                worksheet.Cells[i, 23].Value = "";
                worksheet.Cells[i, 24].Value = GLCode;
                worksheet.Cells[i, 25].Value = "";
                worksheet.Cells[i, 26].Value = "";
                worksheet.Cells[i, 27].Value = "Expense";
                worksheet.Cells[i, 28].Value = NetValue;
                worksheet.Cells[i, 29].Value = "0";
                worksheet.Cells[i, 30].Value = VATSTATUS;
                worksheet.Cells[i, 31].Value = "1";
                worksheet.Cells[i, 32].Value = "CCT";
                worksheet.Cells[i, 33].Value = "";
                worksheet.Cells[i, 34].Value = "REG";
                worksheet.Cells[i, 35].Value = "";
                worksheet.Cells[i, 36].Value = "ARE";
                worksheet.Cells[i, 37].Value = "";
                worksheet.Cells[i, 38].Value = "";
                worksheet.Cells[i, 39].Value = "";
                worksheet.Cells[i, 40].Value = "";
                worksheet.Cells[i, 41].Value = "";
                worksheet.Cells[i, 42].Value = "";
                worksheet.Cells[i, 43].Value = "";
                worksheet.Cells[i, 44].Value = "";
                worksheet.Cells[i, 45].Value = "";
                worksheet.Cells[i, 46].Value = "";
                worksheet.Cells[i, 47].Value = "";
                worksheet.Cells[i, 48].Value = "";
                worksheet.Cells[i, 49].Value = "";
                worksheet.Cells[i, 50].Value = "";
                worksheet.Cells[i, 51].Value = "";
                // Column 52 receives the net amount here, where ExpReportData writes the gross
                // amount.
                worksheet.Cells[i, 52].Value = NetValue;
                worksheet.Cells[i, 53].Value = "0";
                worksheet.Cells[i, 54].Value = "";
                worksheet.Cells[i, 55].Value = NetValue;
                    
                return i;
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "FuelReportData :" + ex.Message;
                return 0;
            }
        }



        #endregion
    }
}
