-- =====================================================================================
-- BPNUMBER: BP-number (bank details) requests, the employee's bank data, the approver's
-- BP grid and the BP-number CSV import.
-- Conventions of tables.sql: parameter names = the SqlParameter names without '@', columns
-- always alias-qualified, result columns named as the callers read them.
--
-- Rules kept here:
--  * A BP request is an ExpFuelReqMast row (Req_Type 5) with one BPNumberReq row holding
--    the bank details and BP number.
--  * sp_AddBPNumber @Flag: 1 new (or update when the master exists), 2 resubmit (update the
--    details), 3 decline (log 2, Status 2), 4 approve (log 3). Submissions write no log row.
--  * The chain is complete (Access 1) when every Priority level of the claimant's type-5
--    chain has an approval (3) in ActionLog, LogType 5, after the last correction row (4 or
--    5): fn_NextPriority of approval.sql is NULL; a claimant without a chain completes at
--    the first approval. Completing sets Status 1, copies the bank details to the employee
--    and stores a non-empty BP number in EmpBPNumber.
--  * An approval that carries bank details or a BP number (e.g. finance entering the
--    number) updates the request with every non-empty value sent.
--  * CSV import: a line for an unknown employee stores nothing.
-- =====================================================================================

DELIMITER //

-- Submit, resubmit, decline or approve a BP-number request; SELECT its id and Access.
DROP PROCEDURE IF EXISTS sp_AddBPNumber //
CREATE PROCEDURE sp_AddBPNumber(
  IN `Date`           DATETIME(3),
  IN Amt              DECIMAL(18,2),
  IN Notes            TEXT,
  IN UserId           BIGINT,
  IN Flag             TINYINT UNSIGNED,
  IN EmpId            BIGINT,
  IN ExpFuelReqMastId BIGINT,
  IN `Type`           TINYINT UNSIGNED,
  IN BankName         VARCHAR(200),
  IN AccountNo        VARCHAR(50),
  IN SortCode         VARCHAR(50),
  IN EffectiveFrom    DATETIME(3),
  IN EffectiveTo      DATETIME(3),
  IN BPNumber         VARCHAR(50),
  IN Email            VARCHAR(200),
  IN AccountName      VARCHAR(200))
