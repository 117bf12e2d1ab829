/*
 * Turns JSON claim payloads into database writes for fuel and expense claims and wraps every
 * outcome in a JSON envelope with a Success code and a data field. The two item methods first
 * parse the payload's Items array into a DataTable. They then walk that table, call ocExpDB once
 * per row, and finish by posting an adjusted amount for the parent record through
 * UpdateTotalAmtById. AddExpense and AddFuel pass the whole payload to ocExp or ocFuel and only
 * translate the string they return. Failures are caught, recorded in cErrorFlag and cErrorLog, and
 * returned as Success "0" instead of being thrown.
 */
using System;
using System.Collections.Generic;
//---------------------------------------------------
using System.Data;
using Jayrock.Json;
using Jayrock.Json.Conversion;

namespace BeldeRix
{
    public partial class Exp_Manager
    {
        /// <summary>
        /// Saves one fuel master record and then each of its items. The master is written first
        /// because its returned Id is passed to every item call as the parent key. Items are parsed
        /// completely before any database call, so a malformed item fails the whole call before
        /// anything is written.
        /// </summary>
        public string AddFuelItemsDetails(string pJson, int pEmpId, int pUserId)
        {

            try
            {
                ClearErrors();
                //---------------
                DataTable dtExpItems = new DataTable();

                // These columns are declared without a type, so they hold strings. Rows.Add fills
                // them by position, which means the argument order below must match this column
                // order exactly.
                dtExpItems.Columns.Add("FuelDetId");
                dtExpItems.Columns.Add("Category");
                dtExpItems.Columns.Add("DistFlag");
                dtExpItems.Columns.Add("DFrom");
                dtExpItems.Columns.Add("DTo");
                dtExpItems.Columns.Add("DTotal");
                dtExpItems.Columns.Add("Amt");
                dtExpItems.Columns.Add("TravelType");
                dtExpItems.Columns.Add("Car_id");
                dtExpItems.Columns.Add("Flag");
                dtExpItems.Columns.Add("FileName");
                dtExpItems.Columns.Add("FuelDate");
                //---------------
                Int32 FuelId = 0;
                // Status is always sent as 1. Type defaults to 3 only when the key is absent; a
                // present but empty "Type" becomes 0.
                Int32 Json_Status = 1;
                Int32 Json_Type = 3;
                //------------------
                String Json_Notes = "";
                //---------------
                DateTime Json_Date = new DateTime(1900, 1, 1);
                //------------------
                JsonObject FuelMast = JsonConvert.Import<JsonObject>(pJson);
                //------------------
                // Additional Info
                if (FuelMast.Contains("FuelId"))
                {
                    // An empty value gives 0, which the database layer receives as the master id.
                    // Any non-numeric text makes Convert.ToInt32 throw, and the catch below turns
                    // that into a Success "0" reply.
                    FuelId = FuelMast["FuelId"].ToString() != "" ? Convert.ToInt32(FuelMast["FuelId"].ToString()) : 0;
                }
                if (FuelMast.Contains("Type"))
                {
                    Json_Type = FuelMast["Type"].ToString() != "" ? Convert.ToInt32(FuelMast["Type"].ToString()) : 0;
                }
                
                if (FuelMast.Contains("Date"))
                {
                    // An empty date keeps the 1900-01-01 default. Otherwise the text is parsed by
                    // Convert.ToDateTime using the current culture.
                    Json_Date = FuelMast["Date"].ToString() != "" ? Convert.ToDateTime(FuelMast["Date"].ToString()) : Json_Date;
                }
                if (FuelMast.Contains("Notes"))
                {
                    Json_Notes = FuelMast["Notes"].ToString() != null ? FuelMast["Notes"].ToString() : "";
                }
                //----------
                if (FuelMast.Contains("Items"))
                {
                    //---------
                    String Json_Items = FuelMast["Items"].ToString() != null ? FuelMast["Items"].ToString() : "";
                    //---------
                    JsonArray InvoiceItems = JsonConvert.Import<JsonArray>(Json_Items);

                    //add all records in one table for one invoice .

                    foreach (JsonObject InvItem in InvoiceItems)
                    {
                        // These are declared inside the loop, so every item starts from these
                        // defaults and never inherits a value from the previous item. DFrom and
                        // DTo default to "0" only when their key is missing.
                        Int32 Json_FuelDetId = 0;
                        Int32 Json_Category = 0;
                        String Json_Doc = "";
                        Double Json_Amt = 0;
                        Int32 Json_DistFlag = 0;
                        String Json_DFrom = "0";
                        String Json_DTo = "0";
                        //----------
                        Double Json_DTotal = 0;
                        Int32 Json_TravelType = 0;
                        Int32 Json_Car_id = 0;
                        Int32 Json_ItemFlag = 0;
                        DateTime Json_Item_Date = new DateTime(1900, 1, 1);
                        DateTime DefaultItemDate = new DateTime(1900, 1, 1);
                        //---------
                        if (InvItem.Contains("FuelDetId"))
                        {
                            Json_FuelDetId = ((InvItem["FuelDetId"].ToString() != "")) ? Convert.ToInt32(InvItem["FuelDetId"].ToString()) : 0;
                        }
                        if (InvItem.Contains("Category"))
                        {
                            Json_Category = ((InvItem["Category"].ToString() != "")) ? Convert.ToInt32(InvItem["Category"].ToString()) : 0;
                        }
                        if (InvItem.Contains("Doc"))
                        {
                            Json_Doc = ((InvItem["Doc"].ToString() != null)) ? InvItem["Doc"].ToString() : "";
                        }
                        if (InvItem.Contains("Amt"))
                        {
                            Json_Amt = ((InvItem["Amt"].ToString() != "")) ? Convert.ToDouble(InvItem["Amt"].ToString()) : 0;
                        }
                        if (InvItem.Contains("DistFlag"))
                        {
                            Json_DistFlag = ((InvItem["DistFlag"].ToString() != "")) ? Convert.ToInt32(InvItem["DistFlag"].ToString()) : 0;
                        }
                        if (InvItem.Contains("DFrom"))
                        {
                            Json_DFrom = ((InvItem["DFrom"].ToString() != null)) ? InvItem["DFrom"].ToString() : "";
                        }
                        if (InvItem.Contains("DTo"))
                        {
                            Json_DTo = ((InvItem["DTo"].ToString() != null)) ? InvItem["DTo"].ToString() : "";
                        }
                        if (InvItem.Contains("DTotal"))
                        {
                            Json_DTotal = ((InvItem["DTotal"].ToString() != "")) ? Convert.ToDouble(InvItem["DTotal"].ToString()) : 0;
                        }
                        if (InvItem.Contains("TravelType"))
                        {
                            Json_TravelType = ((InvItem["TravelType"].ToString() != "")) ? Convert.ToInt32(InvItem["TravelType"].ToString()) : 0;
                        }
                        if (InvItem.Contains("Car_id"))
                        {
                            Json_Car_id = ((InvItem["Car_id"].ToString() != "")) ? Convert.ToInt32(InvItem["Car_id"].ToString()) : 0;
                        }
                        if (InvItem.Contains("Flag"))
                        {
                            Json_ItemFlag = ((InvItem["Flag"].ToString() != "")) ? Convert.ToInt32(InvItem["Flag"].ToString()) : 0;
                        }
                        if (InvItem.Contains("Date"))
                        {
                            // A missing or empty item date falls back to 1900-01-01. The master
                            // "Date" is not used as a fallback here.
                            Json_Item_Date = InvItem["Date"].ToString() != "" ? Convert.ToDateTime(InvItem["Date"].ToString()) : DefaultItemDate;
                        }

                        // The values go in column order, so Doc lands in FileName and the item
                        // date lands in FuelDate.
                        dtExpItems.Rows.Add(Json_FuelDetId, Json_Category, Json_DistFlag, Json_DFrom, Json_DTo, Json_DTotal, Json_Amt, Json_TravelType, Json_Car_id, Json_ItemFlag, Json_Doc, Json_Item_Date);
                    }
                }
                // Result stays -1 if the master call returns a table with no rows.
                Int32 Result = -1;
                //****** To Save records into DB *******//
                
                DataTable dtResult = ocExpDB.AddFuelDetails(Json_Date, Json_Notes, pUserId, Json_Status, pEmpId, FuelId, Json_Type);
                // A null table counts as a failure only when ocExpDB has set ErrorFlag; only in
                // that case is ocExpDB.ErrorLog thrown.
                if (dtResult == null)
                {
                    if (ocExpDB.ErrorFlag)
                    {
                        throw new Exception(ocExpDB.ErrorLog);
                    }
                }

                // If the table has several rows, the Id of the last row is the one used.
                foreach (DataRow dr in dtResult.Rows)
                {
                    Result = Convert.ToInt32(dr["Id"]);
                }
                // This ends up holding the value returned for the last item processed, and stays 0
                // when there are no items.
                Int32 iFuelItemDetResult = 0;
                //---------
               
                Double vTotalAmt = 0;

                //--------
                if (dtExpItems.Rows.Count > 0)
               {
                    
                    // This second pass reads the stored strings back and converts them again, so
                    // every value must survive the round trip through string form.
                    foreach (DataRow dr in dtExpItems.Rows)
                    {
                        Int32 Fuel_DetId = Convert.ToInt32(dr["FuelDetId"].ToString());
                        Int32 Json_Category = Convert.ToInt32(dr["Category"].ToString());
                        String Json_Doc = dr["FileName"].ToString();
                        Double Json_Amt = Convert.ToDouble(dr["Amt"].ToString());
                        Int32 Json_DistFlag = Convert.ToInt32(dr["DistFlag"].ToString());
                        String Json_DFrom = dr["DFrom"].ToString();
                        String Json_DTo = dr["DTo"].ToString();
                        //----------
                        Double Json_DTotal = Convert.ToDouble(dr["DTotal"].ToString());
                        Int32 Json_Car_id = Convert.ToInt32(dr["Car_id"].ToString());
                        Int32 Json_TravelType= Convert.ToInt32(dr["TravelType"].ToString());
                        Int32 Json_ItemFlag = Convert.ToInt32(dr["Flag"].ToString());
                        DateTime Json_Item_Date = Convert.ToDateTime(dr["FuelDate"].ToString());
                       
                        // Items flagged as Delete add nothing, but the old amount is still
                        // subtracted below. Example: item 5 was 40 and is now 50 gives +50−40. A
                        // deleted item 7 that was 30 gives −30. A new item of 20 gives +20. The
                        // net result is 0.
                        if (Json_ItemFlag != (int)EFlag.Delete)
                        {
                            vTotalAmt = vTotalAmt + Json_Amt;
                        }
                        if (Fuel_DetId != 0)
                        {
                            // Only items with a nonzero id already exist, so only they have an old
                            // amount to take back. A zero return is treated as a failure only when
                            // ErrorFlag is set, so an item whose stored amount really is 0 passes
                            // through.
                            Double vOldAmt = ocExpDB.GetFuelItemDetOldAmtById(Fuel_DetId);
                            if (vOldAmt == 0)
                            {
                                if (ocExpDB.ErrorFlag)
                                {
                                    throw new Exception(ocExpDB.ErrorLog);
                                }
                            }
                            vTotalAmt = vTotalAmt - vOldAmt;
                        }
                        // Result, the master id, links each item to its parent. Both amounts are
                        // converted from double to decimal for this call.
                        iFuelItemDetResult = ocExpDB.AddFuelItemDetails(Fuel_DetId, Json_Category, Json_DistFlag, Convert.ToDecimal(Json_DTotal), Json_DFrom, Json_DTo, Convert.ToDecimal(Json_Amt), Json_TravelType, Json_Car_id, Result, Json_ItemFlag, Json_Item_Date, Json_Doc);
                        if (iFuelItemDetResult == 0)
                        {
                            if (ocExpDB.ErrorFlag)
                            {
                                throw new Exception(ocExpDB.ErrorLog);
                            }
                        }
                    }


                }
                // The amount sent here is the sum of new minus old amounts for this batch only,
                // not a total recomputed from all of the master's items.
                Boolean Updated = ocExpDB.UpdateTotalAmtById(Result, Convert.ToDecimal(vTotalAmt), 1);
                if (Updated != true)
                {
                    if (ocExpDB.ErrorFlag)
                    {
                        throw new Exception(ocExpDB.ErrorLog);
                    }
                }
                //--------
                Dictionary<string, object> dict4 = new Dictionary<string, object>();
                // The caller receives the master id and the value from the last item call.
                dict4.Add("FuelMastId", Result);
                dict4.Add("FuelItemDetId", iFuelItemDetResult);
                //---total saved output
                String Output = giveJson(dict4);
                //-------------
                Dictionary<string, object> dictionary = new Dictionary<string, object>();
                dictionary.Add("Success", "1");
                dictionary.Add("data", Output);

                //****************************************
                //-------finally return result
                return giveJson(dictionary);
            }
            catch (Exception ex)
            {
                // Every exception, including conversion errors in the payload, ends up here. The
                // reply carries Success "0" and ErrorLog in data.
                cErrorFlag = true;
                cErrorLog = "AddFuelItemsDetails :" + ex.Message.ToString();
                Dictionary<string, string> dictionary = new Dictionary<string, string>();
                dictionary.Add("Success", "0");
                dictionary.Add("data", ErrorLog);
                return giveJson(dictionary);
            }
        }
        /// <summary>
        /// Saves the expense items for an expense master that already exists. Its id, vEpxId, comes
        /// from the caller, so unlike the fuel method no master row is created here.
        /// </summary>
        public string AddExpItemDetails(string pJson, int pEmpId, int vEpxId)
        {
            try
            {
                // These are declared outside the item loop, so they are reset at the top of each
                // pass. The second loop below reuses them.
                Double Json_Amt = 0;
                Double Json_VatAmt = 0;
                Double Json_GrossAmt = 0;
                Int32 Json_ItemId = 0;
                Int32 Json_Nil = 0;
                String Json_Descr = "";
                Int32 Json_Flag = 0;
                //------
                Int32 Category = 0;
                Int32 PayMtd = 0;
                //------
                int RechargeTo = 0;
                //------
                DateTime Json_Date = new DateTime(1900, 1, 1);

                //------
                String Json_upload_file = "";
                //------
                DataTable dtExpItems = new DataTable();

                dtExpItems.Columns.Add("ItemId");
                dtExpItems.Columns.Add("Descr");
                dtExpItems.Columns.Add("Amt");
                dtExpItems.Columns.Add("VatAmt");
                dtExpItems.Columns.Add("GrossAmt");
                dtExpItems.Columns.Add("Flag");
                dtExpItems.Columns.Add("Filename");
                dtExpItems.Columns.Add("VatNil");
                dtExpItems.Columns.Add("ExpCateId");
                dtExpItems.Columns.Add("PayMtd");
                dtExpItems.Columns.Add("RechargeTo");
                dtExpItems.Columns.Add("ExpDate");
                dtExpItems.Columns.Add("UploadFlag");
                //-----------
                JsonObject ExpMast = JsonConvert.Import<JsonObject>(pJson);
                //------------------------
                Double vTotalAmt = 0;
                if (ExpMast.Contains("Items"))
                {
                    String Json_Items = ExpMast["Items"].ToString() != null ? ExpMast["Items"].ToString() : "";
                    JsonArray InvoiceItems = JsonConvert.Import<JsonArray>(Json_Items);

                    //add all records in one table for one invoice .
                    foreach (JsonObject InvItem in InvoiceItems)
                    {
                        // Without this reset, an item that lacks a key would carry over the
                        // previous item's value.
                        Category = 0;
                        PayMtd = 0;
                        RechargeTo = 0;
                        Json_ItemId = 0; Json_Nil = 0; Json_Descr = ""; Json_Amt = 0;
                        Json_VatAmt = 0; Json_GrossAmt = 0; Json_Flag = 0; Json_upload_file = "";
                        String Json_isDocs = "0";
                        DateTime Json_ItemDate = new DateTime(1900, 1, 1);

                        if (InvItem.Contains("ItemId"))
                        {
                            Json_ItemId = ((InvItem["ItemId"].ToString() != "")) ? Convert.ToInt32(InvItem["ItemId"].ToString()) : 0;
                        }
                        if (InvItem.Contains("VatNil"))
                        {
                            Json_Nil = ((InvItem["VatNil"].ToString() != "")) ? Convert.ToInt32(InvItem["VatNil"].ToString()) : 0;
                        }
                        if (InvItem.Contains("Descr"))
                        {
                            Json_Descr = ((InvItem["Descr"].ToString() != null)) ? InvItem["Descr"].ToString() : "";
                        }
                        if (InvItem.Contains("Amt"))
                        {
                            Json_Amt = ((InvItem["Amt"].ToString() != "")) ? Convert.ToDouble(InvItem["Amt"].ToString()) : 0;
                        }
                        if (InvItem.Contains("Vat"))
                        {
                            Json_VatAmt = ((InvItem["Vat"].ToString() != "")) ? Convert.ToDouble(InvItem["Vat"].ToString()) : 0;
                        }
                        if (InvItem.Contains("Gross"))
                        {
                            Json_GrossAmt = ((InvItem["Gross"].ToString() != "")) ? Convert.ToDouble(InvItem["Gross"].ToString()) : 0;
                        }
                        if (InvItem.Contains("Flag"))
                        {
                            // Only a null check guards this field. An empty "Flag" string
                            // therefore reaches Convert.ToInt32 and throws, ending in a Success
                            // "0" reply. The same holds for RechargeTo, Category and PayMtd.
                            Json_Flag = ((InvItem["Flag"].ToString() != null)) ? Convert.ToInt32(InvItem["Flag"].ToString()) : 0;
                        }
                        if (InvItem.Contains("upload_file"))
                        {
                            Json_upload_file = ((InvItem["upload_file"].ToString() != null)) ? InvItem["upload_file"].ToString() : "";
                        }
                        if (InvItem.Contains("RechargeTo"))
                        {
                            RechargeTo = ((InvItem["RechargeTo"].ToString() != null)) ? Convert.ToInt32(InvItem["RechargeTo"].ToString()) : 0;
                        }
                        if (InvItem.Contains("Category"))
                        {
                            Category = ((InvItem["Category"].ToString() != null)) ? Convert.ToInt32(InvItem["Category"].ToString()) : 0;
                        }
                        if (InvItem.Contains("PayMtd"))
                        {
                            PayMtd = ((InvItem["PayMtd"].ToString() != null)) ? Convert.ToInt32(InvItem["PayMtd"].ToString()) : 0;
                        }
                        if (InvItem.Contains("Date"))
                        {
                            // Json_Date is never read from the payload, so an empty item date
                            // always becomes 1900-01-01.
                            Json_ItemDate = InvItem["Date"].ToString() != "" ? Convert.ToDateTime(InvItem["Date"].ToString()) : Json_Date;
                        }
                        if (InvItem.Contains("isDocs"))
                        {
                            //final it will be String.
                            Json_isDocs = InvItem["isDocs"].ToString();
                            // An empty isDocs becomes "0" so that the later Convert.ToInt32 on
                            // UploadFlag gets a number. A missing key also leaves the "0" default.
                            if (Json_isDocs == "")
                            {
                                Json_isDocs = "0";
                            }
                        }

                        // This running sum counts every item regardless of its flag.
                        vTotalAmt = vTotalAmt + Json_Amt;
                        dtExpItems.Rows.Add(Json_ItemId, Json_Descr, Json_Amt, Json_VatAmt, Json_GrossAmt, Json_Flag, Json_upload_file, Json_Nil, Category, PayMtd, RechargeTo, Json_ItemDate, Json_isDocs);
                    }
                }
                //---------------
                Int32 Result = 0;
                //-----------
                Double vGrandTotal = 0;
                // Second pass that computes the total adjustment and writes each row. Example: a
                // new item of 25 adds 25. An existing item changed from 60 to 80 adds 80 and
                // subtracts 60. An existing item with Flag 3 that was 15 adds nothing and
                // subtracts 15. The total is 25+20−15=30.
                foreach (DataRow dr in dtExpItems.Rows)
                {
                    Json_ItemId = ((dr["ItemId"].ToString() != "")) ? Convert.ToInt32(dr["ItemId"].ToString()) : 0;
                    Json_Descr = ((dr["Descr"].ToString() != null)) ? dr["Descr"].ToString() : "";
                    Json_Amt = ((dr["Amt"].ToString() != "")) ? Convert.ToDouble(dr["Amt"].ToString()) : 0;
                    
                    //----------
                    Json_Flag = ((dr["Flag"].ToString() != null)) ? Convert.ToInt32(dr["Flag"].ToString()) : 0;
                    // Rows whose Flag is 3 contribute no new amount to vGrandTotal.
                    if (Json_Flag != 3)
                    {
                        vGrandTotal = vGrandTotal + Json_Amt;
                    }
                    Json_VatAmt = ((dr["VatAmt"].ToString() != "")) ? Convert.ToDouble(dr["VatAmt"].ToString()) : 0;
                    Json_GrossAmt = ((dr["GrossAmt"].ToString() != "")) ? Convert.ToDouble(dr["GrossAmt"].ToString()) : 0;
                    Json_upload_file = ((dr["Filename"].ToString() != null)) ? dr["Filename"].ToString() : "";
                    Json_Nil = ((dr["VatNil"].ToString() != "")) ? Convert.ToInt32(dr["VatNil"].ToString()) : 0;
                    // These are converted straight from the stored object, with no empty check. An
                    // empty cell would throw here.
                    Int32 vCategory = Convert.ToInt32(dr["ExpCateId"]);
                    Int32 vPayMtd = Convert.ToInt32(dr["PayMtd"]);
                    Int32 vRechargeTo = Convert.ToInt32(dr["RechargeTo"]);
                    DateTime vItemDate = Convert.ToDateTime(dr["ExpDate"]);
                    //---------------
                    if (Json_ItemId != 0)
                    {
                        //For checking older amt not included
                        Double vOldAmt = ocExpDB.GetExpItemDetOldAmtById(Json_ItemId);
                        // A zero old amount is a failure only if ErrorFlag is set; a real 0 amount
                        // is subtracted as 0.
                        if (vOldAmt == 0)
                        {
                            if (ocExpDB.ErrorFlag)
                            {
                                throw new Exception(ocExpDB.ErrorLog);
                            }
                        }
                        vGrandTotal = vGrandTotal - vOldAmt;
                    }
                    //--------
                    int lsUploadFlag = Convert.ToInt32(dr["UploadFlag"].ToString());

                    // Result is overwritten on each row, so the reply reports the value from the
                    // last item.
                    Result = ocExpDB.AddExpenseItemDetails(Json_ItemId, Json_Descr, Json_Amt, Json_Flag, pEmpId, Json_VatAmt, Json_GrossAmt, Json_upload_file, Json_Nil, vCategory, vPayMtd, vRechargeTo, vItemDate, vEpxId, lsUploadFlag);
                    if (Result == 0)
                    {
                        if (ocExpDB.ErrorFlag)
                        {
                            throw new Exception(ocExpDB.ErrorLog);
                        }
                    }
                }
                // Uses the same call and the same third argument as the fuel method, but against
                // vEpxId and the net change computed above.
                Boolean Updated = ocExpDB.UpdateTotalAmtById(vEpxId, Convert.ToDecimal(vGrandTotal), 1);
                if (Updated != true)
                {
                    if (ocExpDB.ErrorFlag)
                    {
                        throw new Exception(ocExpDB.ErrorLog);
                    }
                }
                //-------
                Dictionary<string, object> dict4 = new Dictionary<string, object>();
                // The master id echoed back is the caller's own vEpxId.
                dict4.Add("ExpMastId", vEpxId);
                dict4.Add("ExpItemDetId", Result);
                //---total saved output
                String Output = giveJson(dict4);
                //-------------
                Dictionary<string, object> dictionary = new Dictionary<string, object>();
                dictionary.Add("Success", "1");
                dictionary.Add("data", Output);
                //-------finally return result
                return giveJson(dictionary);
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                // The prefix marks which method failed. The reply then returns ErrorLog in data
                // with Success "0".
                cErrorLog = "AddExpItemDetails " + ex.Message.ToString();
                Dictionary<string, string> dictionary = new Dictionary<string, string>();
                dictionary.Add("Success", "0");
                dictionary.Add("data", ErrorLog);
                return giveJson(dictionary);
            }
        }

