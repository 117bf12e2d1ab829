-- =====================================================================================
-- CREDITCARD: credit-card statement lines imported from the card company's CSV
-- (CreditCardStatement, the code's "CredCarMast" ids) and the claims employees make for them
-- (request master ExpFuelReqMast, Req_Type 6, with lines CreditCardDetails and actions in
-- ActionLog, LogType 6). The code's "Select Id From Employees Where Emp_Code=@EmpCode" is
-- given SQL and needs no procedure.
-- Conventions of tables.sql: parameter names = the SqlParameter names without '@', columns
-- always alias-qualified, result columns named as the callers read them.
--
-- Rules kept here:
--  * A statement line is incomplete (Status 0) until a claim line is saved for it; it is then
--    complete (Status 1) and linked to the claim (ExpFueReq_Id). A claim line saved with
--    Flag 3 is deleted (IsDeleted 1) and sets its statement line back to incomplete.
--  * A claim line is keyed by its statement line: sp_AddCreditCardMast @CredCardId, and the
--    "id" of sp_GetCreditCardData, are CreditCardStatement ids, as the "Id" of
--    sp_GetCredCardCompInComData, so both forms post back the same key.
--  * A statement line's children are the lines whose Parent_Id is its id; Parent_Id 0 (as
--    the CSV import saves) makes @CredCarMastId 0 list every top-level line.
--  * The approval chain (status 1 approved / 2 declined) is settled by BeldeRix.CreditCard
--    through spStoreCreditCardActionLog and spUpdateExpFuelReqStatus; Access of
--    sp_AddCreditCardMast is 1 when the request is approved.
-- =====================================================================================

DELIMITER //

-- ---------------------------------------------------------------- statement lines

-- CSV import (Exp_Manager.SaveFileData): one statement line, incomplete.
DROP PROCEDURE IF EXISTS sp_AddCreditCardMastData //
CREATE PROCEDURE sp_AddCreditCardMastData(
  IN `Date`      DATETIME(3),
  IN description VARCHAR(1000),
  IN EmpId       BIGINT,
  IN Amount      DECIMAL(18,2),
  IN CreatedBy   BIGINT,
  IN CreatedOn   DATETIME(3),
  IN FileName    VARCHAR(500),
  IN ParentId    BIGINT,
  IN Flag        INT)
BEGIN
  INSERT INTO CreditCardStatement
    (Stmt_Date, Description, Emp_Id, Amount, FileName, Parent_Id, Flag, Status, ExpFueReq_Id, CreatedBy, CreatedOn)
  VALUES
    (IFNULL(`Date`, '1900-01-01'), IFNULL(description, ''), IFNULL(EmpId, 0), IFNULL(Amount, 0),
     IFNULL(FileName, ''), IFNULL(ParentId, 0), IFNULL(Flag, 0), 0, 0, IFNULL(CreatedBy, 0),
     IFNULL(CreatedOn, NOW(3)));
END //

-- Receipt file name of one statement line (Exp_Manager.UpdateFileName).
DROP PROCEDURE IF EXISTS sp_UpdateFileNameById //
CREATE PROCEDURE sp_UpdateFileNameById(
  IN CredCarMastId BIGINT,
  IN FileName      VARCHAR(500))
BEGIN
  UPDATE CreditCardStatement s SET s.FileName = IFNULL(FileName, '') WHERE s.Id = CredCarMastId;
END //

-- One employee's statement lines with a status (0 incomplete, 1 complete), oldest first.
DROP PROCEDURE IF EXISTS sp_GetCredCarMastDataByEmpId //
CREATE PROCEDURE sp_GetCredCarMastDataByEmpId(
  IN EmpId    BIGINT,
  IN `Status` INT)
BEGIN
  SELECT s.Id, s.Stmt_Date AS `Date`, s.Description, s.Amount, s.FileName,
         s.ExpFueReq_Id AS ExpFueReqId
  FROM CreditCardStatement s
  WHERE s.Emp_Id = EmpId AND s.Status = `Status`
  ORDER BY s.Stmt_Date, s.Id;
END //

-- Statement line CredCarMastId and its children (0: every top-level line) with a status,
-- each with its claim line (when claimed), category, recharge branch, claim id and employee.
DROP PROCEDURE IF EXISTS sp_GetCredCardCompInComData //
CREATE PROCEDURE sp_GetCredCardCompInComData(
  IN CredCarMastId BIGINT,
  IN `Status`      INT)
