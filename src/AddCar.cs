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


        public AddCar(int AccountId)
        {
            cAccountId = AccountId;
            ocCar = new ExpDataHelper(AccountId);
        }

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
        public bool setCarDetailJson(string pJson, int pUserId, int pEmpId,string vTempPath,string vFilePath)
        {
            try
            {
                int Status = 0;
                JsonObject jsonObj = (JsonObject)JsonConvert.Import(pJson);
                if (jsonObj.Contains("CarId"))
                {
                    CarId = ((object)jsonObj["CarId"]).ToString() == "" ? 0 : Convert.ToInt32(((object)jsonObj["CarId"]).ToString());
                }
                if (jsonObj.Contains("CarReg"))
                {
                    CarReg = ((object)jsonObj["CarReg"]).ToString() == null ? "" : Convert.ToString(((object)jsonObj["CarReg"]).ToString());
                }
                if (jsonObj.Contains("CarModal"))
                {
                    MakeModel = ((object)jsonObj["CarModal"]).ToString() == null ? "" : Convert.ToString(((object)jsonObj["CarModal"]).ToString());
                }
                if (jsonObj.Contains("Status"))
                {
                    Status = ((object)jsonObj["Status"]).ToString() == "" ? 0 : Convert.ToInt32(((object)jsonObj["Status"]).ToString());
                }
                if (jsonObj.Contains("FuelType"))
                {
                    FuelType = ((object)jsonObj["FuelType"]).ToString() == "" ? 0 : Convert.ToInt32(((object)jsonObj["FuelType"]).ToString());
                }
                if (jsonObj.Contains("EngineSize"))
                {
                    eng_size = ((object)jsonObj["EngineSize"]).ToString() == "" ? 0 : Convert.ToInt32(((object)jsonObj["EngineSize"]).ToString());
                }

              
                bool vflag;
                if (Status == 5)
                {
                    vflag = ocCar.UpdateCarDetail(CarId, pEmpId, CarReg,MakeModel,FuelType,eng_size);
                    if (!vflag) { throw new Exception(ocCar.ErrorLog); }
                    return true;
                }
                else
                {
                    int vfl = ocCar.AddCarDetails(CarId, CarReg, MakeModel, FuelType, Status,pEmpId, pUserId,eng_size);
                    if (vfl == -1)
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
                if (dt.Rows.Count > 0)
                {
                    XmlElement node = doc.CreateElement("Car_Details");
                    doc.AppendChild(node);
                   
                    foreach (DataRow dr in dt.Rows)
                    {
                        vCarReg = Convert.ToString(dr["CarReg"]);
                        vMakeModel = Convert.ToString(dr["MakeModel"]);
                        vVehName = Convert.ToString(dr["VehicalName"]);
                        vVehType = Convert.ToInt32(dr["VehicalType"]);
                        vFuelCategory = Convert.ToInt32(dr["FuelCategory"]);

                        XmlElement nodenID1 = doc.CreateElement("carReg");
                        nodenID1.InnerText = Convert.ToString(vCarReg);
                        node.AppendChild(nodenID1);
                        XmlElement nodenID2 = doc.CreateElement("MakeModel");
                        nodenID2.InnerText = Convert.ToString(vMakeModel);
                        node.AppendChild(nodenID2);
                        XmlElement nodenID3 = doc.CreateElement("VehName");
                        nodenID3.InnerText = Convert.ToString(vVehName);
                        node.AppendChild(nodenID3);
                        XmlElement nodenID4 = doc.CreateElement("VehType");
                       nodenID4.InnerText = Convert.ToString(vVehType);
                        node.AppendChild(nodenID4);
                        XmlElement nodenID5 = doc.CreateElement("FuelCategory");
                        nodenID5.InnerText = Convert.ToString(vFuelCategory);
                        node.AppendChild(nodenID5);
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