        /// <summary>
        /// Passes the whole payload to ocExp.AddExpense and maps its string result onto Success
        /// codes: "1" for saved, "2" for already processed, "0" for an error. vType selects the
        /// wording of the duplicate message and is also passed through to ocExp.
        /// </summary>
        public string AddExpense(string pJson, Int32 pUserId, int pEmpId, string vTempPath, string vFilePath, int vModuleId, int vType, Int32 vAppWebFlag = 0)
        {
            try
            {
                ClearErrors();
                String Result = "";
                // An empty payload skips the save entirely and still returns Success "1", with
                // empty data.
                if (pJson != "")
                {
                    Result = ocExp.AddExpense(pJson, pUserId, pEmpId, vTempPath, vFilePath, vType, vAppWebFlag);
                    // An empty result is an error only when ocExp has set ErrorFlag. Otherwise the
                    // empty string is returned as data with Success "1".
                    if (Result == "")
                    {
                        if (ocExp.ErrorFlag)
                        {
                            throw new Exception("AddExpense :-" + ocExp.ErrorLog);
                        }
                    }
                    String vClaimTyp = "";
                    // Only the Expense request type is worded as "Expense"; any other vType value
                    // is reported as "Petty Cash".
                    if (vType == (int)ExpFuelEnum.ReqType.Expense)
                    {
                        vClaimTyp = "Expense";
                    }
                    else
                    {
                        vClaimTyp = "Petty Cash";
                    }
                    // A result of "-1" is reported as Success "2" with a readable message instead
                    // of being returned as data.
                    if (Result == "-1")
                    {
                        Dictionary<string, object> vDictionary2 = new Dictionary<string, object>();
                        vDictionary2.Add("Success", "2");
                        vDictionary2.Add("data", vClaimTyp + " request has already been processed");
                        return giveJson(vDictionary2);
                    }
                }
                //------------
                Dictionary<string, object> dictionary = new Dictionary<string, object>();
                dictionary.Add("Success", "1");
                // On success, data carries the exact string returned by ocExp.AddExpense.
                dictionary.Add("data", Result);
                return giveJson(dictionary);
            }
            catch (Exception ex)
            {
                cErrorFlag = true;
                cErrorLog = "AddExpense :-" + ex.Message.ToString();
                Dictionary<string, string> vDictionary2 = new Dictionary<string, string>();
                vDictionary2.Add("Success", "0");
                vDictionary2.Add("data", this.ErrorLog);
                return giveJson(vDictionary2);
            }
        }