BEGIN
  SELECT s.Id, s.Stmt_Date AS `Date`, s.Description, s.Amount,
         IF(IFNULL(d.FileName, '') = '', s.FileName, d.FileName) AS FileName,
         IFNULL(d.Vat, 0) AS Vat, IFNULL(d.Gross_Amt, 0) AS Gross_amt, IFNULL(d.Vat_Nil, 0) AS Vat_Nil,
         IFNULL(d.Category_Id, 0) AS CategoryId, IFNULL(c.Name, '') AS Category,
         IFNULL(b.Branch_Name, '') AS BranchName, IFNULL(d.ReCharge_To, 0) AS ReCharge_To,
         s.ExpFueReq_Id AS EpxFuelReqMastId, IFNULL(d.Upload_Doc_Flag, 0) AS UploadDocFlag,
         s.Emp_Id AS emp_id, IFNULL(e.FirstName, '') AS FirstName, IFNULL(e.LastName, '') AS LastName
  FROM CreditCardStatement s
  LEFT JOIN CreditCardDetails d ON d.Id = (SELECT MAX(x.Id) FROM CreditCardDetails x
                                           WHERE x.CredCard_Id = s.Id AND x.ExpFuelReqMast_Id = s.ExpFueReq_Id
                                             AND x.IsDeleted = 0)
  LEFT JOIN ExpCategory c ON c.Id = d.Category_Id
  LEFT JOIN Branch b      ON b.Id = d.ReCharge_To
  LEFT JOIN Employees e   ON e.Id = s.Emp_Id
  WHERE (s.Id = CredCarMastId OR s.Parent_Id = CredCarMastId) AND s.Status = `Status`
  ORDER BY s.Stmt_Date, s.Id;
END //

-- Statement lines linked to a claim.
DROP PROCEDURE IF EXISTS sp_GetCreditCardDataByExpReqMastId //
CREATE PROCEDURE sp_GetCreditCardDataByExpReqMastId(IN ExpReqMastId BIGINT)
BEGIN
  SELECT s.Id, s.Stmt_Date AS `Date`, s.Description, s.Emp_Id, s.Amount
  FROM CreditCardStatement s
  WHERE s.ExpFueReq_Id = ExpReqMastId AND ExpReqMastId <> 0
  ORDER BY s.Stmt_Date, s.Id;
END //

-- ---------------------------------------------------------------- claims

-- Save one claim line for statement line CredCardId on request ExpFuelReqMAstId (0: a new
-- pending request of Type for EmpId, dated today), inserting it or updating the request's
-- line for that statement line; Flag 3 deletes it. SELECT the request id and Access.
DROP PROCEDURE IF EXISTS sp_AddCreditCardMast //
CREATE PROCEDURE sp_AddCreditCardMast(
  IN UserId           BIGINT,
  IN `Desc`           VARCHAR(1000),
  IN Amt              DECIMAL(18,2),
  IN Flag             INT,
  IN EmpId            BIGINT,
  IN vat              DECIMAL(18,2),
  IN GrossAmt         DECIMAL(18,2),
  IN Doc              VARCHAR(500),
  IN vatNil           INT,
  IN CategoryId       BIGINT,
  IN ReChargeTo       INT,
  IN `Date`           DATETIME(3),
  IN ExpFuelReqMAstId BIGINT,
  IN UploadDocFlag    INT,
  IN `Type`           INT,
  IN CredCardId       BIGINT)
BEGIN
  DECLARE vId     INT DEFAULT IFNULL(ExpFuelReqMAstId, 0);
  DECLARE vCard   INT DEFAULT IFNULL(CredCardId, 0);
  DECLARE vDel    INT DEFAULT IF(IFNULL(Flag, 0) = 3, 1, 0);
  DECLARE vLine   INT DEFAULT 0;
  DECLARE vAccess INT DEFAULT 0;

  IF vId = 0 THEN
    INSERT INTO ExpFuelReqMast (Emp_Id, Req_Type, Req_Date, Notes, DocName, TotalAmount, Status, CreatedBy, CreatedOn)
    VALUES (IFNULL(EmpId, 0), IFNULL(NULLIF(`Type`, 0), 6), CAST(CURDATE() AS DATETIME(3)), '', '', 0, 0,
            IFNULL(UserId, 0), NOW(3));
    SET vId = LAST_INSERT_ID();
  END IF;

  IF vCard <> 0 THEN
    SET vLine = IFNULL((SELECT MAX(d.Id) FROM CreditCardDetails d
                        WHERE d.ExpFuelReqMast_Id = vId AND d.CredCard_Id = vCard), 0);
  END IF;

  IF vLine = 0 THEN
    INSERT INTO CreditCardDetails
      (ExpFuelReqMast_Id, CredCard_Id, Emp_Id, Descr, Amt, Vat, Gross_Amt, FileName, Vat_Nil, Category_Id,
       ReCharge_To, Exp_Date, Upload_Doc_Flag, IsDeleted, CreatedBy, CreatedOn)
    VALUES
      (vId, vCard, IFNULL(EmpId, 0), IFNULL(`Desc`, ''), IFNULL(Amt, 0), IFNULL(vat, 0), IFNULL(GrossAmt, 0),
       IFNULL(Doc, ''), IFNULL(vatNil, 0), IFNULL(CategoryId, 0), IFNULL(ReChargeTo, 0),
       IFNULL(`Date`, '1900-01-01'), IFNULL(UploadDocFlag, 0), vDel, IFNULL(UserId, 0), NOW(3));
  ELSE
    UPDATE CreditCardDetails d
    SET d.Descr = IFNULL(`Desc`, ''), d.Amt = IFNULL(Amt, 0), d.Vat = IFNULL(vat, 0),
        d.Gross_Amt = IFNULL(GrossAmt, 0), d.FileName = IFNULL(Doc, ''), d.Vat_Nil = IFNULL(vatNil, 0),
        d.Category_Id = IFNULL(CategoryId, 0), d.ReCharge_To = IFNULL(ReChargeTo, 0),
        d.Exp_Date = IFNULL(`Date`, d.Exp_Date), d.Upload_Doc_Flag = IFNULL(UploadDocFlag, 0),
        d.IsDeleted = vDel
    WHERE d.Id = vLine;
  END IF;

  UPDATE CreditCardStatement s
  SET s.Status = 1 - vDel, s.ExpFueReq_Id = IF(vDel = 1, 0, vId)
  WHERE s.Id = vCard AND vCard <> 0;

  IF EXISTS (SELECT 1 FROM ExpFuelReqMast r WHERE r.Id = vId AND r.Status = 1) THEN
    SET vAccess = 1;
  END IF;
  SELECT vId AS id, vAccess AS Access;
