-- =====================================================================================
-- EXPENSE: expense and petty-cash claims (request master ExpFuelReqMast shared by every
-- request type, lines ExpItemDetails, their history ExpItemDetailsLog), approve / decline /
-- correct, delete, grids, forms, correction notes, notice data, attachment file names,
-- documents and temporary images.
-- Conventions of tables.sql: parameter names = the SqlParameter names without '@', columns
-- always alias-qualified, result columns named as the callers read them.
--
-- Rules shared by the procedures here:
--  * Paging (as in masters.sql): pages count from 0; a page is rows
--    [PageNo * Limit, PageNo * Limit + Limit). Grids list the newest request first.
--  * Approver grids list the requests of the claimants whose approval chain (see KEY VALUES
--    in tables.sql) for the request's type holds the user; Exp_Manager then keeps, in the
--    pending grid, only those whose turn it is.
--  * Search ("SFirst"): the text is matched anywhere in the claimant's code, first name,
--    last name, full name, job role or request type name; NULL or '' matches every row.
--  * spAddExpenseDetails records the approver actions in ActionLog, LogType 1 (3 approved
--    at the approver's level, 2 declined; a submit or resubmit writes no row). The chain is
--    complete (Access 1, Status 1) when every Priority level of the claimant's chain that
--    has an employee holds a status-3 action of the current round (fn_NextPriority of
--    approval.sql is NULL).
--  * Lines saved with Flag 3 stay with IsDeleted = 1 and are left out of the forms, lists
--    and totals.
-- =====================================================================================

DELIMITER //

-- ---------------------------------------------------------------- request master

-- Save an expense / petty-cash request master and record the action of @Flag by @UserId:
-- 1 new (INSERT when ExpFuelMastId is 0) or 2 resubmit: header fields, no log row;
-- 3 decline: log 2, Status 2; 4 approve: log 3, Status 1 when the chain is complete.
-- Returns id and Access (1 = approval chain complete).
DROP PROCEDURE IF EXISTS spAddExpenseDetails //
CREATE PROCEDURE spAddExpenseDetails(
  IN ExpFuelMastId BIGINT,
  IN Date          DATETIME(3),
  IN Notes         TEXT,
  IN FileName      VARCHAR(500),
  IN UserId        BIGINT,
  IN Flag          TINYINT UNSIGNED,
  IN EmpId         BIGINT,
  IN Type          INT)
BEGIN
  DECLARE vId     INT DEFAULT 0;
  DECLARE vAccess INT DEFAULT 0;
  DECLARE vFlag   INT DEFAULT IFNULL(Flag, 0);
  DECLARE vRole   INT DEFAULT 0;
  DECLARE vType   INT DEFAULT 0;

  IF IFNULL(ExpFuelMastId, 0) = 0 THEN
    INSERT INTO ExpFuelReqMast
      (Emp_Id, Req_Type, Req_Date, Notes, DocName, TotalAmount, Status, CreatedBy, CreatedOn)
    VALUES
      (IFNULL(EmpId, IFNULL(UserId, 0)), IFNULL(Type, 1), IFNULL(Date, '1900-01-01'),
       IFNULL(Notes, ''), IFNULL(FileName, ''), 0, 0, IFNULL(UserId, 0), NOW(3));
    SET vId = LAST_INSERT_ID();
  ELSE
    SET vId = ExpFuelMastId;
    IF vFlag IN (1, 2) THEN
      UPDATE ExpFuelReqMast r
      SET r.Req_Date = IFNULL(Date, r.Req_Date), r.Notes = IFNULL(Notes, r.Notes),
          r.DocName = IFNULL(FileName, r.DocName), r.Req_Type = IFNULL(Type, r.Req_Type),
          r.Status = 0, r.UpdatedBy = UserId, r.UpdatedOn = NOW(3)
      WHERE r.Id = vId;
    ELSEIF vFlag IN (3, 4) THEN
      INSERT INTO ActionLog (LogType, ExpFuelReqMast_Id, Emp_Id, ActionBy, ActionStatus, ActionOn)
      SELECT 1, r.Id, r.Emp_Id, IFNULL(UserId, 0), IF(vFlag = 3, 2, 3), NOW(3)
      FROM ExpFuelReqMast r WHERE r.Id = vId;
      UPDATE ExpFuelReqMast r
      SET r.Status = IF(vFlag = 3, 2, r.Status), r.UpdatedBy = UserId, r.UpdatedOn = NOW(3)
      WHERE r.Id = vId;
    END IF;
  END IF;

  IF vFlag IN (2, 4) AND EXISTS (SELECT 1 FROM ExpFuelReqMast r WHERE r.Id = vId) THEN
    SELECT r.Req_Type, IFNULL(e.Designation_Id, 0) INTO vType, vRole
    FROM ExpFuelReqMast r LEFT JOIN Employees e ON e.Id = r.Emp_Id
    WHERE r.Id = vId;
    IF fn_NextPriority(1, vId, vType, vRole) IS NULL THEN
      UPDATE ExpFuelReqMast r SET r.Status = 1 WHERE r.Id = vId;
      SET vAccess = 1;
    END IF;
  END IF;

  SELECT vId AS id, vAccess AS Access;
END //

-- Set (UpdateFlag 0) or add to (UpdateFlag 1) a request master's total.
DROP PROCEDURE IF EXISTS sp_UpdateTotalAmtById //
CREATE PROCEDURE sp_UpdateTotalAmtById(
  IN ExpFueRMId  BIGINT,
  IN TotalAmount DECIMAL(18,2),
  IN UpdateFlag  INT)
BEGIN
  UPDATE ExpFuelReqMast r
  SET r.TotalAmount = IF(IFNULL(UpdateFlag, 0) = 1, r.TotalAmount, 0) + IFNULL(TotalAmount, 0)
  WHERE r.Id = ExpFueRMId;
END //

-- Set a request master's status (4 = sent back for correction).
DROP PROCEDURE IF EXISTS spUpdateExpFuelReqStatus //
CREATE PROCEDURE spUpdateExpFuelReqStatus(
  IN ExpFuelReqId BIGINT,
  IN ReqStatus    TINYINT UNSIGNED)
BEGIN
  UPDATE ExpFuelReqMast r SET r.Status = IFNULL(ReqStatus, 0) WHERE r.Id = ExpFuelReqId;
END //

-- Reset a request for a correction / resubmit (status, type, date, note, amount, by, for)
-- and return the id to save the lines under (the same id; 0 when there is no such request).
DROP PROCEDURE IF EXISTS spUpdateExpFuelReqStatusType //
CREATE PROCEDURE spUpdateExpFuelReqStatusType(
  IN ExpFuelReqId BIGINT,
  IN ReqStatus    TINYINT UNSIGNED,
  IN ReqType      TINYINT UNSIGNED,
  IN Date         DATETIME(3),
  IN UserId       BIGINT,
  IN EmpId        BIGINT,
  IN Note         TEXT,
  IN Amount       DECIMAL(18,2))
BEGIN
  UPDATE ExpFuelReqMast r
  SET r.Status = IFNULL(ReqStatus, 0),
      r.Req_Type = IFNULL(NULLIF(ReqType, 0), r.Req_Type),
      r.Req_Date = IFNULL(Date, r.Req_Date),
      r.Notes = IFNULL(Note, r.Notes),
      r.TotalAmount = IFNULL(Amount, 0),
      r.Emp_Id = IFNULL(NULLIF(EmpId, 0), r.Emp_Id),
      r.UpdatedBy = UserId, r.UpdatedOn = NOW(3)
  WHERE r.Id = ExpFuelReqId;
  SELECT IFNULL((SELECT r.Id FROM ExpFuelReqMast r WHERE r.Id = ExpFuelReqId), 0) AS Id;
END //

-- Delete an expense request: its lines and the master.
DROP PROCEDURE IF EXISTS spDelExpFuelReq //
CREATE PROCEDURE spDelExpFuelReq(IN vExpFuelReqId BIGINT)
BEGIN
  DELETE d FROM ExpItemDetails d WHERE d.ExpFuelReqMast_Id = vExpFuelReqId;
  DELETE r FROM ExpFuelReqMast r WHERE r.Id = vExpFuelReqId;
END //

-- ---------------------------------------------------------------- lines

-- Insert (Id 0) or update one expense line of master ExpFuelReqMAstId; Flag 3 marks it
-- deleted. Returns the line id.
DROP PROCEDURE IF EXISTS spAddExpenseItemDetails //
CREATE PROCEDURE spAddExpenseItemDetails(
  IN Id               BIGINT,
  IN `Desc`           VARCHAR(1000),
  IN Amt              DECIMAL(18,2),
  IN Flag             TINYINT UNSIGNED,
  IN EmpId            BIGINT,
  IN vat              DECIMAL(18,2),
  IN GrossAmt         DECIMAL(18,2),
  IN Doc              VARCHAR(500),
  IN vatNil           TINYINT UNSIGNED,
  IN CategoryId       BIGINT,
  IN PayMtd           BIGINT,
  IN ReChargeTo       INT,
  IN Date             DATETIME(3),
  IN ExpFuelReqMAstId BIGINT,
  IN UploadDocFlag    INT)
BEGIN
  DECLARE vId  INT DEFAULT IFNULL(Id, 0);
  DECLARE vEmp INT DEFAULT IFNULL(EmpId,
      IFNULL((SELECT r.Emp_Id FROM ExpFuelReqMast r WHERE r.Id = ExpFuelReqMAstId), 0));

  IF vId = 0 THEN
    INSERT INTO ExpItemDetails
      (ExpFuelReqMast_Id, Emp_Id, Descr, Amt, VAT_Amt, Gross_Amt, FileName, Vat_Nil,
       Category_Id, Pay_Method_Id, ReCharge_To, Exp_Date, Upload_Doc_Flag, IsDeleted, CreatedOn)
    VALUES
      (IFNULL(ExpFuelReqMAstId, 0), vEmp, IFNULL(`Desc`, ''), IFNULL(Amt, 0), IFNULL(vat, 0),
       IFNULL(GrossAmt, 0), IFNULL(Doc, ''), IFNULL(vatNil, 0), IFNULL(CategoryId, 0),
       IFNULL(PayMtd, 0), IFNULL(ReChargeTo, 0), IFNULL(Date, '1900-01-01'),
       IFNULL(UploadDocFlag, 0), IF(IFNULL(Flag, 0) = 3, 1, 0), NOW(3));
    SET vId = LAST_INSERT_ID();
  ELSE
    UPDATE ExpItemDetails d
    SET d.ExpFuelReqMast_Id = IFNULL(ExpFuelReqMAstId, d.ExpFuelReqMast_Id), d.Emp_Id = vEmp,
        d.Descr = IFNULL(`Desc`, ''), d.Amt = IFNULL(Amt, 0), d.VAT_Amt = IFNULL(vat, 0),
        d.Gross_Amt = IFNULL(GrossAmt, 0), d.FileName = IFNULL(Doc, ''),
        d.Vat_Nil = IFNULL(vatNil, 0), d.Category_Id = IFNULL(CategoryId, 0),
        d.Pay_Method_Id = IFNULL(PayMtd, 0), d.ReCharge_To = IFNULL(ReChargeTo, 0),
        d.Exp_Date = IFNULL(Date, d.Exp_Date), d.Upload_Doc_Flag = IFNULL(UploadDocFlag, 0),
        d.IsDeleted = IF(IFNULL(Flag, 0) = 3, 1, 0)
    WHERE d.Id = vId;
    IF ROW_COUNT() = 0 AND NOT EXISTS (SELECT 1 FROM ExpItemDetails d WHERE d.Id = vId) THEN
      SET vId = 0;
    END IF;
  END IF;
  SELECT vId AS Id;
END //

-- Delete one expense line of a request master; a line not yet deleted leaves the total.
DROP PROCEDURE IF EXISTS sp_DelExpItemDetailsById //
CREATE PROCEDURE sp_DelExpItemDetailsById(
  IN ExpFueRqeMastId BIGINT,
  IN ExpItmDetId     BIGINT)
BEGIN
  UPDATE ExpFuelReqMast r
  JOIN ExpItemDetails d ON d.ExpFuelReqMast_Id = r.Id AND d.Id = ExpItmDetId AND d.IsDeleted = 0
  SET r.TotalAmount = r.TotalAmount - d.Amt
  WHERE r.Id = ExpFueRqeMastId;
  DELETE d FROM ExpItemDetails d
  WHERE d.Id = ExpItmDetId AND d.ExpFuelReqMast_Id = ExpFueRqeMastId;
END //

-- Delete the lines of an expense (request master id).
DROP PROCEDURE IF EXISTS spDelExpItem //
CREATE PROCEDURE spDelExpItem(IN vExpId BIGINT)
BEGIN
  DELETE d FROM ExpItemDetails d WHERE d.ExpFuelReqMast_Id = vExpId;
END //

-- An expense line's attachment file name.
DROP PROCEDURE IF EXISTS sp_UpdateFileName //
CREATE PROCEDURE sp_UpdateFileName(
  IN ExpItemDetId BIGINT,
  IN FileName     VARCHAR(500))
BEGIN
  UPDATE ExpItemDetails d SET d.FileName = IFNULL(FileName, '') WHERE d.Id = ExpItemDetId;
END //

-- Stored attachment file name of a line ('' when none).
DROP PROCEDURE IF EXISTS sp_GetExpItmFileNameById //
CREATE PROCEDURE sp_GetExpItmFileNameById(IN ExpItmDetId BIGINT)
BEGIN
  SELECT IFNULL((SELECT d.FileName FROM ExpItemDetails d WHERE d.Id = ExpItmDetId), '') AS FileName;
END //

-- Attachment file name stored for an earlier line id: the line itself, else its latest
-- history copy ('' when none).
DROP PROCEDURE IF EXISTS sp_GetOldExpItmDetFileName //
CREATE PROCEDURE sp_GetOldExpItmDetFileName(IN OldExpItmeId BIGINT)
BEGIN
  SELECT IFNULL((SELECT d.FileName FROM ExpItemDetails d WHERE d.Id = OldExpItmeId),
                IFNULL((SELECT g.FileName FROM ExpItemDetailsLog g WHERE g.ExpItem_Id = OldExpItmeId
                        ORDER BY g.Id DESC LIMIT 1), '')) AS FileName;
END //

-- A line's stored amount (0 when none).
DROP PROCEDURE IF EXISTS sp_GetExpItemDetOldAmtById //
CREATE PROCEDURE sp_GetExpItemDetOldAmtById(IN ExpItemDetId BIGINT)
BEGIN
  SELECT IFNULL((SELECT d.Amt FROM ExpItemDetails d WHERE d.Id = ExpItemDetId), 0) AS Amt;
END //

-- Copy the request's current lines into the history before a correction.
DROP PROCEDURE IF EXISTS spStoreExpenseDetailsLog //
CREATE PROCEDURE spStoreExpenseDetailsLog(
  IN ExpId     BIGINT,
  IN UpdatedBy BIGINT,
  IN UpdatedOn DATETIME(3))
BEGIN
  INSERT INTO ExpItemDetailsLog
    (ExpItem_Id, ExpFuelReqMast_Id, Emp_Id, Descr, Amt, VAT_Amt, Gross_Amt, FileName, Vat_Nil,
     Category_Id, Pay_Method_Id, ReCharge_To, Exp_Date, Upload_Doc_Flag, IsDeleted, LoggedBy, LoggedOn)
  SELECT d.Id, d.ExpFuelReqMast_Id, d.Emp_Id, d.Descr, d.Amt, d.VAT_Amt, d.Gross_Amt, d.FileName,
         d.Vat_Nil, d.Category_Id, d.Pay_Method_Id, d.ReCharge_To, d.Exp_Date, d.Upload_Doc_Flag,
         d.IsDeleted, IFNULL(UpdatedBy, 0), IFNULL(UpdatedOn, NOW(3))
  FROM ExpItemDetails d
  WHERE d.ExpFuelReqMast_Id = ExpId;
END //

-- The current lines of one request (employee, category, date, amount).
DROP PROCEDURE IF EXISTS spGetCurrExpDetailsByExpId //
CREATE PROCEDURE spGetCurrExpDetailsByExpId(IN ExpId BIGINT)
BEGIN
  SELECT d.Emp_Id AS EmpId, d.ExpFuelReqMast_Id AS Exp_Id, d.Category_Id AS Exp_Category,
         d.Exp_Date AS Date, d.Amt AS Item_Amt
  FROM ExpItemDetails d
  WHERE d.ExpFuelReqMast_Id = ExpId AND d.IsDeleted = 0
  ORDER BY d.Id;
END //

-- An employee's lines of approved claims for one category and day.
DROP PROCEDURE IF EXISTS spGetEmpExpApproved //
CREATE PROCEDURE spGetEmpExpApproved(
  IN EmpId    BIGINT,
  IN ExpCatId BIGINT,
  IN ExpDate  DATETIME(3))
BEGIN
  SELECT d.Emp_Id AS EmpId, d.Category_Id AS Exp_Category, d.Exp_Date, d.Amt AS Item_Amt
  FROM ExpItemDetails d
  JOIN ExpFuelReqMast r ON r.Id = d.ExpFuelReqMast_Id
  WHERE d.Emp_Id = EmpId AND d.Category_Id = ExpCatId AND d.IsDeleted = 0
    AND r.Status = 1 AND DATE(d.Exp_Date) = DATE(ExpDate)
  ORDER BY d.Id;
END //

-- An employee's current amount for one expense category (0 when none).
DROP PROCEDURE IF EXISTS spGetExpenceAmt //
CREATE PROCEDURE spGetExpenceAmt(
  IN EmpId BIGINT,
  IN ExpId BIGINT)
BEGIN
  SELECT IFNULL((SELECT x.Exp_Amt FROM EmpExpense x
                 WHERE x.Emp_Id = EmpId AND x.Exp_Id = ExpId AND x.IsValid = 1
                 ORDER BY x.Id DESC LIMIT 1), 0) AS Exp_Amt;
END //

-- The line ids under a request (expense lines, then fuel lines).
DROP PROCEDURE IF EXISTS spGetExpIdByExpReqId //
CREATE PROCEDURE spGetExpIdByExpReqId(IN ExpReqId BIGINT)
BEGIN
  SELECT d.Id AS ExpFuel_Id FROM ExpItemDetails d
  WHERE d.ExpFuelReqMast_Id = ExpReqId AND d.IsDeleted = 0
  UNION ALL
  SELECT f.Id FROM FuelDetails f
  WHERE f.ExpFuelReqMast_Id = ExpReqId AND f.IsDeleted = 0;
END //

-- ---------------------------------------------------------------- forms and notice data

-- Header of one request master (any type): creator and claimant names.
DROP PROCEDURE IF EXISTS spGetExpense_Details //
CREATE PROCEDURE spGetExpense_Details(IN ExpFuelReqMastId BIGINT)
BEGIN
  SELECT r.Id AS id, r.Req_Date AS Date, IFNULL(r.Notes, '') AS Notes, r.DocName, r.CreatedBy,
         IFNULL(c.Emp_Code, '') AS Emp_Code, IFNULL(c.FirstName, '') AS FirstName,
         IFNULL(c.LastName, '') AS LastName, r.CreatedOn, r.Emp_Id AS EmpId,
         IFNULL(e.FirstName, '') AS EFirstName, IFNULL(e.LastName, '') AS ELastName
  FROM ExpFuelReqMast r
  LEFT JOIN Employees c ON c.Id = r.CreatedBy
  LEFT JOIN Employees e ON e.Id = r.Emp_Id
  WHERE r.Id = ExpFuelReqMastId;
END //

-- The lines of one expense request with category, recharge branch, GL, area, region and
-- branch codes.
DROP PROCEDURE IF EXISTS spGetExpense_Item_Details //
CREATE PROCEDURE spGetExpense_Item_Details(IN ExpId BIGINT)
BEGIN
  SELECT d.Id AS id, d.Emp_Id AS empid, d.ExpFuelReqMast_Id AS Exp_Id, d.Descr, d.Amt,
         d.VAT_Amt AS VATAmt, d.Gross_Amt AS GrossAmt, d.FileName, d.Vat_Nil AS VatNil,
         d.Category_Id AS CategoryId, IFNULL(c.Name, '') AS Category, d.Exp_Date AS ExpDate,
         IFNULL(b.Branch_Name, '') AS BranchName, d.ReCharge_To, d.Upload_Doc_Flag AS isDoc,
         IFNULL(g.GL_code, '') AS GLCode, IFNULL(x.Area_Code, '') AS AreaCode,
         IFNULL(x.Region_Code, '') AS RegionCode, IFNULL(b.Branch_Code, '') AS Branch_Code
  FROM ExpItemDetails d
  LEFT JOIN ExpCategory c ON c.Id = d.Category_Id
  LEFT JOIN Branch b ON b.Id = d.ReCharge_To
  LEFT JOIN ExpGLCode g ON g.Id = (SELECT MAX(g2.Id) FROM ExpGLCode g2 WHERE g2.Category_Id = d.Category_Id)
  LEFT JOIN ExpBranchDimension x ON x.Id = (SELECT MAX(x2.Id) FROM ExpBranchDimension x2
                                            WHERE x2.Branch_Id = d.ReCharge_To)
  WHERE d.ExpFuelReqMast_Id = ExpId AND d.IsDeleted = 0
  ORDER BY d.Id;
END //

-- Header fields for notices: id, Date, claimant and names.
DROP PROCEDURE IF EXISTS spGetExpenseDataForNotifi //
CREATE PROCEDURE spGetExpenseDataForNotifi(IN ExpFuelReqMastId BIGINT)
BEGIN
  SELECT r.Id AS id, r.Req_Date AS Date, r.Emp_Id AS EmpId,
         IFNULL(e.FirstName, '') AS EFirstName, IFNULL(e.LastName, '') AS ELastName
  FROM ExpFuelReqMast r
  LEFT JOIN Employees e ON e.Id = r.Emp_Id
  WHERE r.Id = ExpFuelReqMastId;
END //

-- The request master's date (no row: no result, read as 0001-01-01).
DROP PROCEDURE IF EXISTS sp_GetExpFuelReqMastDateById //
CREATE PROCEDURE sp_GetExpFuelReqMastDateById(IN ExpFuleReqMastId BIGINT)
BEGIN
  SELECT r.Req_Date FROM ExpFuelReqMast r WHERE r.Id = ExpFuleReqMastId;
END //

-- The request master's total (0 when none).
DROP PROCEDURE IF EXISTS spGetExpFuelReqTotalAmtById //
CREATE PROCEDURE spGetExpFuelReqTotalAmtById(IN ExpFuelReqId BIGINT)
BEGIN
  SELECT IFNULL((SELECT r.TotalAmount FROM ExpFuelReqMast r WHERE r.Id = ExpFuelReqId), 0) AS TotalAmount;
END //

-- An employee's e-mail address ('' when none).
DROP PROCEDURE IF EXISTS spGetEmpEmailById //
CREATE PROCEDURE spGetEmpEmailById(IN EmpId BIGINT)
BEGIN
  SELECT IFNULL((SELECT e.Email FROM Employees e WHERE e.Id = EmpId), '') AS Email;
END //

-- ---------------------------------------------------------------- corrections

DROP PROCEDURE IF EXISTS spStoreExpFuelCorrection //
CREATE PROCEDURE spStoreExpFuelCorrection(
  IN ExpFuelReqId   BIGINT,
  IN CorrectionNote TEXT,
  IN CreatedBy      BIGINT,
  IN CreatedOn      DATETIME(3))
BEGIN
  INSERT INTO ExpFuelCorrection (EFReq_Id, Correction_Note, CreatedBy, CreatedOn)
  VALUES (IFNULL(ExpFuelReqId, 0), IFNULL(CorrectionNote, ''), IFNULL(CreatedBy, 0),
          IFNULL(CreatedOn, NOW(3)));
END //

-- A request's correction notes with the author's code and name, oldest first.
DROP PROCEDURE IF EXISTS spGetExpFuelCorrection //
CREATE PROCEDURE spGetExpFuelCorrection(IN ExpFuelReqId BIGINT)
BEGIN
  SELECT c.Id, c.EFReq_Id, IFNULL(c.Correction_Note, '') AS Correction_Note, c.CreatedBy,
         IFNULL(e.Emp_Code, '') AS Emp_Code, IFNULL(e.FirstName, '') AS FirstName,
         IFNULL(e.LastName, '') AS LastName, c.CreatedOn
  FROM ExpFuelCorrection c
  LEFT JOIN Employees e ON e.Id = c.CreatedBy
  WHERE c.EFReq_Id = ExpFuelReqId
  ORDER BY c.Id;
END //

-- ---------------------------------------------------------------- grids, all request types
-- Columns: ExpReqId, EmpId, EmpCode, FirstName, LastName, ExpFuelId (the request id),
-- ExpDate, STATUS, ReqType, Amt, JobRoleId, JobRoleName (the claimant's).

-- Requests of status pStatus whose claimant has vUserId in the approval chain of the
-- request's type; ReqType 0 = every type; SearchString as described at the top.
DROP PROCEDURE IF EXISTS spExpApproverRequestsPage //
CREATE PROCEDURE spExpApproverRequestsPage(
  IN pLimit       BIGINT,
  IN pPageNo      BIGINT,
  IN pStatus      BIGINT,
  IN vUserId      BIGINT,
  IN SearchString VARCHAR(50),
  IN ReqType      INT)
BEGIN
  DECLARE vLimit  BIGINT DEFAULT IFNULL(pLimit, 0);
  DECLARE vOffset BIGINT DEFAULT IFNULL(pPageNo, 0) * IFNULL(pLimit, 0);
  SELECT r.Id AS ExpReqId, r.Emp_Id AS EmpId, e.Emp_Code AS EmpCode, e.FirstName, e.LastName,
         r.Id AS ExpFuelId, r.Req_Date AS ExpDate, r.Status AS STATUS, r.Req_Type AS ReqType,
         r.TotalAmount AS Amt, e.Designation_Id AS JobRoleId, IFNULL(j.RoleName, '') AS JobRoleName
  FROM ExpFuelReqMast r
  JOIN Employees e ON e.Id = r.Emp_Id
  LEFT JOIN JobRole j ON j.Id = e.Designation_Id
  LEFT JOIN ExpReqType t ON t.Id = r.Req_Type
  WHERE r.Status = pStatus
    AND (IFNULL(ReqType, 0) = 0 OR r.Req_Type = ReqType)
    AND EXISTS (SELECT 1
                FROM ExpApprovalRules d
                JOIN ExpApprovalRuleMaster m ON m.Id = d.Rule_Id AND m.Type = r.Req_Type
                JOIN Employees a ON a.Designation_Id = d.ApprovedBy
                WHERE d.RequestBy = e.Designation_Id AND a.Id = vUserId)
    AND (IFNULL(SearchString, '') = ''
         OR e.Emp_Code LIKE CONCAT('%', SearchString, '%')
         OR CONCAT(e.FirstName, ' ', e.LastName) LIKE CONCAT('%', SearchString, '%')
         OR IFNULL(j.RoleName, '') LIKE CONCAT('%', SearchString, '%')
         OR IFNULL(t.Name, '') LIKE CONCAT('%', SearchString, '%'))
  ORDER BY r.Id DESC
  LIMIT vLimit OFFSET vOffset;
END //

DROP PROCEDURE IF EXISTS spGetExpenseFuelRequests //
CREATE PROCEDURE spGetExpenseFuelRequests(
  IN pLimit BIGINT, IN pPageNo BIGINT, IN pStatus BIGINT, IN vUserId BIGINT)
BEGIN
  CALL spExpApproverRequestsPage(pLimit, pPageNo, pStatus, vUserId, NULL, 0);
END //

DROP PROCEDURE IF EXISTS spGetSearchExpenseFuelRequests //
CREATE PROCEDURE spGetSearchExpenseFuelRequests(
  IN pLimit BIGINT, IN pPageNo BIGINT, IN pStatus BIGINT, IN vUserId BIGINT,
  IN SearchString VARCHAR(50))
BEGIN
  CALL spExpApproverRequestsPage(pLimit, pPageNo, pStatus, vUserId, SearchString, 0);
END //

DROP PROCEDURE IF EXISTS spGetExpenseFuelRequestsByReqType //
CREATE PROCEDURE spGetExpenseFuelRequestsByReqType(
  IN pLimit BIGINT, IN pPageNo BIGINT, IN pStatus BIGINT, IN vUserId BIGINT, IN ReqType INT)
BEGIN
  CALL spExpApproverRequestsPage(pLimit, pPageNo, pStatus, vUserId, NULL, IFNULL(ReqType, 0));
END //

DROP PROCEDURE IF EXISTS spGetSearchExpFuelBpNoReqByReqType //
CREATE PROCEDURE spGetSearchExpFuelBpNoReqByReqType(
  IN pLimit BIGINT, IN pPageNo BIGINT, IN pStatus BIGINT, IN vUserId BIGINT,
  IN SearchString VARCHAR(50), IN ReqType INT)
BEGIN
  CALL spExpApproverRequestsPage(pLimit, pPageNo, pStatus, vUserId, SearchString, IFNULL(ReqType, 0));
END //

-- Approver page of all request types (no caller in src): as spGetExpenseFuelRequests.
DROP PROCEDURE IF EXISTS spGetApprovalExpenseFuelRequests //
CREATE PROCEDURE spGetApprovalExpenseFuelRequests(
  IN pLimit BIGINT, IN pPageNo BIGINT, IN pStatus BIGINT, IN vUserId BIGINT)
BEGIN
  CALL spExpApproverRequestsPage(pLimit, pPageNo, pStatus, vUserId, NULL, 0);
END //

DROP PROCEDURE IF EXISTS spGetSearchApprovalExpenseFuelRequests //
CREATE PROCEDURE spGetSearchApprovalExpenseFuelRequests(
  IN pLimit BIGINT, IN pPageNo BIGINT, IN pStatus BIGINT, IN vUserId BIGINT,
  IN SearchString VARCHAR(50))
BEGIN
  CALL spExpApproverRequestsPage(pLimit, pPageNo, pStatus, vUserId, SearchString, 0);
END //

-- One claimant's requests of all types with status pStatus.
DROP PROCEDURE IF EXISTS spGetEmpExpenseFuelRequests //
CREATE PROCEDURE spGetEmpExpenseFuelRequests(
  IN pLimit BIGINT, IN pPageNo BIGINT, IN pStatus BIGINT, IN pEmpId BIGINT)
BEGIN
  DECLARE vLimit  BIGINT DEFAULT IFNULL(pLimit, 0);
  DECLARE vOffset BIGINT DEFAULT IFNULL(pPageNo, 0) * IFNULL(pLimit, 0);
  SELECT r.Id AS ExpReqId, r.Emp_Id AS EmpId, e.Emp_Code AS EmpCode, e.FirstName, e.LastName,
         r.Id AS ExpFuelId, r.Req_Date AS ExpDate, r.Status AS STATUS, r.Req_Type AS ReqType,
         r.TotalAmount AS Amt, e.Designation_Id AS JobRoleId, IFNULL(j.RoleName, '') AS JobRoleName
  FROM ExpFuelReqMast r
  JOIN Employees e ON e.Id = r.Emp_Id
  LEFT JOIN JobRole j ON j.Id = e.Designation_Id
  WHERE r.Emp_Id = pEmpId AND r.Status = pStatus
  ORDER BY r.Id DESC
  LIMIT vLimit OFFSET vOffset;
END //

-- ---------------------------------------------------------------- older expense-only grids
-- One row per line of an expense / petty-cash request: ExpReqId (request), ExPId (line),
-- ExpDate (line date), STATUS (request), ExpMerchant (line description), category, payment
-- method, Notes (request), isBillable (1 when the line is recharged to a branch).

DROP PROCEDURE IF EXISTS spExpLineRequestsPage //
CREATE PROCEDURE spExpLineRequestsPage(
  IN pLimit       BIGINT,
  IN pPageNo      BIGINT,
  IN pStatus      BIGINT,
  IN vUserId      BIGINT,
  IN pEmpId       BIGINT,
  IN SearchString VARCHAR(50))
BEGIN
  DECLARE vLimit  BIGINT DEFAULT IFNULL(pLimit, 0);
  DECLARE vOffset BIGINT DEFAULT IFNULL(pPageNo, 0) * IFNULL(pLimit, 0);
  SELECT r.Id AS ExpReqId, r.Emp_Id AS EmpId, e.Emp_Code AS EmpCode, e.FirstName, e.LastName,
         d.Id AS ExPId, d.Exp_Date AS ExpDate, r.Status AS STATUS, d.Descr AS ExpMerchant,
         d.Category_Id AS ExpCategoryId, IFNULL(c.Name, '') AS ExpCategoryName,
         d.Pay_Method_Id AS PayMethod, IFNULL(p.PaymentMethod, '') AS PayMethodName,
         IFNULL(r.Notes, '') AS Notes, IF(d.ReCharge_To <> 0, 1, 0) AS isBillable
  FROM ExpFuelReqMast r
  JOIN Employees e ON e.Id = r.Emp_Id
  JOIN ExpItemDetails d ON d.ExpFuelReqMast_Id = r.Id AND d.IsDeleted = 0
  LEFT JOIN ExpCategory c ON c.Id = d.Category_Id
  LEFT JOIN PaymentMethod p ON p.Id = d.Pay_Method_Id
  WHERE r.Req_Type IN (1, 2) AND r.Status = pStatus
    AND (pEmpId IS NULL OR r.Emp_Id = pEmpId)
    AND (vUserId IS NULL
         OR EXISTS (SELECT 1
                    FROM ExpApprovalRules a1
                    JOIN ExpApprovalRuleMaster m ON m.Id = a1.Rule_Id AND m.Type = r.Req_Type
                    JOIN Employees a ON a.Designation_Id = a1.ApprovedBy
                    WHERE a1.RequestBy = e.Designation_Id AND a.Id = vUserId))
    AND (IFNULL(SearchString, '') = ''
         OR e.Emp_Code LIKE CONCAT('%', SearchString, '%')
         OR CONCAT(e.FirstName, ' ', e.LastName) LIKE CONCAT('%', SearchString, '%')
         OR d.Descr LIKE CONCAT('%', SearchString, '%')
         OR IFNULL(c.Name, '') LIKE CONCAT('%', SearchString, '%'))
  ORDER BY r.Id DESC, d.Id
  LIMIT vLimit OFFSET vOffset;
END //

DROP PROCEDURE IF EXISTS spGetExpenseRequests //
CREATE PROCEDURE spGetExpenseRequests(
  IN pLimit BIGINT, IN pPageNo BIGINT, IN pStatus BIGINT, IN vUserId BIGINT)
BEGIN
  CALL spExpLineRequestsPage(pLimit, pPageNo, pStatus, IFNULL(vUserId, 0), NULL, NULL);
END //

DROP PROCEDURE IF EXISTS spGetSearchExpenseRequests //
CREATE PROCEDURE spGetSearchExpenseRequests(
  IN pLimit BIGINT, IN pPageNo BIGINT, IN pStatus BIGINT, IN vUserId BIGINT,
  IN SearchString VARCHAR(50))
BEGIN
  CALL spExpLineRequestsPage(pLimit, pPageNo, pStatus, IFNULL(vUserId, 0), NULL, SearchString);
END //

DROP PROCEDURE IF EXISTS spGetEmpExpenseRequests //
CREATE PROCEDURE spGetEmpExpenseRequests(
  IN EmpId BIGINT, IN pStatus TINYINT UNSIGNED, IN pLimit BIGINT, IN pPageNo BIGINT)
BEGIN
  CALL spExpLineRequestsPage(pLimit, pPageNo, pStatus, NULL, IFNULL(EmpId, 0), NULL);
END //

-- ---------------------------------------------------------------- documents and images

DROP PROCEDURE IF EXISTS spStoreExpenseDoc //
CREATE PROCEDURE spStoreExpenseDoc(
  IN EmpId      BIGINT,
  IN ExpId      BIGINT,
  IN Type       TINYINT UNSIGNED,
  IN DocDate    DATETIME(3),
  IN UploadedBy BIGINT,
  IN FileType   VARCHAR(50),
  IN FileName   VARCHAR(100),
  IN UploadFlag INT)
BEGIN
  INSERT INTO ExpFuelDoc (Emp_Id, Exp_Fuel_Id, Doc_Type, Doc_Date, UploadedBy, File_Type, FileName, UploadFlag)
  VALUES (IFNULL(EmpId, 0), IFNULL(ExpId, 0), IFNULL(Type, 0), IFNULL(DocDate, NOW(3)),
          IFNULL(UploadedBy, 0), IFNULL(FileType, ''), IFNULL(FileName, ''), IFNULL(UploadFlag, 0));
END //

DROP PROCEDURE IF EXISTS spGetExpDocument //
CREATE PROCEDURE spGetExpDocument(IN ExpId BIGINT)
BEGIN
  SELECT f.Id, f.Emp_Id, f.Exp_Fuel_Id, f.Doc_Date, f.File_Type, f.FileName
  FROM ExpFuelDoc f
  WHERE f.Exp_Fuel_Id = ExpId
  ORDER BY f.Id;
END //

DROP PROCEDURE IF EXISTS spDelExpFuelDoc //
CREATE PROCEDURE spDelExpFuelDoc(IN vExpFuelId BIGINT)
BEGIN
  DELETE f FROM ExpFuelDoc f WHERE f.Exp_Fuel_Id = vExpFuelId;
END //

DROP PROCEDURE IF EXISTS spStoreTampImageData //
CREATE PROCEDURE spStoreTampImageData(
  IN IdStr   VARCHAR(50),
  IN ImgData LONGTEXT)
BEGIN
  INSERT INTO TempImgData (Id_Str, ImageData, CreatedOn) VALUES (IFNULL(IdStr, ''), ImgData, NOW(3));
END //

DROP PROCEDURE IF EXISTS spGetTampImgData //
CREATE PROCEDURE spGetTampImgData(IN IdStr VARCHAR(50))
BEGIN
  SELECT t.ImageData FROM TempImgData t WHERE t.Id_Str = IdStr ORDER BY t.Id;
END //

DROP PROCEDURE IF EXISTS spDeleteTampImgData //
CREATE PROCEDURE spDeleteTampImgData(IN IdStr VARCHAR(50))
BEGIN
  DELETE t FROM TempImgData t WHERE t.Id_Str = IdStr;
END //

DELIMITER ;