BEGIN
  DECLARE vId INT DEFAULT IFNULL(ExpFuelReqMastId, 0);
  DECLARE vAccess INT DEFAULT 0;
  DECLARE vEmp INT DEFAULT IFNULL(EmpId, 0);
  DECLARE vType INT DEFAULT IFNULL(`Type`, 5);

  IF vId = 0 THEN
    INSERT INTO ExpFuelReqMast (Emp_Id, Req_Type, Req_Date, Notes, TotalAmount, Status, CreatedBy, CreatedOn)
    VALUES (vEmp, vType, IFNULL(`Date`, NOW(3)), IFNULL(Notes, ''), IFNULL(Amt, 0), 0, IFNULL(UserId, 0), NOW(3));
    SET vId = LAST_INSERT_ID();
    INSERT INTO BPNumberReq (ExpFuelReqMast_Id, Emp_Id, BankName, AccountNo, SortCode, AccountName,
                             Email, BPNumber, EffectiveFrom, EffectiveTo, CreatedBy, CreatedOn)
    VALUES (vId, vEmp, IFNULL(BankName, ''), IFNULL(AccountNo, ''), IFNULL(SortCode, ''),
            IFNULL(AccountName, ''), IFNULL(Email, ''), IFNULL(BPNumber, ''),
            IFNULL(EffectiveFrom, DATE(NOW())), IFNULL(EffectiveTo, '2100-01-01'), IFNULL(UserId, 0), NOW(3));
  ELSE
    SELECT m.Emp_Id, m.Req_Type INTO vEmp, vType FROM ExpFuelReqMast m WHERE m.Id = vId;

    IF Flag IN (1, 2) THEN
      UPDATE ExpFuelReqMast m
         SET m.Req_Date = IFNULL(`Date`, m.Req_Date), m.Status = 0,
             m.UpdatedBy = UserId, m.UpdatedOn = NOW(3)
       WHERE m.Id = vId;
      UPDATE BPNumberReq b
         SET b.BankName = IFNULL(BankName, ''), b.AccountNo = IFNULL(AccountNo, ''),
             b.SortCode = IFNULL(SortCode, ''), b.AccountName = IFNULL(AccountName, ''),
             b.Email = IFNULL(Email, ''), b.BPNumber = IFNULL(BPNumber, ''),
             b.EffectiveFrom = IFNULL(EffectiveFrom, b.EffectiveFrom),
             b.EffectiveTo = IFNULL(EffectiveTo, b.EffectiveTo),
             b.UpdatedBy = UserId, b.UpdatedOn = NOW(3)
       WHERE b.ExpFuelReqMast_Id = vId;
    ELSEIF Flag = 3 THEN
      INSERT INTO ActionLog (LogType, ExpFuelReqMast_Id, Emp_Id, ActionBy, ActionStatus, ActionOn)
      VALUES (5, vId, vEmp, IFNULL(UserId, 0), 2, IFNULL(`Date`, NOW(3)));
      UPDATE ExpFuelReqMast m SET m.Status = 2, m.UpdatedBy = UserId, m.UpdatedOn = NOW(3)
       WHERE m.Id = vId;
    ELSEIF Flag = 4 THEN
      INSERT INTO ActionLog (LogType, ExpFuelReqMast_Id, Emp_Id, ActionBy, ActionStatus, ActionOn)
      VALUES (5, vId, vEmp, IFNULL(UserId, 0), 3, IFNULL(`Date`, NOW(3)));
      UPDATE BPNumberReq b
         SET b.BankName = IF(IFNULL(BankName, '') = '', b.BankName, BankName),
             b.AccountNo = IF(IFNULL(AccountNo, '') = '', b.AccountNo, AccountNo),
             b.SortCode = IF(IFNULL(SortCode, '') = '', b.SortCode, SortCode),
             b.AccountName = IF(IFNULL(AccountName, '') = '', b.AccountName, AccountName),
             b.Email = IF(IFNULL(Email, '') = '', b.Email, Email),
             b.BPNumber = IF(IFNULL(BPNumber, '') = '', b.BPNumber, BPNumber),
             b.UpdatedBy = UserId, b.UpdatedOn = NOW(3)
       WHERE b.ExpFuelReqMast_Id = vId;

      IF fn_NextPriority(5, vId, vType, (SELECT c.Designation_Id FROM Employees c WHERE c.Id = vEmp)) IS NULL THEN
        SET vAccess = 1;
        UPDATE ExpFuelReqMast m SET m.Status = 1, m.UpdatedBy = UserId, m.UpdatedOn = NOW(3)
         WHERE m.Id = vId;
        UPDATE Employees e
          JOIN BPNumberReq b ON b.ExpFuelReqMast_Id = vId
           SET e.BankName = b.BankName, e.AccountNo = b.AccountNo,
               e.SortCode = b.SortCode, e.AccountName = b.AccountName
         WHERE e.Id = vEmp;
        INSERT INTO EmpBPNumber (Emp_Id, Number, CreatedBy, CreatedOn)
        SELECT vEmp, b.BPNumber, IFNULL(UserId, 0), NOW(3)
          FROM BPNumberReq b
         WHERE b.ExpFuelReqMast_Id = vId AND b.BPNumber <> '';
      END IF;
    END IF;
  END IF;

  SELECT vId AS id, vAccess AS Access;
END //

-- CSV import line: store (or replace the latest) BP number of an existing employee.
DROP PROCEDURE IF EXISTS sp_AddBpNumFromCSV //
CREATE PROCEDURE sp_AddBpNumFromCSV(IN vEmpId BIGINT, IN vNum BIGINT, IN UserId BIGINT)
BEGIN
  DECLARE vRow INT DEFAULT NULL;
  IF EXISTS (SELECT 1 FROM Employees e WHERE e.Id = vEmpId) THEN
    SET vRow = (SELECT MAX(n.Id) FROM EmpBPNumber n WHERE n.Emp_Id = vEmpId);
    IF vRow IS NULL THEN
      INSERT INTO EmpBPNumber (Emp_Id, Number, CreatedBy, CreatedOn)
      VALUES (vEmpId, CAST(vNum AS CHAR), IFNULL(UserId, 0), NOW(3));
    ELSE
      UPDATE EmpBPNumber n
         SET n.Number = CAST(vNum AS CHAR), n.CreatedBy = IFNULL(UserId, 0), n.CreatedOn = NOW(3)
       WHERE n.Id = vRow;
    END IF;
  END IF;