END //

-- Update the (not deleted) lines of request ExpFuelReqMAstId and move them, with their
-- statement lines, to request NewExpFuelReqId (0: they stay); Flag 3 deletes them.
DROP PROCEDURE IF EXISTS spUpdateCreditCardDetails //
CREATE PROCEDURE spUpdateCreditCardDetails(
  IN UserId           BIGINT,
  IN `Desc`           VARCHAR(1000),
  IN Amt              DECIMAL(18,2),
  IN Flag             TINYINT UNSIGNED,
  IN EmpId            BIGINT,
  IN vat              DECIMAL(18,2),
  IN GrossAmt         DECIMAL(18,2),
  IN Doc              VARCHAR(500),
  IN vatNil           TINYINT UNSIGNED,
  IN CategoryId       BIGINT,
  IN ReChargeTo       INT,
  IN `Date`           DATETIME(3),
  IN ExpFuelReqMAstId BIGINT,
  IN UploadDocFlag    INT,
  IN `Type`           INT,
  IN NewExpFuelReqId  BIGINT)
BEGIN
  DECLARE vNew INT DEFAULT IFNULL(NULLIF(NewExpFuelReqId, 0), ExpFuelReqMAstId);
  DECLARE vDel INT DEFAULT IF(IFNULL(Flag, 0) = 3, 1, 0);

  UPDATE CreditCardStatement s
  JOIN CreditCardDetails d ON d.CredCard_Id = s.Id AND d.ExpFuelReqMast_Id = ExpFuelReqMAstId AND d.IsDeleted = 0
  SET s.Status = 1 - vDel, s.ExpFueReq_Id = IF(vDel = 1, 0, vNew);

  UPDATE CreditCardDetails d
  SET d.ExpFuelReqMast_Id = vNew, d.Emp_Id = IFNULL(NULLIF(EmpId, 0), d.Emp_Id),
      d.Descr = IFNULL(`Desc`, ''), d.Amt = IFNULL(Amt, 0), d.Vat = IFNULL(vat, 0),
      d.Gross_Amt = IFNULL(GrossAmt, 0), d.FileName = IFNULL(Doc, ''), d.Vat_Nil = IFNULL(vatNil, 0),
      d.Category_Id = IFNULL(CategoryId, 0), d.ReCharge_To = IFNULL(ReChargeTo, 0),
      d.Exp_Date = IFNULL(`Date`, d.Exp_Date), d.Upload_Doc_Flag = IFNULL(UploadDocFlag, 0),
      d.IsDeleted = vDel
  WHERE d.ExpFuelReqMast_Id = ExpFuelReqMAstId AND d.IsDeleted = 0;
END //

-- One action on a claim: ApprAccess 3 approved at UpdatedBy's level, 2 declined, 5 corrected
-- (resubmitted after a send-back: a new round of the chain).
DROP PROCEDURE IF EXISTS spStoreCreditCardActionLog //
CREATE PROCEDURE spStoreCreditCardActionLog(
  IN ExpId      BIGINT,
  IN ApprAccess INT,
  IN UpdatedBy  BIGINT)
