-- =====================================================================================
-- FUEL: fuel (mileage) claims and their lines, the employee's cars, expense settings,
-- fuel grids and forms.
--
-- A fuel claim is an ExpFuelReqMast row with Req_Type 3 and FuelDetails lines.
-- Approver actions go to ActionLog, LogType 3 (3 approved at ActionBy's level, 2 declined,
-- 4 or 5 a correction, which starts a new round); a submission writes no log row. Whose
-- turn it is and whether the chain is complete is fn_NextPriority of approval.sql (the
-- highest Priority level of the claimant's chain without an approval in the current round).
-- Columns are always alias-qualified (parameters hide columns of the same name).
-- =====================================================================================

DELIMITER //

-- Fuel request master: Flag 1 new (insert when ExpFuelReqMastId is 0), 2 resubmit (back to
-- pending), 3 decline (log 2, Status 2), 4 approve (log 3; Status 1 when the chain is
-- complete). Returns the master id and Access (1 = chain complete).
DROP PROCEDURE IF EXISTS spAddFuelDetails //
CREATE PROCEDURE spAddFuelDetails(
  IN `Date`           DATETIME(3),
  IN Notes            TEXT,
  IN UserId           INT,
  IN Flag             TINYINT UNSIGNED,
  IN EmpId            INT,
  IN ExpFuelReqMastId INT,
  IN `Type`           INT)
BEGIN
  DECLARE vId INT DEFAULT IFNULL(ExpFuelReqMastId, 0);
  DECLARE vAccess INT DEFAULT 0;
  DECLARE vFlag INT DEFAULT IFNULL(Flag, 0);
  DECLARE vType INT DEFAULT (SELECT m.Req_Type FROM ExpFuelReqMast m WHERE m.Id = vId);
  DECLARE vRole INT DEFAULT (SELECT e.Designation_Id FROM ExpFuelReqMast m
                             JOIN Employees e ON e.Id = m.Emp_Id WHERE m.Id = vId);

  IF vFlag IN (1, 2) THEN
    IF vId = 0 THEN
      INSERT INTO ExpFuelReqMast (Emp_Id, Req_Type, Req_Date, Notes, Status, CreatedBy, CreatedOn)
      VALUES (IFNULL(EmpId, 0), IFNULL(`Type`, 3), IFNULL(`Date`, CURDATE()), IFNULL(Notes, ''),
              0, IFNULL(UserId, 0), NOW(3));
      SET vId = LAST_INSERT_ID();
    ELSE
      UPDATE ExpFuelReqMast m
      SET m.Req_Date = IFNULL(`Date`, m.Req_Date), m.Notes = IFNULL(Notes, ''), m.Status = 0,
          m.UpdatedBy = UserId, m.UpdatedOn = NOW(3)
      WHERE m.Id = vId;
    END IF;
  ELSEIF vFlag IN (3, 4) THEN
    INSERT INTO ActionLog (LogType, ExpFuelReqMast_Id, Emp_Id, ActionBy, ActionStatus, ActionOn)
    SELECT 3, m.Id, m.Emp_Id, IFNULL(UserId, 0), IF(vFlag = 3, 2, 3), NOW(3)
    FROM ExpFuelReqMast m WHERE m.Id = vId;
    IF vFlag = 3 THEN
      UPDATE ExpFuelReqMast m SET m.Status = 2, m.UpdatedBy = UserId, m.UpdatedOn = NOW(3)
      WHERE m.Id = vId;
    ELSEIF fn_NextPriority(3, vId, vType, vRole) IS NULL THEN
      UPDATE ExpFuelReqMast m SET m.Status = 1, m.UpdatedBy = UserId, m.UpdatedOn = NOW(3)
      WHERE m.Id = vId;
      SET vAccess = 1;
    END IF;
  END IF;

  SELECT vId AS id, vAccess AS Access;
END //

-- Fuel line of master ExpFuelReqMastId: insert (FuelId 0), update, or Flag 3 = delete
-- (IsDeleted 1). Returns the line id (0 when a new line arrives already deleted).
DROP PROCEDURE IF EXISTS sp_AddFuelDetails //
CREATE PROCEDURE sp_AddFuelDetails(
  IN FuelId           INT,
  IN Category         INT,
  IN DistFlag         INT,
  IN DistTotal        DECIMAL(18,2),
  IN DistFrom         VARCHAR(200),
  IN DistTo           VARCHAR(200),
  IN Amt              DECIMAL(18,2),
  IN TravelType       INT,
  IN carId            INT,
  IN ExpFuelReqMastId INT,
  IN Flag             INT,
  IN FeulDate         DATETIME(3),
  IN FileName         VARCHAR(500))
BEGIN
  DECLARE vId INT DEFAULT IFNULL(FuelId, 0);
  IF IFNULL(Flag, 0) = 3 THEN
    UPDATE FuelDetails d SET d.IsDeleted = 1 WHERE d.Id = vId;
  ELSEIF vId = 0 THEN
    INSERT INTO FuelDetails
      (ExpFuelReqMast_Id, Emp_Id, Category_Id, Dist_Flag, Dist_Total, Dist_From, Dist_To, Amt,
       Travel_Type, Car_Id, Pay_Method_Id, Notes, Fuel_Date, FileName, IsDeleted, CreatedOn)
    SELECT IFNULL(ExpFuelReqMastId, 0),
           IFNULL((SELECT m.Emp_Id FROM ExpFuelReqMast m WHERE m.Id = ExpFuelReqMastId), 0),
           IFNULL(Category, 0), IFNULL(DistFlag, 0), IFNULL(DistTotal, 0), IFNULL(DistFrom, ''),
           IFNULL(DistTo, ''), IFNULL(Amt, 0), IFNULL(TravelType, 0), IFNULL(carId, 0),
           IFNULL((SELECT c.Pay_Type_Id FROM ExpCategory c WHERE c.Id = Category), 0),
           NULL, IFNULL(FeulDate, '1900-01-01'), IFNULL(FileName, ''), 0, NOW(3);
    SET vId = LAST_INSERT_ID();
  ELSE
    UPDATE FuelDetails d
    SET d.ExpFuelReqMast_Id = IFNULL(ExpFuelReqMastId, d.ExpFuelReqMast_Id),
        d.Category_Id = IFNULL(Category, 0), d.Dist_Flag = IFNULL(DistFlag, 0),
        d.Dist_Total = IFNULL(DistTotal, 0), d.Dist_From = IFNULL(DistFrom, ''),
        d.Dist_To = IFNULL(DistTo, ''), d.Amt = IFNULL(Amt, 0),
        d.Travel_Type = IFNULL(TravelType, 0), d.Car_Id = IFNULL(carId, 0),
        d.Pay_Method_Id = IFNULL((SELECT c.Pay_Type_Id FROM ExpCategory c WHERE c.Id = Category), 0),
        d.Fuel_Date = IFNULL(FeulDate, d.Fuel_Date), d.FileName = IFNULL(FileName, ''),
        d.IsDeleted = 0
    WHERE d.Id = vId;
  END IF;
  SELECT vId AS Id;
END //

-- Delete a fuel request: its lines, its action log and the master.
DROP PROCEDURE IF EXISTS spDelFuelReq //
CREATE PROCEDURE spDelFuelReq(IN vExpFuelReqId INT)
BEGIN
  DELETE d FROM FuelDetails d WHERE d.ExpFuelReqMast_Id = vExpFuelReqId;
  DELETE l FROM ActionLog l WHERE l.LogType = 3 AND l.ExpFuelReqMast_Id = vExpFuelReqId;
  DELETE m FROM ExpFuelReqMast m WHERE m.Id = vExpFuelReqId;
END //

-- One car of an employee (fuel type id as vehId).
DROP PROCEDURE IF EXISTS spGetCar_Details //
CREATE PROCEDURE spGetCar_Details(IN EmpId INT, IN carId INT)
BEGIN
  SELECT c.Id AS CarId, c.Car_Reg AS CarReg, c.Make_Model AS MakeModel, c.Fuel_Type AS vehId,
         IFNULL(v.Veh_Type, '') AS Veh_Type, c.Eng_Size AS engId, IFNULL(g.EngName, '') AS EngName
  FROM CarDetails c
  LEFT JOIN VehicleType v ON v.Id = c.Fuel_Type
  LEFT JOIN EngineSize g ON g.Id = c.Eng_Size
  WHERE c.Id = carId AND c.Emp_Id = EmpId;
END //

-- One car by id.
DROP PROCEDURE IF EXISTS sp_GetCarDetailsByCarId //
CREATE PROCEDURE sp_GetCarDetailsByCarId(IN carId INT)
BEGIN
  SELECT c.Id, c.Car_Reg AS CarReg, c.Make_Model AS MakeModel, c.Fuel_Type AS fuelId,
         IFNULL(v.Veh_Type, '') AS Veh_Type, c.Eng_Size AS engId, IFNULL(g.EngName, '') AS EngName,
         c.CreatedOn AS con
  FROM CarDetails c
  LEFT JOIN VehicleType v ON v.Id = c.Fuel_Type
  LEFT JOIN EngineSize g ON g.Id = c.Eng_Size
  WHERE c.Id = carId;
END //

-- The employee's cars (deleted ones left out), oldest first.
DROP PROCEDURE IF EXISTS sp_GetCarDetailsByEmpId //
CREATE PROCEDURE sp_GetCarDetailsByEmpId(IN EmpId INT)
BEGIN
  SELECT c.Id, c.Car_Reg AS CarReg, c.Make_Model AS MakeModel, c.Fuel_Type AS fuelId,
         IFNULL(v.Veh_Type, '') AS Veh_Type, c.Eng_Size AS engId, IFNULL(g.EngName, '') AS EngName,
         c.CreatedOn AS con
  FROM CarDetails c
  LEFT JOIN VehicleType v ON v.Id = c.Fuel_Type
  LEFT JOIN EngineSize g ON g.Id = c.Eng_Size
  WHERE c.Emp_Id = EmpId AND c.IsDeleted = 0
  ORDER BY c.Id;
END //

-- The employee's approved fuel lines on one date.
DROP PROCEDURE IF EXISTS spGetEmpFuelApproved //
CREATE PROCEDURE spGetEmpFuelApproved(IN EmpId INT, IN FuelDate DATETIME(3))
BEGIN
  SELECT m.Emp_Id AS EmpId, d.Id AS Fuel_Id, d.Fuel_Date, d.Amt
  FROM FuelDetails d
  JOIN ExpFuelReqMast m ON m.Id = d.ExpFuelReqMast_Id
  WHERE m.Emp_Id = EmpId AND m.Req_Type = 3 AND m.Status = 1 AND d.IsDeleted = 0
    AND DATE(d.Fuel_Date) = DATE(FuelDate)
  ORDER BY d.Id;
END //

-- Shared row shape of the fuel grids: one row per fuel request; the line fields come from
-- the request's first live line, TotalDist sums its live lines, FuelAmt is the total.
DROP PROCEDURE IF EXISTS spFuelGridRows //
CREATE PROCEDURE spFuelGridRows(IN vEmpId INT, IN vUserId INT, IN vStatus INT,
                                IN vSearch VARCHAR(50), IN vLimit INT, IN vPageNo INT)
BEGIN
  DECLARE vRole INT DEFAULT IFNULL((SELECT u.Designation_Id FROM Employees u WHERE u.Id = vUserId), -1);
  DECLARE vLim INT DEFAULT IF(IFNULL(vLimit, 0) > 0, vLimit, 1000000);
  DECLARE vOff INT DEFAULT GREATEST(IFNULL(vPageNo, 0), 0) * IF(IFNULL(vLimit, 0) > 0, vLimit, 1000000);
  SELECT m.Id AS FuelReqId, m.Emp_Id AS EmpId, e.Emp_Code AS EmpCode, e.FirstName, e.LastName,
         IFNULL(d.Id, 0) AS FuelId, m.Req_Date AS FuelDate, m.Status AS STATUS,
         IFNULL(d.Category_Id, 0) AS FuelCategoryId, IFNULL(c.Name, '') AS FuelCategoryName,
         IFNULL(car.Make_Model, '') AS VehName, IFNULL(car.Fuel_Type, 0) AS VehTypeId,
         IFNULL(v.Veh_Type, '') AS VehTypeName, IFNULL(d.Dist_Flag, 0) AS DistFlag,
         IFNULL((SELECT SUM(x.Dist_Total) FROM FuelDetails x
                 WHERE x.ExpFuelReqMast_Id = m.Id AND x.IsDeleted = 0), 0) AS TotalDist,
         IFNULL(d.Dist_From, '') AS DistFrom, IFNULL(d.Dist_To, '') AS DistTo,
         IFNULL(d.Pay_Method_Id, 0) AS PayMethod, IFNULL(p.PaymentMethod, '') AS PayMethodName,
         IFNULL(m.Notes, '') AS Notes, 0 AS isBillable, m.TotalAmount AS FuelAmt
  FROM ExpFuelReqMast m
  JOIN Employees e ON e.Id = m.Emp_Id
  LEFT JOIN FuelDetails d ON d.Id = (SELECT MIN(y.Id) FROM FuelDetails y
                                     WHERE y.ExpFuelReqMast_Id = m.Id AND y.IsDeleted = 0)
  LEFT JOIN ExpCategory c ON c.Id = d.Category_Id
  LEFT JOIN CarDetails car ON car.Id = d.Car_Id
  LEFT JOIN VehicleType v ON v.Id = car.Fuel_Type
  LEFT JOIN PaymentMethod p ON p.Id = d.Pay_Method_Id
  WHERE m.Req_Type = 3 AND m.Status = vStatus
    AND (vEmpId IS NULL OR m.Emp_Id = vEmpId)
    AND (vUserId IS NULL OR EXISTS (
          SELECT 1 FROM ExpApprovalRules r
          JOIN ExpApprovalRuleMaster rm ON rm.Id = r.Rule_Id
          WHERE rm.Type = m.Req_Type AND r.RequestBy = e.Designation_Id AND r.ApprovedBy = vRole
            AND (m.Status <> 0 OR r.Priority = fn_NextPriority(3, m.Id, m.Req_Type, e.Designation_Id))))
    AND (IFNULL(vSearch, '') = ''
         OR e.Emp_Code LIKE CONCAT('%', vSearch, '%')
         OR CONCAT(e.FirstName, ' ', e.LastName) LIKE CONCAT('%', vSearch, '%')
         OR IFNULL(m.Notes, '') LIKE CONCAT('%', vSearch, '%'))
  ORDER BY m.Id DESC
  LIMIT vLim OFFSET vOff;
END //

-- One page (page 0 first) of one claimant's fuel requests with status pStatus.
DROP PROCEDURE IF EXISTS spGetEmpFuelRequests //
CREATE PROCEDURE spGetEmpFuelRequests(IN EmpId INT, IN pStatus TINYINT UNSIGNED,
                                      IN pLimit INT, IN pPageNo INT)
BEGIN
  CALL spFuelGridRows(IFNULL(EmpId, 0), NULL, IFNULL(pStatus, 0), NULL, pLimit, pPageNo);
END //

-- One page of fuel requests with status pStatus that approver vUserId sees: pending ones
-- when it is the approver's level's turn, the others when the approver is in the chain.
DROP PROCEDURE IF EXISTS spGetFuelRequests //
CREATE PROCEDURE spGetFuelRequests(IN pLimit INT, IN pPageNo INT, IN pStatus INT, IN vUserId INT)
BEGIN
  CALL spFuelGridRows(NULL, IFNULL(vUserId, 0), IFNULL(pStatus, 0), NULL, pLimit, pPageNo);
END //

-- Same as spGetFuelRequests, filtered by claimant code/name or notes.
DROP PROCEDURE IF EXISTS spGetSearchFuelRequests //
CREATE PROCEDURE spGetSearchFuelRequests(IN pLimit INT, IN pPageNo INT, IN pStatus INT,
                                         IN vUserId INT, IN SearchString VARCHAR(50))
BEGIN
  CALL spFuelGridRows(NULL, IFNULL(vUserId, 0), IFNULL(pStatus, 0), IFNULL(SearchString, ''),
                      pLimit, pPageNo);
END //

-- Engine sizes.
DROP PROCEDURE IF EXISTS spGetEngSize //
CREATE PROCEDURE spGetEngSize()
BEGIN
  SELECT g.Id, g.EngName FROM EngineSize g ORDER BY g.Id;
END //

-- Expense settings: fuel rates and accounting year (last row = current).
DROP PROCEDURE IF EXISTS spGetExpSettings //
CREATE PROCEDURE spGetExpSettings()
BEGIN
  SELECT s.Business_Fuel_Rate, s.Personal_Fuel_Rate, s.FromDate, s.ToDate
  FROM ExpSettings s ORDER BY s.Id;
END //

-- Live lines of one fuel request with category, claimant, creator, car, travel type, GL.
DROP PROCEDURE IF EXISTS spGetFuel_Details //
CREATE PROCEDURE spGetFuel_Details(IN FuelId INT)
BEGIN
  SELECT d.Id AS id, d.Fuel_Date AS `Date`, d.Amt AS Amount, d.Category_Id AS CategoryId,
         IFNULL(c.Name, '') AS Category, d.Dist_Flag AS DistFlag, d.Dist_From AS DistFrom,
         d.Dist_To AS DistTo, d.Dist_Total AS TotalDist, IFNULL(m.Notes, '') AS Notes,
         m.Emp_Id AS EmpId, IFNULL(a.FirstName, '') AS AFirstName, IFNULL(a.LastName, '') AS ALastName,
         d.FileName AS DocName, m.CreatedBy, IFNULL(u.Emp_Code, '') AS Emp_Code,
         IFNULL(u.FirstName, '') AS FirstName, IFNULL(u.LastName, '') AS LastName,
         m.CreatedOn, d.Travel_Type, d.Car_Id AS CarId,
         IFNULL(gl.Id, 0) AS GLID, IFNULL(gl.GL_code, '') AS GL_code
  FROM FuelDetails d
  JOIN ExpFuelReqMast m ON m.Id = d.ExpFuelReqMast_Id
  LEFT JOIN Employees a ON a.Id = m.Emp_Id
  LEFT JOIN Employees u ON u.Id = m.CreatedBy
  LEFT JOIN ExpCategory c ON c.Id = d.Category_Id
  LEFT JOIN ExpGLCode gl ON gl.Id = (SELECT MAX(g.Id) FROM ExpGLCode g WHERE g.Category_Id = d.Category_Id)
  WHERE d.ExpFuelReqMast_Id = FuelId AND d.IsDeleted = 0
  ORDER BY d.Id;
END //

-- Amounts and dates of a fuel request's live lines.
DROP PROCEDURE IF EXISTS spGetFuelAmtById //
CREATE PROCEDURE spGetFuelAmtById(IN FuelId INT)
BEGIN
  SELECT d.Amt, d.Fuel_Date FROM FuelDetails d
  WHERE d.ExpFuelReqMast_Id = FuelId AND d.IsDeleted = 0
  ORDER BY d.Id;
END //

-- A fuel line's stored amount (0 when unknown).
DROP PROCEDURE IF EXISTS sp_GetFuelDetOldAmtById //
CREATE PROCEDURE sp_GetFuelDetOldAmtById(IN FuelDetId INT)
BEGIN
  SELECT IFNULL((SELECT d.Amt FROM FuelDetails d WHERE d.Id = FuelDetId), 0) AS Amt;
END //

-- Documents uploaded for a fuel claim.
DROP PROCEDURE IF EXISTS spGetFuelDocument //
CREATE PROCEDURE spGetFuelDocument(IN FuelId INT)
BEGIN
  SELECT f.Id, f.Emp_Id, f.Exp_Fuel_Id, f.Doc_Date, f.File_Type, f.FileName, f.UploadFlag
  FROM ExpFuelDoc f WHERE f.Exp_Fuel_Id = FuelId ORDER BY f.Id;
END //

-- A fuel line's receipt file name ('' when unknown).
DROP PROCEDURE IF EXISTS sp_GetFuelItmFileNameById //
CREATE PROCEDURE sp_GetFuelItmFileNameById(IN FuelDetId INT)
BEGIN
  SELECT IFNULL((SELECT d.FileName FROM FuelDetails d WHERE d.Id = FuelDetId), '') AS FileName;
END //

-- Add (CarId 0), update or, with Flag 3, delete an employee's car; returns its Id.
DROP PROCEDURE IF EXISTS sp_StoreCarDetails //
CREATE PROCEDURE sp_StoreCarDetails(
  IN CarId     INT,
  IN EmpId     INT,
  IN carReg    VARCHAR(50),
  IN MakeMode  VARCHAR(200),
  IN fuel_type INT,
  IN UserId    INT,
  IN Flag      TINYINT UNSIGNED,
  IN eng_size  INT)
BEGIN
  DECLARE vId INT DEFAULT IFNULL(CarId, 0);
  IF IFNULL(Flag, 0) = 3 THEN
    UPDATE CarDetails c SET c.IsDeleted = 1, c.UpdatedBy = UserId, c.UpdatedOn = NOW(3)
    WHERE c.Id = vId;
  ELSEIF vId = 0 THEN
    INSERT INTO CarDetails (Emp_Id, Car_Reg, Make_Model, Fuel_Type, Eng_Size, IsDeleted, CreatedBy, CreatedOn)
    VALUES (IFNULL(EmpId, 0), IFNULL(carReg, ''), IFNULL(MakeMode, ''), IFNULL(fuel_type, 0),
            IFNULL(eng_size, 0), 0, IFNULL(UserId, 0), NOW(3));
    SET vId = LAST_INSERT_ID();
  ELSE
    UPDATE CarDetails c
    SET c.Car_Reg = IFNULL(carReg, ''), c.Make_Model = IFNULL(MakeMode, ''),
        c.Fuel_Type = IFNULL(fuel_type, 0), c.Eng_Size = IFNULL(eng_size, 0),
        c.UpdatedBy = UserId, c.UpdatedOn = NOW(3)
    WHERE c.Id = vId;
  END IF;
  SELECT vId AS Id;
END //

-- Copy a fuel request's lines into FuelDetailsLog (before a correction).
DROP PROCEDURE IF EXISTS spStoreFuelDetailsLog //
CREATE PROCEDURE spStoreFuelDetailsLog(IN FuelId INT, IN UpdatedBy INT, IN UpdatedOn DATETIME(3))
BEGIN
  INSERT INTO FuelDetailsLog
    (FuelDet_Id, ExpFuelReqMast_Id, Emp_Id, Category_Id, Dist_Flag, Dist_Total, Dist_From, Dist_To,
     Amt, Travel_Type, Car_Id, Pay_Method_Id, Notes, Fuel_Date, FileName, IsDeleted, LoggedBy, LoggedOn)
  SELECT d.Id, d.ExpFuelReqMast_Id, d.Emp_Id, d.Category_Id, d.Dist_Flag, d.Dist_Total, d.Dist_From,
         d.Dist_To, d.Amt, d.Travel_Type, d.Car_Id, d.Pay_Method_Id, d.Notes, d.Fuel_Date, d.FileName,
         d.IsDeleted, IFNULL(UpdatedBy, 0), IFNULL(UpdatedOn, NOW(3))
  FROM FuelDetails d WHERE d.ExpFuelReqMast_Id = FuelId;
END //

-- Update an employee's car.
DROP PROCEDURE IF EXISTS spUpdateCarDetails //
CREATE PROCEDURE spUpdateCarDetails(
  IN carId     INT,
  IN empId     INT,
  IN CarReg    VARCHAR(50),
  IN MakeModel VARCHAR(200),
  IN fuelType  INT,
  IN eng_size  INT)
BEGIN
  UPDATE CarDetails c
  SET c.Car_Reg = IFNULL(CarReg, ''), c.Make_Model = IFNULL(MakeModel, ''),
      c.Fuel_Type = IFNULL(fuelType, 0), c.Eng_Size = IFNULL(eng_size, 0),
      c.UpdatedBy = empId, c.UpdatedOn = NOW(3)
  WHERE c.Id = carId AND c.Emp_Id = empId;
END //

-- Update one fuel line and move it to master NewExpFulRMId.
DROP PROCEDURE IF EXISTS spUpdateFuelDetails //
CREATE PROCEDURE spUpdateFuelDetails(
  IN FuelId        INT,
  IN `Date`        DATETIME(3),
  IN Category      INT,
  IN DistFlag      TINYINT UNSIGNED,
  IN DistFrom      VARCHAR(200),
  IN DistTo        VARCHAR(200),
  IN DistTotal     DECIMAL(18,2),
  IN Amt           DECIMAL(18,2),
  IN PayMtd        INT,
  IN Notes         TEXT,
  IN FileName      VARCHAR(500),
  IN TravelType    INT,
  IN CarId         INT,
  IN NewExpFulRMId INT)
BEGIN
  UPDATE FuelDetails d
  SET d.Fuel_Date = IFNULL(`Date`, d.Fuel_Date), d.Category_Id = IFNULL(Category, 0),
      d.Dist_Flag = IFNULL(DistFlag, 0), d.Dist_From = IFNULL(DistFrom, ''),
      d.Dist_To = IFNULL(DistTo, ''), d.Dist_Total = IFNULL(DistTotal, 0), d.Amt = IFNULL(Amt, 0),
      d.Pay_Method_Id = IFNULL(PayMtd, 0), d.Notes = Notes, d.FileName = IFNULL(FileName, ''),
      d.Travel_Type = IFNULL(TravelType, 0), d.Car_Id = IFNULL(CarId, 0),
      d.ExpFuelReqMast_Id = IFNULL(NewExpFulRMId, d.ExpFuelReqMast_Id)
  WHERE d.Id = FuelId;
END //

-- Set a fuel line's receipt file name.
DROP PROCEDURE IF EXISTS sp_UpdateFuelFileName //
CREATE PROCEDURE sp_UpdateFuelFileName(IN FuelDetId INT, IN FileName VARCHAR(500))
BEGIN
  UPDATE FuelDetails d SET d.FileName = IFNULL(FileName, '') WHERE d.Id = FuelDetId;
END //

DELIMITER ;