END //

-- Number of BP-number requests of an employee (scalar).
DROP PROCEDURE IF EXISTS sp_CheckEmpBPNoReqExit //
CREATE PROCEDURE sp_CheckEmpBPNoReqExit(IN EmpId BIGINT)
BEGIN
  SELECT COUNT(*) AS Cnt
    FROM ExpFuelReqMast m
   WHERE m.Emp_Id = EmpId AND m.Req_Type = 5;
END //

-- Delete a BP-number request with its details and action log.
DROP PROCEDURE IF EXISTS spDelBPNumberReq //
CREATE PROCEDURE spDelBPNumberReq(IN vExpFuelReqId BIGINT)
BEGIN
  IF EXISTS (SELECT 1 FROM ExpFuelReqMast m WHERE m.Id = vExpFuelReqId AND m.Req_Type = 5) THEN
    DELETE b FROM BPNumberReq b WHERE b.ExpFuelReqMast_Id = vExpFuelReqId;
    DELETE l FROM ActionLog l WHERE l.LogType = 5 AND l.ExpFuelReqMast_Id = vExpFuelReqId;
    DELETE c FROM ExpFuelCorrection c WHERE c.EFReq_Id = vExpFuelReqId;
    DELETE m FROM ExpFuelReqMast m WHERE m.Id = vExpFuelReqId;
  END IF;
END //

-- BP request header for notices: request data, creator, claimant (A* names).
DROP PROCEDURE IF EXISTS spGetBP_NumberData //
CREATE PROCEDURE spGetBP_NumberData(IN ExpFuelReqMastId BIGINT)
BEGIN
  SELECT b.Id AS id, m.Req_Date AS `Date`, IFNULL(m.Notes, '') AS Notes, m.CreatedBy,
         IFNULL(cr.Emp_Code, '') AS Emp_Code, IFNULL(cr.FirstName, '') AS FirstName,
         IFNULL(cr.LastName, '') AS LastName, m.CreatedOn, m.Emp_Id AS EmpId,
         IFNULL(a.FirstName, '') AS AFirstName, IFNULL(a.LastName, '') AS ALastName
    FROM ExpFuelReqMast m
    JOIN BPNumberReq b ON b.ExpFuelReqMast_Id = m.Id
    LEFT JOIN Employees cr ON cr.Id = m.CreatedBy
    LEFT JOIN Employees a ON a.Id = m.Emp_Id
   WHERE m.Id = ExpFuelReqMastId;
END //

-- The employee's current bank details with branch, job role and e-mail (BP form).
DROP PROCEDURE IF EXISTS sp_GetBPNEmpBankData //
CREATE PROCEDURE sp_GetBPNEmpBankData(IN EmpId BIGINT)
BEGIN
  SELECT e.Id, e.BankName, e.AccountNo, e.SortCode,
         CONCAT(e.FirstName, ' ', e.LastName) AS Name, IFNULL(br.Branch_Name, '') AS Branch_Name,
         e.Designation_Id AS jobRole, IFNULL(j.RoleName, '') AS jobrolename,
         e.Email AS email, e.AccountName
    FROM Employees e
    LEFT JOIN Branch br ON br.Id = e.Branch_Id
    LEFT JOIN JobRole j ON j.Id = e.Designation_Id
   WHERE e.Id = EmpId;
END //

