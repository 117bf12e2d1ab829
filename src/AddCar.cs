/*
 * Parses car details from a JSON string into the public fields, then either updates an existing
 * car or adds a new one through an ExpDataHelper bound to the account. It also exports an
 * employee's cars to an XML file. AddCarDet is the entry point for saving: it clears the error
 * state, calls setCarDetailJson, and turns a false result into a nested error message. Every
 * public method catches its own exceptions, sets ErrorFlag and ErrorLog, and reports failure
 * through its return value instead of throwing, so callers must check the result and then read
 * ErrorLog.
 */
using System;
using Jayrock.Json;
using Jayrock.Json.Conversion;
using System.Data;
using Common;
using System.Xml;

namespace BeldeRix
{
    class AddCar
    {
        int cAccountId;
        bool cErrorFlag;
        string cErrorLog;
        ExpDataHelper ocCar;
        /// <summary>
        /// These public fields keep the values from the last parsed JSON. A key missing from a
        /// later JSON leaves the earlier value in place, so one instance reused for several cars
        /// can carry data from one car into the next.
        /// </summary>
        public int FuelType;
        public int CarId;
        public String MakeModel;
        public String CarReg;
        public Int32 eng_size;
        DateTime vDefaultDate = new DateTime(1900, 01, 01);
        public void ClearErrors()
        {
            cErrorFlag = false;
            cErrorLog = string.Empty;
        }

        public bool ErrorFlag
        {
            get { return cErrorFlag; }
            set { cErrorFlag = value; }
        }
        public string ErrorLog
        {
            get { return cErrorLog; }
            set { cErrorLog = value; }
        }


        /// <summary>
        /// The account id and the data helper are fixed for the life of the instance, and every
        /// database call in this class goes through ocCar.
        /// </summary>
        public AddCar(int AccountId)
        {
            cAccountId = AccountId;
            ocCar = new ExpDataHelper(AccountId);
        }

