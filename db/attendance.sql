-- =====================================================================================
-- ATTENDANCE: break minutes of an employee's shifts (Attendance.GetEmpBreakHoursByDate via
-- AttDBHelper) and the IQX shift upload (IQXWeb). The break rules themselves come from
-- spGetBreakRulesWithAgeGroup in common.sql (KZShift.Shift).
--
-- XML parameters: @EmpID / @EmpIDs are "<Emp><id>n</id></Emp>" (Attendance builds them);
-- @vBranchId lists branch ids as id or Id elements under any root, e.g.
-- "<Branch><id>1</id><id>2</id></Branch>" or "<Branches><Id>1</Id></Branches>".
-- Six procedures are reached through "EXEC p @a, ..." text (the stand-in makes it a CALL, so
-- their arguments arrive in order): spCheckVisibilityStatus, spGetBrTRByShTr,
-- spGetEmpJrIgnorBrStatus, spGetHolidayShowFlag, spGetJobRoleEmpIdShId, spGetMBreakmin.
-- A shift is dated by the date of its rounded out time in the IQX upload (IQXWeb looks up the
-- IQX shift number and marks it uploaded with that date), so "already uploaded" is tested on it.
-- =====================================================================================

DELIMITER //

-- Branch visibility status (0 blanks the shift name for account 232); no branch gives NULL (0).
DROP PROCEDURE IF EXISTS spCheckVisibilityStatus //
CREATE PROCEDURE spCheckVisibilityStatus(IN BranchId INT)
BEGIN
  SELECT b.Visibility_Status FROM Branch b WHERE b.Id = BranchId;
END //

-- Break out/in records of one shift time record.
DROP PROCEDURE IF EXISTS spGetBrTRByShTr //
CREATE PROCEDURE spGetBrTRByShTr(IN ShTrId INT)
BEGIN
  SELECT b.Id AS Break_id, b.BreakOut, b.BreakIn
  FROM ShiftBreakRecord b
  WHERE b.ShTr_Id = ShTrId
  ORDER BY b.BreakOut, b.Id;
END //

-- The employee's date of birth (1900-01-01 when unknown).
DROP PROCEDURE IF EXISTS spGetDOBUsingEmpId //
CREATE PROCEDURE spGetDOBUsingEmpId(IN vEmpId BIGINT)
BEGIN
  SELECT e.DOB FROM Employees e WHERE e.Id = vEmpId;
END //

-- The employee's designation (job role) and its ignore-break flag.
DROP PROCEDURE IF EXISTS spGetEmpJrIgnorBrStatus //
CREATE PROCEDURE spGetEmpJrIgnorBrStatus(IN EmpId INT)
BEGIN
  SELECT e.Designation_Id, IFNULL(j.IgnoreBreak, 0) AS IgnoreBreak
  FROM Employees e
  LEFT JOIN JobRole j ON j.Id = e.Designation_Id
  WHERE e.Id = EmpId;
END //

-- Shift time records of the employees in EmpID whose shift date lies between the dates, with the
-- shift master's times and name.
DROP PROCEDURE IF EXISTS spGetEmpShiftTimeRecordData //
CREATE PROCEDURE spGetEmpShiftTimeRecordData(IN FromDate DATETIME(3), IN ToDate DATETIME(3), IN EmpID LONGTEXT)
BEGIN
  DECLARE vEmps TEXT DEFAULT REPLACE(TRIM(ExtractValue(IFNULL(EmpID, ''), '//id | //Id')), ' ', ',');
  SELECT s.Id AS id, s.EmployeeId, s.AttRegId, s.Shift_Date AS `date`, s.InTime, s.OutTime,
         s.Defaulter, s.Approved, s.Valid_Entry, s.ChangeStatus_Id, s.ShiftId,
         IFNULL(sh.InTime, '') AS sInTime, IFNULL(sh.OutTime, '') AS sOutTime,
         IFNULL(sh.PlusDay, 0) AS PlusDay, s.Branch_Id, s.Remark, s.RInTime, s.ROutTime,
         IFNULL(sh.ShiftName, '') AS ShiftName
  FROM ShiftTimeRecord s
  LEFT JOIN Shift sh ON sh.Id = s.ShiftId
  WHERE FIND_IN_SET(s.EmployeeId, vEmps) > 0
    AND s.Shift_Date >= DATE(FromDate) AND s.Shift_Date < DATE(ToDate) + INTERVAL 1 DAY
  ORDER BY s.EmployeeId, s.Shift_Date, s.Id;
END //

-- The account's holiday-show flag.
DROP PROCEDURE IF EXISTS spGetHolidayShowFlag //
CREATE PROCEDURE spGetHolidayShowFlag()
BEGIN
  SELECT a.Holiday_Show_Flag FROM AttSettings a ORDER BY a.Id LIMIT 1;
END //

-- IQX shift (booking) number of an employee on a date; a not yet uploaded one first.
DROP PROCEDURE IF EXISTS sp_GetIQXSIdByEmpIdAndDate //
CREATE PROCEDURE sp_GetIQXSIdByEmpIdAndDate(IN EmpId BIGINT, IN ShiftDate DATETIME(3))
BEGIN
  SELECT q.IQX_Shift_Id
  FROM IQXShift q
  WHERE q.Emp_Id = EmpId AND q.Shift_Date = DATE(ShiftDate)
  ORDER BY q.Upload_Flag, q.Id
  LIMIT 1;
END //