-- Same columns, with the bank details and e-mail of the employee's latest BP-number
-- request (the employee's own details when there is none).
DROP PROCEDURE IF EXISTS sp_GetEmpBankDataForBPNo //
CREATE PROCEDURE sp_GetEmpBankDataForBPNo(IN EmpId BIGINT)
BEGIN
  SELECT e.Id, IFNULL(b.BankName, e.BankName) AS BankName,
         IFNULL(b.AccountNo, e.AccountNo) AS AccountNo, IFNULL(b.SortCode, e.SortCode) AS SortCode,
         CONCAT(e.FirstName, ' ', e.LastName) AS Name, IFNULL(br.Branch_Name, '') AS Branch_Name,
         e.Designation_Id AS jobRole, IFNULL(j.RoleName, '') AS jobrolename,
         IFNULL(b.Email, e.Email) AS email, IFNULL(b.AccountName, e.AccountName) AS AccountName
    FROM Employees e
    LEFT JOIN BPNumberReq b ON b.Id = (SELECT MAX(b2.Id) FROM BPNumberReq b2 WHERE b2.Emp_Id = e.Id)
    LEFT JOIN Branch br ON br.Id = e.Branch_Id
    LEFT JOIN JobRole j ON j.Id = e.Designation_Id
   WHERE e.Id = EmpId;
END //

-- BP-number requests of every status whose claimant's type-5 chain includes the user's
-- job role (the caller filters STATUS). ExpReqId = request master, ExpFuelId = BP row.
DROP PROCEDURE IF EXISTS sp_GetBPNoReq //
CREATE PROCEDURE sp_GetBPNoReq(IN vUserId BIGINT)
BEGIN
  SELECT m.Id AS ExpReqId, e.Id AS EmpId, e.Emp_Code AS EmpCode, e.FirstName, e.LastName,
         b.Id AS ExpFuelId, m.Req_Date AS ExpDate, m.Status AS STATUS, m.Req_Type AS ReqType,
         m.TotalAmount AS Amt, e.Designation_Id AS JobRoleId, IFNULL(j.RoleName, '') AS JobRoleName
    FROM ExpFuelReqMast m
    JOIN BPNumberReq b ON b.ExpFuelReqMast_Id = m.Id
    JOIN Employees e ON e.Id = m.Emp_Id
    LEFT JOIN JobRole j ON j.Id = e.Designation_Id
   WHERE m.Req_Type = 5
     AND EXISTS (SELECT 1
                   FROM Employees u
                   JOIN ExpApprovalRules r ON r.ApprovedBy = u.Designation_Id
                   JOIN ExpApprovalRuleMaster rm ON rm.Id = r.Rule_Id AND rm.Type = 5
                  WHERE u.Id = vUserId AND r.RequestBy = e.Designation_Id)
   ORDER BY m.Id DESC;
END //

-- Correction: update the BP details and move them from the old to the new request master.
DROP PROCEDURE IF EXISTS sp_UpdateBpNumber //
CREATE PROCEDURE sp_UpdateBpNumber(
  IN OldEFReqMastId BIGINT,
  IN NewFReqMastId  BIGINT,
  IN BankName       VARCHAR(200),
  IN AccountNo      VARCHAR(50),
  IN SortCode       VARCHAR(50),
  IN EffectiveFrom  DATETIME(3),
  IN EffectiveTo    DATETIME(3),
  IN BPNumber       VARCHAR(50),
  IN UserId         BIGINT,
  IN EmpId          BIGINT,
  IN Email          VARCHAR(200),
  IN AccountName    VARCHAR(200))
BEGIN
  UPDATE BPNumberReq b
     SET b.ExpFuelReqMast_Id = IFNULL(NewFReqMastId, b.ExpFuelReqMast_Id),
         b.BankName = IFNULL(BankName, ''), b.AccountNo = IFNULL(AccountNo, ''),
         b.SortCode = IFNULL(SortCode, ''), b.AccountName = IFNULL(AccountName, ''),
         b.Email = IFNULL(Email, ''), b.BPNumber = IFNULL(BPNumber, b.BPNumber),
         b.EffectiveFrom = IFNULL(EffectiveFrom, b.EffectiveFrom),
         b.EffectiveTo = IFNULL(EffectiveTo, b.EffectiveTo),
         b.UpdatedBy = UserId, b.UpdatedOn = NOW(3)
   WHERE b.ExpFuelReqMast_Id = OldEFReqMastId;
END //

DELIMITER ;