        /// <summary>
        /// An empty JSON string means nothing to save and returns true without touching the
        /// database. On failure the messages nest, so ErrorLog reads like "AddCarDet
        /// :-setCarDetailJson :-setCarDetailJson :&lt;helper message&gt;".
        /// </summary>
        public bool AddCarDet(string pJson, int pUserId, int pEmpId,string vTempPath,string vFilePath)
        {
            try
            {
                ClearErrors();
                if (pJson != "")
                {
                    bool vflag = false;

                    vflag = setCarDetailJson(pJson, pUserId,pEmpId, vTempPath, vFilePath);
                    if (!vflag)
                    {
                        if (ErrorFlag)
                        {
                            throw new Exception("setCarDetailJson :-" + ErrorLog);
                        }
                        else
                        {
                            throw new Exception("Unknown exception in setExpJson");
                        }
                    }
                    return true;
                   
                }
                return true;
            }
            catch (Exception Ex)
            {
                cErrorFlag = true;
                cErrorLog = "AddCarDet :-" + Ex.Message;
                return false;
            }
        }
        /// <summary>
        /// Clearing earlier errors is left to the caller, as AddCarDet does before calling this.
        /// </summary>
        public bool setCarDetailJson(string pJson, int pUserId, int pEmpId,string vTempPath,string vFilePath)
        {
            try
            {
                int Status = 0;
                JsonObject jsonObj = (JsonObject)JsonConvert.Import(pJson);
                if (jsonObj.Contains("CarId"))
                {
                    // An empty string maps to 0. Any other non-numeric text makes Convert.ToInt32
                    // throw, which the catch turns into a false result.
                    CarId = jsonObj["CarId"].ToString() == "" ? 0 : Convert.ToInt32(jsonObj["CarId"].ToString());
                }
                if (jsonObj.Contains("CarReg"))
                {
                    CarReg = jsonObj["CarReg"].ToString() == null ? "" : jsonObj["CarReg"].ToString();
                }
                if (jsonObj.Contains("CarModal"))
                {
                    MakeModel = jsonObj["CarModal"].ToString() == null ? "" : jsonObj["CarModal"].ToString();
                }
                if (jsonObj.Contains("Status"))
                {
                    Status = jsonObj["Status"].ToString() == "" ? 0 : Convert.ToInt32(jsonObj["Status"].ToString());
                }
                if (jsonObj.Contains("FuelType"))
                {
                    FuelType = jsonObj["FuelType"].ToString() == "" ? 0 : Convert.ToInt32(jsonObj["FuelType"].ToString());
                }
                if (jsonObj.Contains("EngineSize"))
                {
                    eng_size = jsonObj["EngineSize"].ToString() == "" ? 0 : Convert.ToInt32(jsonObj["EngineSize"].ToString());
                }

              
                bool vflag;
                // Status 5 updates the existing car identified by CarId. Every other value,
                // including the default 0 when the key is absent, inserts through AddCarDetails
                // with that status passed along.
                if (Status == 5)
                {
                    vflag = ocCar.UpdateCarDetail(CarId, pEmpId, CarReg,MakeModel,FuelType,eng_size);
                    if (!vflag) { throw new Exception(ocCar.ErrorLog); }
                    return true;
                }
                else
                {
                    int vCarDetId = ocCar.AddCarDetails(CarId, CarReg, MakeModel, FuelType, Status,pEmpId, pUserId,eng_size);
                    // Only -1 together with the helper's ErrorFlag counts as failure; -1 without
                    // the flag still returns true.
                    if (vCarDetId == -1)
                    {
                        if (ocCar.ErrorFlag)
                        {
                            throw new Exception(ocCar.ErrorLog);
                        }
                    }
                }

                return true;
            }
            catch (Exception Ex)
            {
                cErrorFlag = true;
                cErrorLog = "setCarDetailJson :" + Ex.Message;
                return false;

            }
        }
        /// <summary>
        /// Writes the XML to pFilePath, overwriting any existing file, and returns true even when
        /// the employee has no cars.
        /// </summary>
        public bool GetCarGridByEmp(string pFilePath, int pEmpId)
        {
            try
            {
                ClearErrors();
                DataTable dt = ocCar.GetCarDetailByEmpId(pEmpId);
                if (dt == null)
                {
                    if (ocCar.ErrorFlag)
                    {
                        throw new Exception(ocCar.ErrorLog);
                    }
                }

                XmlDocument doc = new XmlDocument();
                XmlDeclaration xmldecl = doc.CreateXmlDeclaration("1.0", "utf-8", null);
                doc.AppendChild(xmldecl);

                string vCarReg = "";
                string vMakeModel = "";
                string vVehName = "";
                int vVehType = -1;
                int vFuelCategory = -1;
                // All rows share one Car_Details element. Each row appends five sibling elements
                // in the order carReg, MakeModel, VehName, VehType, FuelCategory, so a reader must
                // group them in fives. With no rows, no Car_Details element is created.
                if (dt.Rows.Count > 0)
                {
                    XmlElement node = doc.CreateElement("Car_Details");
                    doc.AppendChild(node);
                   
                    foreach (DataRow dr in dt.Rows)
                    {
                        // Convert.ToString turns a database null into an empty string. A null
                        // VehicalType or FuelCategory makes Convert.ToInt32 throw, so the whole
                        // export returns false.
                        vCarReg = Convert.ToString(dr["CarReg"]);
                        vMakeModel = Convert.ToString(dr["MakeModel"]);
                        vVehName = Convert.ToString(dr["VehicalName"]);
                        vVehType = Convert.ToInt32(dr["VehicalType"]);
                        vFuelCategory = Convert.ToInt32(dr["FuelCategory"]);

                        XmlElement nodeCarReg = doc.CreateElement("carReg");
                        nodeCarReg.InnerText = vCarReg;
                        node.AppendChild(nodeCarReg);
                        XmlElement nodeMakeModel = doc.CreateElement("MakeModel");
                        nodeMakeModel.InnerText = vMakeModel;
                        node.AppendChild(nodeMakeModel);
                        XmlElement nodeVehName = doc.CreateElement("VehName");
                        nodeVehName.InnerText = vVehName;
                        node.AppendChild(nodeVehName);
                        XmlElement nodeVehType = doc.CreateElement("VehType");
                       nodeVehType.InnerText = Convert.ToString(vVehType);
                        node.AppendChild(nodeVehType);
                        XmlElement nodeFuelCategory = doc.CreateElement("FuelCategory");
                        nodeFuelCategory.InnerText = Convert.ToString(vFuelCategory);
                        node.AppendChild(nodeFuelCategory);
                    }
                }
                doc.Save(pFilePath);
                return true;
            }
            catch (Exception Ex)
            {
                cErrorFlag = true;
                cErrorLog = "DB_GetCarGridByEmp :" + Ex.Message;
                return false;
            }
        }

        
    }
}