-- The job role the employee worked on that shift and date, and its ignore-break flag.
DROP PROCEDURE IF EXISTS spGetJobRoleEmpIdShId //
CREATE PROCEDURE spGetJobRoleEmpIdShId(IN EmpId INT, IN ShiftId INT, IN ShiftDate VARCHAR(10))
BEGIN
  SELECT s.JobRole_Id AS JobRoleId, IFNULL(j.IgnoreBreak, 0) AS IgnoreBreak
  FROM ShiftTimeRecord s
  LEFT JOIN JobRole j ON j.Id = s.JobRole_Id
  WHERE s.EmployeeId = EmpId AND s.ShiftId = ShiftId AND s.Shift_Date = DATE(ShiftDate)
  ORDER BY s.Id;
END //

-- Account setting: 1 = manual break minutes replace the rule value.
DROP PROCEDURE IF EXISTS spGetMBreakFlag //
CREATE PROCEDURE spGetMBreakFlag()
BEGIN
  SELECT a.MBreak_Flag FROM AttSettings a ORDER BY a.Id LIMIT 1;
END //

-- Manually entered break minutes for employee, shift and date (latest entry).
DROP PROCEDURE IF EXISTS spGetMBreakmin //
CREATE PROCEDURE spGetMBreakmin(IN EmpId INT, IN ShiftId INT, IN CuDate VARCHAR(10))
BEGIN
  SELECT m.BreakMin
  FROM ManualBreak m
  WHERE m.Emp_Id = EmpId AND m.Shift_Id = ShiftId AND m.Break_Date = DATE(CuDate)
  ORDER BY m.Id DESC
  LIMIT 1;
END //

-- Worked shift records of the branches in vBranchId between the dates whose IQX shift (same
-- employee, date of the rounded out time) is not yet uploaded.
DROP PROCEDURE IF EXISTS sp_GetShiftDataForIQXWeb //
CREATE PROCEDURE sp_GetShiftDataForIQXWeb(IN vBranchId LONGTEXT, IN FromDate DATETIME(3), IN ToDate DATETIME(3))
BEGIN
  DECLARE vBranches TEXT DEFAULT REPLACE(TRIM(ExtractValue(IFNULL(vBranchId, ''), '//id | //Id')), ' ', ',');
  SELECT s.Id, s.EmployeeId, s.ShiftId, s.RInTime, s.ROutTime, s.Branch_Id, s.Shift_Date AS `date`,
         IFNULL(b.Branch_Name, '') AS Branch_Name, IFNULL(e.Emp_Code, '') AS Emp_Code
  FROM ShiftTimeRecord s
  LEFT JOIN Branch b ON b.Id = s.Branch_Id
  LEFT JOIN Employees e ON e.Id = s.EmployeeId
  WHERE FIND_IN_SET(s.Branch_Id, vBranches) > 0
    AND s.Shift_Date >= DATE(FromDate) AND s.Shift_Date < DATE(ToDate) + INTERVAL 1 DAY
    AND NOT EXISTS (SELECT 1 FROM IQXShift q
                    WHERE q.Emp_Id = s.EmployeeId AND q.Shift_Date = DATE(s.ROutTime) AND q.Upload_Flag = 1)
  ORDER BY s.Shift_Date, s.Id;
END //

-- Attendance register rows (daily status) of the employees in EmpIDs between the dates.
DROP PROCEDURE IF EXISTS spRptAttendanceRegDataEmpXML //
CREATE PROCEDURE spRptAttendanceRegDataEmpXML(IN FromDate DATETIME(3), IN ToDate DATETIME(3), IN EmpIDs LONGTEXT)
BEGIN
  DECLARE vEmps TEXT DEFAULT REPLACE(TRIM(ExtractValue(IFNULL(EmpIDs, ''), '//id | //Id')), ' ', ',');
  SELECT a.Employee_ID, a.Id AS id, a.Attendance_Date, a.AttStatus, a.Branch_Id, a.Late_Early_Status
  FROM AttendanceRegister a
  WHERE FIND_IN_SET(a.Employee_ID, vEmps) > 0
    AND a.Attendance_Date >= DATE(FromDate) AND a.Attendance_Date < DATE(ToDate) + INTERVAL 1 DAY
  ORDER BY a.Employee_ID, a.Attendance_Date, a.Id;
END //

-- Log row of an IQX upload: Type 3 = request JSON, 4 = reply (NULL when the POST failed).
DROP PROCEDURE IF EXISTS sp_StoreIQXWebLog //
CREATE PROCEDURE sp_StoreIQXWebLog(IN Type INT, IN Json LONGTEXT, IN CreatedOn DATETIME(3))
BEGIN
  INSERT INTO IQXWebLog (Log_Type, Json, CreatedOn)
  VALUES (IFNULL(Type, 0), Json, IFNULL(CreatedOn, NOW(3)));
END //

-- Mark an IQX shift number on a date as uploaded.
DROP PROCEDURE IF EXISTS sp_UpdateIQXWebUploadFlag //
CREATE PROCEDURE sp_UpdateIQXWebUploadFlag(IN IQXWebShiftId BIGINT, IN Date DATETIME(3))
BEGIN
  UPDATE IQXShift q
  SET q.Upload_Flag = 1, q.UploadedOn = NOW(3)
  WHERE q.IQX_Shift_Id = IQXWebShiftId AND q.Shift_Date = DATE(Date);
END //

DELIMITER ;
