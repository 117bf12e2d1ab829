-- =====================================================================================
-- BeldeRix expenses module: MariaDB schema (all areas). Loaded first, before the
-- procedure files (masters, approval, expense, fuel, bpnumber, creditcard, employee,
-- report, attendance, common).
--
-- CONVENTIONS (every procedure file follows them)
--  * Table names are case-sensitive: use them exactly as written here.
--  * Ids are INT AUTO_INCREMENT (callers read ints). Money DECIMAL(18,2). Flags and
--    statuses that SQL Server held as tinyint are TINYINT UNSIGNED. Every date and
--    datetime is DATETIME(3) (dates at 00:00:00.000); there are no DATE/TIME columns,
--    so results carry DATETIME to the SQL Server stand-in. "No date" is stored as
--    1900-01-01, not NULL, wherever a caller converts the value.
--  * Text is VARCHAR/TEXT in utf8mb4 (every table declares DEFAULT CHARSET=utf8mb4).
--  * Procedure parameter names = the SqlParameter names without '@', exactly as the
--    code sends them (the stand-in binds RPC parameters BY NAME), odd spellings kept
--    (ExpFuleReqMastId, FeulDate, MakeMode, Updatedby ...).
--  * A parameter named like a column hides that column inside the body. So in every
--    procedure body qualify every column with a table alias (e.Id, m.Status) and
--    never rely on an unqualified column name.
--  * Result columns: return exactly the names the callers read (reader look-ups
--    ignore case) with the types the callers read. INT columns come out as INT;
--    COUNT(*), integer arithmetic and CAST(x AS INT/INTEGER/SIGNED) are all BIGINT
--    in MariaDB. Where a caller reads an int-typed DataTable column or casts with
--    (int), put the value in a DECLAREd INT variable and SELECT that variable
--    (or select an INT column); ExecuteScalar + Convert.ToInt32 accepts BIGINT.
--    Dates: callers that Convert.ToDateTime a column need a non-NULL DATETIME(3).
--  * Parameters may arrive NULL: a SqlParameter left without a value (the code does
--    this for 0 ints, null strings and 0001-01-01 dates, e.g. spAddExpenseDetails
--    @Date/@Notes/@FileName/@Flag/@EmpId/@Type) comes as NULL. The server runs
--    STRICT_TRANS_TABLES, so NULL into a NOT NULL column is an error: write
--    IFNULL(param, <default>) when storing a parameter (text '', ids/flags 0,
--    dates NOW(3) or 1900-01-01 as fits).
--  * No foreign keys (deletes and moves between request masters stay simple);
--    plain indexes on the look-up columns.
--  * Users are employees: every UserId / CreatedBy / ActionBy / vUserId is an
--    Employees.Id.
--
-- KEY VALUES
--  * Request types (ExpReqType.Id, ExpFuelReqMast.Req_Type, ExpApprovalRuleMaster.Type):
--    1 Expense, 2 Petty Cash, 3 Fuel, 4 Car Details, 5 BP Number, 6 Credit Card.
--    Car details (4) never get a request master: cars live in CarDetails.
--  * ExpFuelReqMast.Status: 0 pending (default), 1 approved, 2 declined,
--    4 corrections (the grids label 4 "Corrections"; the action guards treat 1/2/4 as
--    locked and call 4 "Reimbursed").
--  * Action logs: one table ActionLog, LogType = the request type owning the log
--    (1 expense and petty cash, 3 fuel, 5 BP number, 6 credit card); one row per
--    APPROVER action, ExpFuelReqMast_Id = request, Emp_Id = claimant, ActionBy =
--    approver. ActionStatus codes (shared by writers and readers in different files):
--      3 = approved at ActionBy's level (the grids hide the buttons on 3 and the
--          same-priority guard refuses when a peer already has 3),
--      2 = declined,
--      4 = sent back for correction (the code sends 4 to spStoreExpActionLog /
--          spStoreFuelActionLog), 5 = correction (the code sends 5 to
--          sp_StoreBpNoActionLog).
--    A submission (Flag 1 new / 2 resubmit) writes NO action-log row: the pending
--    grid reads "no row" as "nobody acted yet" (highest Priority's turn), and a row
--    by the claimant (not in the approver list) would hide the request.
--  * ExpCategory.Cat_Type: 2 = expense category (expense and credit-card forms,
--    GetExpMasters(1) sends catType 2), 1 = fuel category (fuel form, GetExpMasters(2)
--    sends catType 1). spStoreFuelCategory/spGetFuelCategory use Cat_Type 1.
--  * A category's GL code is its ExpGLCode row (Category_Id); if several, the one
--    with the highest Id.
--  * Approval chain: ExpApprovalRuleMaster (name, Type = request type) +
--    ExpApprovalRules rows (RequestBy = requesting JobRole.Id, ApprovedBy = approving
--    JobRole.Id, Priority). The approvers of a claimant for a request type are the
--    employees whose Designation_Id = ApprovedBy of the rules whose RequestBy = the
--    claimant's Designation_Id and whose master Type = that request type. The highest
--    Priority acts first, then Priority-1, ... down to the lowest (chain complete).
--  * Expense/fuel/credit-card lines: IsDeleted = 1 when saved with Flag 3 (delete).
-- =====================================================================================

SET NAMES utf8mb4;
-- every table states DEFAULT CHARSET=utf8mb4, whatever the database default is

-- ---------------------------------------------------------------- organisation

-- Branches (offices/sites); Visibility_Status is read by spCheckVisibilityStatus.
CREATE TABLE Branch (
  Id                INT NOT NULL AUTO_INCREMENT,
  Branch_Code       VARCHAR(50)  NOT NULL,
  Branch_Name       VARCHAR(200) NOT NULL,
  Visibility_Status INT NOT NULL DEFAULT 1,
  PRIMARY KEY (Id)
) DEFAULT CHARSET=utf8mb4;

-- Job roles (designations); the approval rules are built on them. IgnoreBreak 1 = no break deduction.
CREATE TABLE JobRole (
  Id          INT NOT NULL AUTO_INCREMENT,
  RoleName    VARCHAR(200) NOT NULL,
  IgnoreBreak INT NOT NULL DEFAULT 0,
  PRIMARY KEY (Id)
) DEFAULT CHARSET=utf8mb4;

-- Departments (spGetEmpDetails: Dept_Id, Department).
CREATE TABLE Department (
  Id         INT NOT NULL AUTO_INCREMENT,
  Department VARCHAR(200) NOT NULL,
  PRIMARY KEY (Id)
) DEFAULT CHARSET=utf8mb4;

-- Employees (= users). Given SQL: Select Id From Employees Where Emp_Code=@EmpCode.
-- Designation_Id is the job role. Bank columns = the employee's current bank details.
-- DOB/DOJ/DOL/EOLDate are 1900-01-01 when unknown (never NULL).
CREATE TABLE Employees (
  Id             INT NOT NULL AUTO_INCREMENT,
  Emp_Code       VARCHAR(50)  NOT NULL,
  FirstName      VARCHAR(100) NOT NULL DEFAULT '',
  LastName       VARCHAR(100) NOT NULL DEFAULT '',
  Email          VARCHAR(200) NOT NULL DEFAULT '',
  Branch_Id      INT NOT NULL DEFAULT 0,
  Dept_Id        INT NOT NULL DEFAULT 0,
  Designation_Id INT NOT NULL DEFAULT 0,
  DOB            DATETIME(3) NOT NULL DEFAULT '1900-01-01 00:00:00.000',
  DOJ            DATETIME(3) NOT NULL DEFAULT '1900-01-01 00:00:00.000',
  DOL            DATETIME(3) NOT NULL DEFAULT '1900-01-01 00:00:00.000',
  EOLDate        DATETIME(3) NOT NULL DEFAULT '1900-01-01 00:00:00.000',
  ImageName      VARCHAR(200) NOT NULL DEFAULT '',
  EmpStatus      INT NOT NULL DEFAULT 1,
  BankName       VARCHAR(200) NOT NULL DEFAULT '',
  AccountNo      VARCHAR(50)  NOT NULL DEFAULT '',
  SortCode       VARCHAR(50)  NOT NULL DEFAULT '',
  AccountName    VARCHAR(200) NOT NULL DEFAULT '',
  PRIMARY KEY (Id),
  UNIQUE KEY UX_Employees_Emp_Code (Emp_Code),
  KEY IX_Employees_Branch (Branch_Id),
  KEY IX_Employees_Designation (Designation_Id)
) DEFAULT CHARSET=utf8mb4;

-- Employee code changes (spGetOldEmpCodeFromEmpCodeChangeLog reads Old_Emp_Code, last row wins).
CREATE TABLE EmpCodeChangeLog (
  Id           INT NOT NULL AUTO_INCREMENT,
  Emp_Id       INT NOT NULL,
  Old_Emp_Code VARCHAR(50) NOT NULL,
  New_Emp_Code VARCHAR(50) NOT NULL,
  ChangedOn    DATETIME(3) NOT NULL,
  PRIMARY KEY (Id),
  KEY IX_EmpCodeChangeLog_Emp (Emp_Id)
) DEFAULT CHARSET=utf8mb4;

-- Branches a user may see (spGetUserBranches); a user with no rows sees every branch.
CREATE TABLE UserBranchAccess (
  Id        INT NOT NULL AUTO_INCREMENT,
  User_Id   INT NOT NULL,
  Branch_Id INT NOT NULL,
  PRIMARY KEY (Id),
  KEY IX_UserBranchAccess_User (User_Id)
) DEFAULT CHARSET=utf8mb4;

-- Job roles a user may see (spGetUserJobRoles); a user with no rows sees every job role.
CREATE TABLE UserJobRoleAccess (
  Id         INT NOT NULL AUTO_INCREMENT,
  User_Id    INT NOT NULL,
  JobRole_Id INT NOT NULL,
  PRIMARY KEY (Id),
  KEY IX_UserJobRoleAccess_User (User_Id)
) DEFAULT CHARSET=utf8mb4;

-- User rights per tab/screen: spGetTabAccessDetails (by Tab_Name) and spGetKeyCodeAccess
-- (by Key_Code; Name = Tab_Name, ModuleId = Module_Id). Access/cAdd/Edit/cDelete/cView 0/1.
CREATE TABLE TabRights (
  Id        INT NOT NULL AUTO_INCREMENT,
  User_Id   INT NOT NULL,
  Tab_Name  VARCHAR(100) NOT NULL,
  Key_Code  INT NOT NULL DEFAULT 0,
  Module_Id INT NOT NULL DEFAULT 0,
  Access    INT NOT NULL DEFAULT 0,
  cAdd      INT NOT NULL DEFAULT 0,
  Edit      INT NOT NULL DEFAULT 0,
  cDelete   INT NOT NULL DEFAULT 0,
  cView     INT NOT NULL DEFAULT 0,
  PRIMARY KEY (Id),
  KEY IX_TabRights_User (User_Id)
) DEFAULT CHARSET=utf8mb4;

-- ---------------------------------------------------------------- common (own classes)

-- In-app notices written by Notifications.Notification.AddNotifications (spAddNotifications).
CREATE TABLE Notifications (
  Id          INT NOT NULL AUTO_INCREMENT,
  ActionUrl   VARCHAR(1000) NOT NULL DEFAULT '',
  Message     TEXT NULL,
  FromUserId  INT NOT NULL DEFAULT 0,
  ToEmpId     INT NOT NULL DEFAULT 0,
  NotifyType  INT NOT NULL DEFAULT 0,
  ModuleName  VARCHAR(100) NOT NULL DEFAULT '',
  ExtraText   VARCHAR(500) NOT NULL DEFAULT '',
  CreatedOn   DATETIME(3) NOT NULL,
  IsRead      TINYINT UNSIGNED NOT NULL DEFAULT 0,
  PRIMARY KEY (Id),
  KEY IX_Notifications_ToEmp (ToEmpId)
) DEFAULT CHARSET=utf8mb4;

-- Approval-flow settings by key (spGetApprovalFlowStatus; the code asks for "ExpenseApproval").
CREATE TABLE ApprovalFlowSetting (
  FlowKey VARCHAR(100) NOT NULL,
  Status  INT NOT NULL DEFAULT 0,
  PRIMARY KEY (FlowKey)
) DEFAULT CHARSET=utf8mb4;

-- Unpaid break minutes by age band and worked-time band (worked MINUTES are compared with
-- FromEmpHours/ToEmpHours). Read by spGetBreakRulesWithAgeGroup.
CREATE TABLE BreakRules (
  Id           INT NOT NULL AUTO_INCREMENT,
  FromAge      INT NOT NULL,
  ToAge        INT NOT NULL,
  FromEmpHours INT NOT NULL,
  ToEmpHours   INT NOT NULL,
  UnPaid       INT NOT NULL,
  PRIMARY KEY (Id)
) DEFAULT CHARSET=utf8mb4;

-- ---------------------------------------------------------------- masters

-- Request types: 1 Expense, 2 Petty Cash, 3 Fuel, 4 Car Details, 5 BP Number, 6 Credit Card.
CREATE TABLE ExpReqType (
  Id   INT NOT NULL,
  Name VARCHAR(100) NOT NULL,
  PRIMARY KEY (Id)
) DEFAULT CHARSET=utf8mb4;

-- Payment methods (spGetPaymentMethod: Id, PaymentMethod).
CREATE TABLE PaymentMethod (
  Id            INT NOT NULL AUTO_INCREMENT,
  PaymentMethod VARCHAR(100) NOT NULL,
  PRIMARY KEY (Id)
) DEFAULT CHARSET=utf8mb4;

-- Expense and fuel categories: Cat_Type 2 = expense, 1 = fuel; Pay_Type_Id = PaymentMethod.Id.
CREATE TABLE ExpCategory (
  Id          INT NOT NULL AUTO_INCREMENT,
  Name        VARCHAR(200) NOT NULL,
  Cat_Type    TINYINT UNSIGNED NOT NULL,
  Pay_Type_Id INT NOT NULL DEFAULT 0,
  CreatedBy   INT NOT NULL DEFAULT 0,
  CreatedOn   DATETIME(3) NOT NULL,
  UpdatedBy   INT NULL,
  UpdatedOn   DATETIME(3) NULL,
  PRIMARY KEY (Id),
  KEY IX_ExpCategory_Type (Cat_Type)
) DEFAULT CHARSET=utf8mb4;

-- GL codes per category (GLiD = Id, CatId = Category_Id, GL_code, Status 1 active).
CREATE TABLE ExpGLCode (
  Id          INT NOT NULL AUTO_INCREMENT,
  Category_Id INT NOT NULL,
  GL_code     VARCHAR(100) NOT NULL,
  Status      TINYINT UNSIGNED NOT NULL DEFAULT 1,
  CreatedBy   INT NOT NULL DEFAULT 0,
  CreatedOn   DATETIME(3) NOT NULL,
  UpdatedBy   INT NULL,
  UpdatedOn   DATETIME(3) NULL,
  PRIMARY KEY (Id),
  KEY IX_ExpGLCode_Category (Category_Id)
) DEFAULT CHARSET=utf8mb4;

-- Vehicle / fuel types (Veh_Type), used as a car's fuel type and in the fuel form list.
CREATE TABLE VehicleType (
  Id        INT NOT NULL AUTO_INCREMENT,
  Veh_Type  VARCHAR(100) NOT NULL,
  CreatedBy INT NOT NULL DEFAULT 0,
  CreatedOn DATETIME(3) NOT NULL,
  UpdatedBy INT NULL,
  UpdatedOn DATETIME(3) NULL,
  PRIMARY KEY (Id)
) DEFAULT CHARSET=utf8mb4;

-- Engine sizes (spGetEngSize: Id, EngName).
CREATE TABLE EngineSize (
  Id      INT NOT NULL AUTO_INCREMENT,
  EngName VARCHAR(100) NOT NULL,
  PRIMARY KEY (Id)
) DEFAULT CHARSET=utf8mb4;

-- Branch dimensions for the finance export: a branch's area and region codes.
CREATE TABLE ExpBranchDimension (
  Id          INT NOT NULL AUTO_INCREMENT,
  Branch_Id   INT NOT NULL,
  Area_Code   VARCHAR(50) NOT NULL DEFAULT '',
  Region_Code VARCHAR(50) NOT NULL DEFAULT '',
  CreatedBy   INT NOT NULL DEFAULT 0,
  CreatedOn   DATETIME(3) NOT NULL,
  UpdatedBy   INT NULL,
  UpdatedOn   DATETIME(3) NULL,
  PRIMARY KEY (Id),
  KEY IX_ExpBranchDimension_Branch (Branch_Id)
) DEFAULT CHARSET=utf8mb4;

-- Expense settings: fuel rates and the accounting year (the year report uses the last row).
CREATE TABLE ExpSettings (
  Id                 INT NOT NULL AUTO_INCREMENT,
  Business_Fuel_Rate DECIMAL(18,2) NOT NULL DEFAULT 0,
  Personal_Fuel_Rate DECIMAL(18,2) NOT NULL DEFAULT 0,
  FromDate           DATETIME(3) NOT NULL,
  ToDate             DATETIME(3) NOT NULL,
  PRIMARY KEY (Id)
) DEFAULT CHARSET=utf8mb4;

-- ---------------------------------------------------------------- approval rules

-- Approval rule masters: RuleName and Type (= request type 1..6).
CREATE TABLE ExpApprovalRuleMaster (
  Id        INT NOT NULL AUTO_INCREMENT,
  RuleName  VARCHAR(50) NOT NULL,
  Type      INT NOT NULL,
  CreatedBy INT NOT NULL DEFAULT 0,
  CreatedOn DATETIME(3) NOT NULL,
  UpdatedBy INT NULL,
  UpdatedOn DATETIME(3) NULL,
  PRIMARY KEY (Id)
) DEFAULT CHARSET=utf8mb4;

-- Rule details: requesting job role, approving job role and its Priority (highest acts first).
CREATE TABLE ExpApprovalRules (
  Id         INT NOT NULL AUTO_INCREMENT,
  Rule_Id    INT NOT NULL,
  RequestBy  INT NOT NULL,
  ApprovedBy INT NOT NULL,
  Priority   INT NOT NULL,
  PRIMARY KEY (Id),
  KEY IX_ExpApprovalRules_Rule (Rule_Id),
  KEY IX_ExpApprovalRules_RequestBy (RequestBy)
) DEFAULT CHARSET=utf8mb4;

-- Audit of rule edits (Log_Type "Add Rule", "Priority", "Rule Name", "Request By").
CREATE TABLE ExpApprovalRuleLog (
  Id        INT NOT NULL AUTO_INCREMENT,
  Rule_Id   INT NOT NULL,
  Log_Type  VARCHAR(50) NOT NULL,
  OldValue  VARCHAR(50) NULL,
  NewValue  VARCHAR(50) NULL,
  CreatedBy INT NOT NULL DEFAULT 0,
  CreatedOn DATETIME(3) NOT NULL,
  PRIMARY KEY (Id)
) DEFAULT CHARSET=utf8mb4;

-- ---------------------------------------------------------------- requests (all types)

-- One request master for every request type (Req_Type 1 expense, 2 petty cash, 3 fuel,
-- 5 BP number, 6 credit card): claimant, date, notes, document, total, Status (0 pending,
-- 1 approved, 2 declined, 4 corrections/reimbursed), creator and updater.
CREATE TABLE ExpFuelReqMast (
  Id          INT NOT NULL AUTO_INCREMENT,
  Emp_Id      INT NOT NULL,
  Req_Type    TINYINT UNSIGNED NOT NULL,
  Req_Date    DATETIME(3) NOT NULL,
  Notes       TEXT NULL,
  DocName     VARCHAR(500) NOT NULL DEFAULT '',
  TotalAmount DECIMAL(18,2) NOT NULL DEFAULT 0,
  Status      TINYINT UNSIGNED NOT NULL DEFAULT 0,
  CreatedBy   INT NOT NULL DEFAULT 0,
  CreatedOn   DATETIME(3) NOT NULL,
  UpdatedBy   INT NULL,
  UpdatedOn   DATETIME(3) NULL,
  PRIMARY KEY (Id),
  KEY IX_ExpFuelReqMast_Emp (Emp_Id),
  KEY IX_ExpFuelReqMast_Type_Status (Req_Type, Status)
) DEFAULT CHARSET=utf8mb4;

-- Action log of every request type, one LogType each (see KEY VALUES): who did what and when.
-- LogType 3 also gets the corrections (4) of every label but Expense, Petty Cash and BP Number
-- (spStoreFuelActionLog); spStoreCreditCardActionLog stores ApprAccess as ActionStatus.
-- ExpFuelReqMast_Id is 0 for rows from spAddExpActionLog (which sends no request id).
CREATE TABLE ActionLog (
  Id                INT NOT NULL AUTO_INCREMENT,
  LogType           TINYINT UNSIGNED NOT NULL,
  ExpFuelReqMast_Id INT NOT NULL DEFAULT 0,
  Emp_Id            INT NOT NULL DEFAULT 0,
  ActionBy          INT NOT NULL,
  ActionStatus      TINYINT UNSIGNED NOT NULL,
  ActionOn          DATETIME(3) NOT NULL,
  PRIMARY KEY (Id),
  KEY IX_ActionLog_Req (LogType, ExpFuelReqMast_Id)
) DEFAULT CHARSET=utf8mb4;

-- Correction notes on a request (spStoreExpFuelCorrection / spGetExpFuelCorrection).
CREATE TABLE ExpFuelCorrection (
  Id              INT NOT NULL AUTO_INCREMENT,
  EFReq_Id        INT NOT NULL,
  Correction_Note TEXT NULL,
  CreatedBy       INT NOT NULL DEFAULT 0,
  CreatedOn       DATETIME(3) NOT NULL,
  PRIMARY KEY (Id),
  KEY IX_ExpFuelCorrection_Req (EFReq_Id)
) DEFAULT CHARSET=utf8mb4;

-- ---------------------------------------------------------------- expense / petty cash

-- Expense and petty-cash lines of a request master: amounts, VAT, category, payment method,
-- recharge branch (ReCharge_To = Branch.Id), date, receipt file; IsDeleted 1 = saved with Flag 3.
CREATE TABLE ExpItemDetails (
  Id                INT NOT NULL AUTO_INCREMENT,
  ExpFuelReqMast_Id INT NOT NULL,
  Emp_Id            INT NOT NULL,
  Descr             VARCHAR(1000) NOT NULL DEFAULT '',
  Amt               DECIMAL(18,2) NOT NULL DEFAULT 0,
  VAT_Amt           DECIMAL(18,2) NOT NULL DEFAULT 0,
  Gross_Amt         DECIMAL(18,2) NOT NULL DEFAULT 0,
  FileName          VARCHAR(500) NOT NULL DEFAULT '',
  Vat_Nil           TINYINT UNSIGNED NOT NULL DEFAULT 0,
  Category_Id       INT NOT NULL DEFAULT 0,
  Pay_Method_Id     INT NOT NULL DEFAULT 0,
  ReCharge_To       INT NOT NULL DEFAULT 0,
  Exp_Date          DATETIME(3) NOT NULL,
  Upload_Doc_Flag   INT NOT NULL DEFAULT 0,
  IsDeleted         TINYINT UNSIGNED NOT NULL DEFAULT 0,
  CreatedOn         DATETIME(3) NOT NULL,
  PRIMARY KEY (Id),
  KEY IX_ExpItemDetails_Req (ExpFuelReqMast_Id),
  KEY IX_ExpItemDetails_Emp (Emp_Id)
) DEFAULT CHARSET=utf8mb4;

-- History copy of expense lines taken before a correction (spStoreExpenseDetailsLog).
CREATE TABLE ExpItemDetailsLog (
  Id                INT NOT NULL AUTO_INCREMENT,
  ExpItem_Id        INT NOT NULL,
  ExpFuelReqMast_Id INT NOT NULL,
  Emp_Id            INT NOT NULL,
  Descr             VARCHAR(1000) NOT NULL DEFAULT '',
  Amt               DECIMAL(18,2) NOT NULL DEFAULT 0,
  VAT_Amt           DECIMAL(18,2) NOT NULL DEFAULT 0,
  Gross_Amt         DECIMAL(18,2) NOT NULL DEFAULT 0,
  FileName          VARCHAR(500) NOT NULL DEFAULT '',
  Vat_Nil           TINYINT UNSIGNED NOT NULL DEFAULT 0,
  Category_Id       INT NOT NULL DEFAULT 0,
  Pay_Method_Id     INT NOT NULL DEFAULT 0,
  ReCharge_To       INT NOT NULL DEFAULT 0,
  Exp_Date          DATETIME(3) NOT NULL,
  Upload_Doc_Flag   INT NOT NULL DEFAULT 0,
  IsDeleted         TINYINT UNSIGNED NOT NULL DEFAULT 0,
  LoggedBy          INT NOT NULL DEFAULT 0,
  LoggedOn          DATETIME(3) NOT NULL,
  PRIMARY KEY (Id),
  KEY IX_ExpItemDetailsLog_Req (ExpFuelReqMast_Id)
) DEFAULT CHARSET=utf8mb4;

-- Documents uploaded for an expense or fuel claim (Doc_Type = request type).
CREATE TABLE ExpFuelDoc (
  Id          INT NOT NULL AUTO_INCREMENT,
  Emp_Id      INT NOT NULL,
  Exp_Fuel_Id INT NOT NULL,
  Doc_Type    TINYINT UNSIGNED NOT NULL DEFAULT 0,
  Doc_Date    DATETIME(3) NOT NULL,
  UploadedBy  INT NOT NULL DEFAULT 0,
  File_Type   VARCHAR(50)  NOT NULL DEFAULT '',
  FileName    VARCHAR(100) NOT NULL DEFAULT '',
  UploadFlag  INT NOT NULL DEFAULT 0,
  PRIMARY KEY (Id),
  KEY IX_ExpFuelDoc_ExpFuel (Exp_Fuel_Id)
) DEFAULT CHARSET=utf8mb4;

-- Temporary receipt images (base64 text) under a text key.
CREATE TABLE TempImgData (
  Id        INT NOT NULL AUTO_INCREMENT,
  Id_Str    VARCHAR(50) NOT NULL,
  ImageData LONGTEXT NULL,
  CreatedOn DATETIME(3) NOT NULL,
  PRIMARY KEY (Id),
  KEY IX_TempImgData_Key (Id_Str)
) DEFAULT CHARSET=utf8mb4;

-- ---------------------------------------------------------------- fuel and cars

-- Employees' cars: registration, make/model, fuel type (VehicleType.Id), engine size (EngineSize.Id).
CREATE TABLE CarDetails (
  Id         INT NOT NULL AUTO_INCREMENT,
  Emp_Id     INT NOT NULL,
  Car_Reg    VARCHAR(50)  NOT NULL DEFAULT '',
  Make_Model VARCHAR(200) NOT NULL DEFAULT '',
  Fuel_Type  INT NOT NULL DEFAULT 0,
  Eng_Size   INT NOT NULL DEFAULT 0,
  IsDeleted  TINYINT UNSIGNED NOT NULL DEFAULT 0,
  CreatedBy  INT NOT NULL DEFAULT 0,
  CreatedOn  DATETIME(3) NOT NULL,
  UpdatedBy  INT NULL,
  UpdatedOn  DATETIME(3) NULL,
  PRIMARY KEY (Id),
  KEY IX_CarDetails_Emp (Emp_Id)
) DEFAULT CHARSET=utf8mb4;

-- Fuel (mileage) lines of a fuel request master: category (ExpCategory, Cat_Type 1), distance
-- (Dist_Flag, Dist_From/To, Dist_Total), amount, travel type, car, date, receipt; IsDeleted 1 = Flag 3.
CREATE TABLE FuelDetails (
  Id                INT NOT NULL AUTO_INCREMENT,
  ExpFuelReqMast_Id INT NOT NULL,
  Emp_Id            INT NOT NULL DEFAULT 0,
  Category_Id       INT NOT NULL DEFAULT 0,
  Dist_Flag         TINYINT UNSIGNED NOT NULL DEFAULT 0,
  Dist_Total        DECIMAL(18,2) NOT NULL DEFAULT 0,
  Dist_From         VARCHAR(200) NOT NULL DEFAULT '',
  Dist_To           VARCHAR(200) NOT NULL DEFAULT '',
  Amt               DECIMAL(18,2) NOT NULL DEFAULT 0,
  Travel_Type       INT NOT NULL DEFAULT 0,
  Car_Id            INT NOT NULL DEFAULT 0,
  Pay_Method_Id     INT NOT NULL DEFAULT 0,
  Notes             TEXT NULL,
  Fuel_Date         DATETIME(3) NOT NULL,
  FileName          VARCHAR(500) NOT NULL DEFAULT '',
  IsDeleted         TINYINT UNSIGNED NOT NULL DEFAULT 0,
  CreatedOn         DATETIME(3) NOT NULL,
  PRIMARY KEY (Id),
  KEY IX_FuelDetails_Req (ExpFuelReqMast_Id),
  KEY IX_FuelDetails_Emp (Emp_Id)
) DEFAULT CHARSET=utf8mb4;

-- History copy of fuel lines taken before a correction (spStoreFuelDetailsLog).
CREATE TABLE FuelDetailsLog (
  Id                INT NOT NULL AUTO_INCREMENT,
  FuelDet_Id        INT NOT NULL,
  ExpFuelReqMast_Id INT NOT NULL,
  Emp_Id            INT NOT NULL DEFAULT 0,
  Category_Id       INT NOT NULL DEFAULT 0,
  Dist_Flag         TINYINT UNSIGNED NOT NULL DEFAULT 0,
  Dist_Total        DECIMAL(18,2) NOT NULL DEFAULT 0,
  Dist_From         VARCHAR(200) NOT NULL DEFAULT '',
  Dist_To           VARCHAR(200) NOT NULL DEFAULT '',
  Amt               DECIMAL(18,2) NOT NULL DEFAULT 0,
  Travel_Type       INT NOT NULL DEFAULT 0,
  Car_Id            INT NOT NULL DEFAULT 0,
  Pay_Method_Id     INT NOT NULL DEFAULT 0,
  Notes             TEXT NULL,
  Fuel_Date         DATETIME(3) NOT NULL,
  FileName          VARCHAR(500) NOT NULL DEFAULT '',
  IsDeleted         TINYINT UNSIGNED NOT NULL DEFAULT 0,
  LoggedBy          INT NOT NULL DEFAULT 0,
  LoggedOn          DATETIME(3) NOT NULL,
  PRIMARY KEY (Id),
  KEY IX_FuelDetailsLog_Req (ExpFuelReqMast_Id)
) DEFAULT CHARSET=utf8mb4;

-- ---------------------------------------------------------------- BP number

-- BP-number (bank details) request data, one row per BP request master (Req_Type 5);
-- sp_UpdateBpNumber moves it from the old to the new master id.
CREATE TABLE BPNumberReq (
  Id                INT NOT NULL AUTO_INCREMENT,
  ExpFuelReqMast_Id INT NOT NULL,
  Emp_Id            INT NOT NULL,
  BankName          VARCHAR(200) NOT NULL DEFAULT '',
  AccountNo         VARCHAR(50)  NOT NULL DEFAULT '',
  SortCode          VARCHAR(50)  NOT NULL DEFAULT '',
  AccountName       VARCHAR(200) NOT NULL DEFAULT '',
  Email             VARCHAR(200) NOT NULL DEFAULT '',
  BPNumber          VARCHAR(50)  NOT NULL DEFAULT '',
  EffectiveFrom     DATETIME(3) NOT NULL DEFAULT '1900-01-01 00:00:00.000',
  EffectiveTo       DATETIME(3) NOT NULL DEFAULT '2100-01-01 00:00:00.000',
  CreatedBy         INT NOT NULL DEFAULT 0,
  CreatedOn         DATETIME(3) NOT NULL,
  UpdatedBy         INT NULL,
  UpdatedOn         DATETIME(3) NULL,
  PRIMARY KEY (Id),
  KEY IX_BPNumberReq_Req (ExpFuelReqMast_Id),
  KEY IX_BPNumberReq_Emp (Emp_Id)
) DEFAULT CHARSET=utf8mb4;

-- Employees' BP numbers (GetNumberByEid reads Number, last row wins; sp_AddBpNumFromCSV writes).
CREATE TABLE EmpBPNumber (
  Id        INT NOT NULL AUTO_INCREMENT,
  Emp_Id    INT NOT NULL,
  Number    VARCHAR(50) NOT NULL,
  CreatedBy INT NOT NULL DEFAULT 0,
  CreatedOn DATETIME(3) NOT NULL,
  PRIMARY KEY (Id),
  KEY IX_EmpBPNumber_Emp (Emp_Id)
) DEFAULT CHARSET=utf8mb4;

-- ---------------------------------------------------------------- credit card

-- Imported card-statement lines (the code's "CredCarMast" ids: sp_AddCreditCardMastData,
-- sp_UpdateFileNameById @CredCarMastId, sp_GetCredCarMastDataByEmpId). Parent_Id/Flag as sent;
-- Status 0 = not yet claimed (incomplete), 1 = claimed (complete); ExpFueReq_Id = linked request.
CREATE TABLE CreditCardStatement (
  Id           INT NOT NULL AUTO_INCREMENT,
  Stmt_Date    DATETIME(3) NOT NULL,
  Description  VARCHAR(1000) NOT NULL DEFAULT '',
  Emp_Id       INT NOT NULL,
  Amount       DECIMAL(18,2) NOT NULL DEFAULT 0,
  FileName     VARCHAR(500) NOT NULL DEFAULT '',
  Parent_Id    INT NOT NULL DEFAULT 0,
  Flag         INT NOT NULL DEFAULT 0,
  Status       INT NOT NULL DEFAULT 0,
  ExpFueReq_Id INT NOT NULL DEFAULT 0,
  CreatedBy    INT NOT NULL DEFAULT 0,
  CreatedOn    DATETIME(3) NOT NULL,
  PRIMARY KEY (Id),
  KEY IX_CreditCardStatement_Emp (Emp_Id),
  KEY IX_CreditCardStatement_Parent (Parent_Id)
) DEFAULT CHARSET=utf8mb4;

-- Credit-card claim lines of a request master (Req_Type 6), each for a statement line
-- (CredCard_Id = CreditCardStatement.Id): amounts, VAT, category, recharge branch, receipt.
CREATE TABLE CreditCardDetails (
  Id                INT NOT NULL AUTO_INCREMENT,
  ExpFuelReqMast_Id INT NOT NULL,
  CredCard_Id       INT NOT NULL DEFAULT 0,
  Emp_Id            INT NOT NULL,
  Descr             VARCHAR(1000) NOT NULL DEFAULT '',
  Amt               DECIMAL(18,2) NOT NULL DEFAULT 0,
  Vat               DECIMAL(18,2) NOT NULL DEFAULT 0,
  Gross_Amt         DECIMAL(18,2) NOT NULL DEFAULT 0,
  FileName          VARCHAR(500) NOT NULL DEFAULT '',
  Vat_Nil           INT NOT NULL DEFAULT 0,
  Category_Id       INT NOT NULL DEFAULT 0,
  ReCharge_To       INT NOT NULL DEFAULT 0,
  Exp_Date          DATETIME(3) NOT NULL,
  Upload_Doc_Flag   INT NOT NULL DEFAULT 0,
  IsDeleted         TINYINT UNSIGNED NOT NULL DEFAULT 0,
  CreatedBy         INT NOT NULL DEFAULT 0,
  CreatedOn         DATETIME(3) NOT NULL,
  PRIMARY KEY (Id),
  KEY IX_CreditCardDetails_Req (ExpFuelReqMast_Id),
  KEY IX_CreditCardDetails_Card (CredCard_Id)
) DEFAULT CHARSET=utf8mb4;

-- ---------------------------------------------------------------- employee expense tab

-- Per-employee expense amounts per category (Exp_Id = ExpCategory.Id; Exp_Id 0 = one overall
-- amount). IsValid 1 = current; spEmpExpInValid sets 0 and stamps UpdatedBy/On.
CREATE TABLE EmpExpense (
  Id        INT NOT NULL AUTO_INCREMENT,
  Emp_Id    INT NOT NULL,
  Exp_Id    INT NOT NULL DEFAULT 0,
  Exp_Amt   DECIMAL(18,2) NOT NULL DEFAULT 0,
  IsValid   TINYINT UNSIGNED NOT NULL DEFAULT 1,
  CreatedBy INT NOT NULL DEFAULT 0,
  CreatedOn DATETIME(3) NOT NULL,
  UpdatedBy INT NULL,
  UpdatedOn DATETIME(3) NULL,
  PRIMARY KEY (Id),
  KEY IX_EmpExpense_Emp (Emp_Id)
) DEFAULT CHARSET=utf8mb4;

-- Per-employee fuel amount (0 or 1 current row per employee).
CREATE TABLE EmpFuel (
  Id        INT NOT NULL AUTO_INCREMENT,
  Emp_Id    INT NOT NULL,
  Fuel_Amt  DECIMAL(18,2) NOT NULL DEFAULT 0,
  CreatedBy INT NOT NULL DEFAULT 0,
  CreatedOn DATETIME(3) NOT NULL,
  PRIMARY KEY (Id),
  KEY IX_EmpFuel_Emp (Emp_Id)
) DEFAULT CHARSET=utf8mb4;

-- Employee-specific expense category rates valid between two dates (spStoreEmpExpCat / spGetEmployeeExpense).
CREATE TABLE EmpExpCategory (
  Id        INT NOT NULL AUTO_INCREMENT,
  Emp_Id    INT NOT NULL,
  ExpCat_Id INT NOT NULL,
  Exp_Rate  DECIMAL(18,2) NOT NULL DEFAULT 0,
  FromDate  DATETIME(3) NOT NULL,
  ToDate    DATETIME(3) NOT NULL,
  CreatedBy INT NOT NULL DEFAULT 0,
  CreatedOn DATETIME(3) NOT NULL,
  PRIMARY KEY (Id),
  KEY IX_EmpExpCategory_Emp (Emp_Id)
) DEFAULT CHARSET=utf8mb4;

-- ---------------------------------------------------------------- attendance / IQX

-- Shift masters: name ("Variable" shifts add no break), start/end as 'HH:mm' text, PlusDay 1 = ends next day.
CREATE TABLE Shift (
  Id        INT NOT NULL AUTO_INCREMENT,
  ShiftName VARCHAR(100) NOT NULL,
  InTime    VARCHAR(5) NOT NULL DEFAULT '00:00',
  OutTime   VARCHAR(5) NOT NULL DEFAULT '00:00',
  PlusDay   INT NOT NULL DEFAULT 0,
  Branch_Id INT NOT NULL DEFAULT 0,
  PRIMARY KEY (Id)
) DEFAULT CHARSET=utf8mb4;

-- Attendance register: one daily status per employee (AttStatus 1 P, 2 A, 3 WO, 4 H, 5 L, 6 POH).
CREATE TABLE AttendanceRegister (
  Id                INT NOT NULL AUTO_INCREMENT,
  Employee_ID       INT NOT NULL,
  Attendance_Date   DATETIME(3) NOT NULL,
  AttStatus         TINYINT UNSIGNED NOT NULL DEFAULT 1,
  Branch_Id         INT NOT NULL DEFAULT 0,
  Late_Early_Status VARCHAR(50) NULL,
  PRIMARY KEY (Id),
  KEY IX_AttendanceRegister_Emp_Date (Employee_ID, Attendance_Date)
) DEFAULT CHARSET=utf8mb4;

-- Shift time records (worked shifts): punches InTime/OutTime, rounded RInTime/ROutTime
-- (1900-01-01 = missing punch), shift, branch, and the job role worked (JobRole_Id).
CREATE TABLE ShiftTimeRecord (
  Id              INT NOT NULL AUTO_INCREMENT,
  EmployeeId      INT NOT NULL,
  AttRegId        INT NOT NULL DEFAULT 0,
  Shift_Date      DATETIME(3) NOT NULL,
  InTime          DATETIME(3) NOT NULL DEFAULT '1900-01-01 00:00:00.000',
  OutTime         DATETIME(3) NOT NULL DEFAULT '1900-01-01 00:00:00.000',
  RInTime         DATETIME(3) NOT NULL DEFAULT '1900-01-01 00:00:00.000',
  ROutTime        DATETIME(3) NOT NULL DEFAULT '1900-01-01 00:00:00.000',
  Defaulter       INT NOT NULL DEFAULT 0,
  Approved        INT NOT NULL DEFAULT 0,
  Valid_Entry     INT NOT NULL DEFAULT 1,
  ChangeStatus_Id INT NOT NULL DEFAULT 0,
  ShiftId         INT NOT NULL DEFAULT 0,
  Branch_Id       INT NULL,
  JobRole_Id      INT NOT NULL DEFAULT 0,
  Remark          VARCHAR(500) NULL,
  PRIMARY KEY (Id),
  KEY IX_ShiftTimeRecord_Emp_Date (EmployeeId, Shift_Date)
) DEFAULT CHARSET=utf8mb4;

-- Break out/in records of a shift time record (ShTr_Id = ShiftTimeRecord.Id; Break_id = Id).
CREATE TABLE ShiftBreakRecord (
  Id       INT NOT NULL AUTO_INCREMENT,
  ShTr_Id  INT NOT NULL,
  BreakOut DATETIME(3) NOT NULL,
  BreakIn  DATETIME(3) NULL,
  PRIMARY KEY (Id),
  KEY IX_ShiftBreakRecord_ShTr (ShTr_Id)
) DEFAULT CHARSET=utf8mb4;

-- Manually entered break minutes per employee, shift and date (spGetMBreakmin).
CREATE TABLE ManualBreak (
  Id         INT NOT NULL AUTO_INCREMENT,
  Emp_Id     INT NOT NULL,
  Shift_Id   INT NOT NULL,
  Break_Date DATETIME(3) NOT NULL,
  BreakMin   INT NOT NULL DEFAULT 0,
  PRIMARY KEY (Id),
  KEY IX_ManualBreak_Emp (Emp_Id, Break_Date)
) DEFAULT CHARSET=utf8mb4;

-- Account attendance settings (one row): MBreak_Flag 1 = manual break minutes replace the
-- rule value (spGetMBreakFlag); Holiday_Show_Flag (spGetHolidayShowFlag).
CREATE TABLE AttSettings (
  Id                INT NOT NULL AUTO_INCREMENT,
  MBreak_Flag       INT NOT NULL DEFAULT 0,
  Holiday_Show_Flag INT NOT NULL DEFAULT 0,
  PRIMARY KEY (Id)
) DEFAULT CHARSET=utf8mb4;

-- IQX shift (booking) numbers per employee and date; Upload_Flag 1 = already uploaded.
CREATE TABLE IQXShift (
  Id           INT NOT NULL AUTO_INCREMENT,
  Emp_Id       INT NOT NULL,
  Shift_Date   DATETIME(3) NOT NULL,
  IQX_Shift_Id INT NOT NULL,
  Upload_Flag  TINYINT UNSIGNED NOT NULL DEFAULT 0,
  UploadedOn   DATETIME(3) NULL,
  PRIMARY KEY (Id),
  KEY IX_IQXShift_Emp_Date (Emp_Id, Shift_Date),
  KEY IX_IQXShift_Shift (IQX_Shift_Id)
) DEFAULT CHARSET=utf8mb4;

-- Log of IQX uploads: Log_Type 3 = request JSON, 4 = reply.
CREATE TABLE IQXWebLog (
  Id        INT NOT NULL AUTO_INCREMENT,
  Log_Type  INT NOT NULL,
  Json      LONGTEXT NULL,
  CreatedOn DATETIME(3) NOT NULL,
  PRIMARY KEY (Id)
) DEFAULT CHARSET=utf8mb4;