        /// <summary>
        /// The fuel counterpart of AddExpense. It passes the payload to ocFuel.AddFuel, applies the
        /// same "1", "2" and "0" reply codes, and uses a fixed duplicate message because there is
        /// no request type to choose from.
        /// </summary>
        public string AddFuel(string pJson, Int32 pUserId, int pEmpId, string vTempPath, string vFilePath, int vModuleId, Int32 vAppWebFlag = 0)
        {
            try
            {
                String Result = "";
                // An empty payload returns Success "1" with empty data and makes no ocFuel call.
                if (pJson != "")
                {
                    Result = ocFuel.AddFuel(pJson, pUserId, pEmpId, vTempPath, vFilePath, vAppWebFlag);
                    // As in AddExpense, an empty result throws only when ocFuel reports ErrorFlag.
                    if (Result == "")
                    {
                        if (ocFuel.ErrorFlag)
                        {
                            throw new Exception("AddFuel :-" + ocFuel.ErrorLog);
                        }
                    }
                    // "-1" is the one result value translated into the Success "2" reply.
                    if (Result == "-1")
                    {
                        Dictionary<string, object> vDictionary2 = new Dictionary<string, object>();
                        vDictionary2.Add("Success", "2");
                        vDictionary2.Add("data", "Fuel request has already been processed");
                        return giveJson(vDictionary2);
                    }

                }
                //------------
                Dictionary<string, object> dictionary = new Dictionary<string, object>();
                dictionary.Add("Success", "1");
                dictionary.Add("data", Result);
                return giveJson(dictionary);
            }
            catch (Exception ex)
            {
                // The message gets the method prefix here as well as in the throw above, so an
                // ocFuel error text arrives with "AddFuel :-" twice.
                cErrorFlag = true;
                cErrorLog = "AddFuel :-" + ex.Message.ToString();
                Dictionary<string, string> vDictionary2 = new Dictionary<string, string>();
                vDictionary2.Add("Success", "0");
                vDictionary2.Add("data", this.ErrorLog);
                return giveJson(vDictionary2);
            }
        }

    }
}