BEGIN
  INSERT INTO ActionLog (LogType, ExpFuelReqMast_Id, Emp_Id, ActionBy, ActionStatus, ActionOn)
  SELECT 6, r.Id, r.Emp_Id, IFNULL(UpdatedBy, 0), IFNULL(ApprAccess, 0), NOW(3)
  FROM ExpFuelReqMast r WHERE r.Id = ExpId;
END //

-- Amount (the request total) and date of a claim.
DROP PROCEDURE IF EXISTS spGetCreditCardAmtById //
CREATE PROCEDURE spGetCreditCardAmtById(IN ExpId BIGINT)
BEGIN
  SELECT r.TotalAmount AS Amount, r.Req_Date AS `Date`
  FROM ExpFuelReqMast r WHERE r.Id = ExpId;
END //

-- The (not deleted) lines of one claim with category, recharge branch, claimant (A...),
-- creator and the request's notes.
DROP PROCEDURE IF EXISTS sp_GetCreditCardData //
CREATE PROCEDURE sp_GetCreditCardData(IN ExpFuelReqMastId BIGINT)
BEGIN
  SELECT d.CredCard_Id AS id, d.Exp_Date AS `Date`, d.Amt AS Amount, d.Category_Id AS CategoryId,
         IFNULL(c.Name, '') AS Category, d.Descr AS Description, d.Vat AS VAt, d.Gross_Amt AS gross_amt,
         d.Vat_Nil AS vat_nil, d.ReCharge_To, d.Upload_Doc_Flag AS UploadDocFlag, r.Emp_Id AS EmpId,
         IFNULL(a.FirstName, '') AS AFirstName, IFNULL(a.LastName, '') AS ALastName, d.FileName AS DocName,
         d.CreatedBy, IFNULL(u.Emp_Code, '') AS Emp_Code, IFNULL(u.FirstName, '') AS FirstName,
         IFNULL(u.LastName, '') AS LastName, d.CreatedOn, IFNULL(r.Notes, '') AS Notes,
         IFNULL(b.Branch_Name, '') AS BranchName, d.ExpFuelReqMast_Id AS EpxFuelReqMastId
  FROM CreditCardDetails d
  JOIN ExpFuelReqMast r   ON r.Id = d.ExpFuelReqMast_Id
  LEFT JOIN ExpCategory c ON c.Id = d.Category_Id
  LEFT JOIN Branch b      ON b.Id = d.ReCharge_To
  LEFT JOIN Employees a   ON a.Id = r.Emp_Id
  LEFT JOIN Employees u   ON u.Id = d.CreatedBy
  WHERE d.ExpFuelReqMast_Id = ExpFuelReqMastId AND d.IsDeleted = 0
  ORDER BY d.Exp_Date, d.Id;
END //

-- An employee's claim lines (not deleted) dated FromDate .. ToDate.
DROP PROCEDURE IF EXISTS spGetEmployeeCreditCardDetails //
CREATE PROCEDURE spGetEmployeeCreditCardDetails(
  IN EmpId    BIGINT,
  IN FromDate DATETIME(3),
  IN ToDate   DATETIME(3))
BEGIN
  SELECT r.Id, r.Emp_Id AS EmpId, e.Emp_Code, e.FirstName, e.LastName, d.Id AS ExpFulId,
         d.Exp_Date AS `Date`, d.Category_Id AS CategoryId, IFNULL(c.Name, '') AS CategoryName,
         IFNULL(r.Notes, '') AS Note, d.Amt AS Amount
  FROM CreditCardDetails d
  JOIN ExpFuelReqMast r   ON r.Id = d.ExpFuelReqMast_Id
  JOIN Employees e        ON e.Id = r.Emp_Id
  LEFT JOIN ExpCategory c ON c.Id = d.Category_Id
  WHERE r.Emp_Id = EmpId AND d.IsDeleted = 0 AND d.Exp_Date >= FromDate AND d.Exp_Date <= ToDate
  ORDER BY d.Exp_Date, d.Id;
END //

-- Delete a claim: its lines and actions go, its statement lines become incomplete again.
DROP PROCEDURE IF EXISTS sp_DeleteCreditCardRequest //
CREATE PROCEDURE sp_DeleteCreditCardRequest(IN vExpFuelReqId BIGINT)
BEGIN
  UPDATE CreditCardStatement s SET s.Status = 0, s.ExpFueReq_Id = 0
  WHERE s.ExpFueReq_Id = vExpFuelReqId AND vExpFuelReqId <> 0;
  DELETE d FROM CreditCardDetails d WHERE d.ExpFuelReqMast_Id = vExpFuelReqId;
  DELETE l FROM ActionLog l WHERE l.LogType = 6 AND l.ExpFuelReqMast_Id = vExpFuelReqId;
  DELETE r FROM ExpFuelReqMast r WHERE r.Id = vExpFuelReqId AND r.Req_Type = 6;
END //

DELIMITER ;
