-- =====================================================================================
-- EMPLOYEE area: the employee expense tab (header, expense and fuel amounts, tab rights),
-- per-employee category rates, the yearly expense/fuel totals and employee look-ups.
-- Parameter names = the SqlParameter names without '@'; columns always alias-qualified.
--
--  * EmpExpense: current amounts are IsValid = 1; Exp_Id 0 is the single overall amount,
--    Exp_Id <> 0 a per-category amount (ExpCategory.Id, Cat_Type 2).
--  * Year totals (spGetEmployeeExpen / spGetEmployeeFuel) count the lines, not deleted, of
--    APPROVED requests (ExpFuelReqMast.Status 1) dated (line date) inside the window:
--    expense and petty cash (Req_Type 1, 2) from ExpItemDetails, fuel (Req_Type 3) from
--    FuelDetails.
--  * Employee pages: pPageNo 0 and 1 both give the first page; pLimit <= 0 gives every row.
-- =====================================================================================

DELIMITER //

-- EmployeeExpence.SetEmpExpenseFuelAddUpdate: rows when the employee has a current overall amount.
DROP PROCEDURE IF EXISTS spCheckEmpExpWithZero //
CREATE PROCEDURE spCheckEmpExpWithZero(IN EmpId BIGINT)
BEGIN
  SELECT x.Id
  FROM EmpExpense x
  WHERE x.Emp_Id = EmpId AND x.Exp_Id = 0 AND x.IsValid = 1;
END //

-- EmployeeExpence.SetEmpExpenseFuelAddUpdate: rows when the employee has current per-category amounts.
DROP PROCEDURE IF EXISTS spCheckEmpExpWOZero //
CREATE PROCEDURE spCheckEmpExpWOZero(IN EmpId BIGINT)
BEGIN
  SELECT x.Id
  FROM EmpExpense x
  WHERE x.Emp_Id = EmpId AND x.Exp_Id <> 0 AND x.IsValid = 1;
END //

-- Mark all the employee's current expense amounts invalid (who/when).
DROP PROCEDURE IF EXISTS spEmpExpInValid //
CREATE PROCEDURE spEmpExpInValid(IN EmpId BIGINT, IN CreatedBy BIGINT, IN CreatedOn DATETIME(3))
BEGIN
  UPDATE EmpExpense x
  SET x.IsValid = 0, x.UpdatedBy = IFNULL(CreatedBy, 0), x.UpdatedOn = IFNULL(CreatedOn, NOW(3))
  WHERE x.Emp_Id = EmpId AND x.IsValid = 1;
END //

-- One employee with branch, department, job role, dates, image and status (the union of the
-- columns EmpCommonDBHelper.GetEmpDetails and ExpDataHelper.GetEmployeeDetails read).
DROP PROCEDURE IF EXISTS spGetEmpDetails //
CREATE PROCEDURE spGetEmpDetails(IN EmpId BIGINT)
BEGIN
  SELECT e.Id, e.Emp_Code, e.FirstName, e.LastName,
         e.Branch_Id, IFNULL(b.Branch_Code, '') AS Branch_Code, IFNULL(b.Branch_Name, '') AS Branch_Name,
         e.Dept_Id, IFNULL(d.Department, '') AS Department,
         e.Designation_Id, IFNULL(j.RoleName, '') AS RoleName,
         e.DOJ, e.ImageName, e.EmpStatus, e.DOL, e.EOLDate
  FROM Employees e
  LEFT JOIN Branch b ON b.Id = e.Branch_Id
  LEFT JOIN Department d ON d.Id = e.Dept_Id
  LEFT JOIN JobRole j ON j.Id = e.Designation_Id
  WHERE e.Id = EmpId;
END //

-- The employee's current per-category expense amounts with the category name.
DROP PROCEDURE IF EXISTS spGetEmpExpDetails //
CREATE PROCEDURE spGetEmpExpDetails(IN EmpId BIGINT)
BEGIN
  SELECT x.Id, x.Emp_Id, x.Exp_Id, c.Name, x.Exp_Amt
  FROM EmpExpense x
  JOIN ExpCategory c ON c.Id = x.Exp_Id AND c.Cat_Type = 2
  WHERE x.Emp_Id = EmpId AND x.IsValid = 1
  ORDER BY c.Name, x.Id;
END //

-- The employee's current expense amounts (Exp_Id 0 = the overall amount).
DROP PROCEDURE IF EXISTS spGetEmpExpense //
CREATE PROCEDURE spGetEmpExpense(IN EmpId BIGINT)
BEGIN
  SELECT x.Id, x.Emp_Id, x.Exp_Id, x.Exp_Amt
  FROM EmpExpense x
  WHERE x.Emp_Id = EmpId AND x.IsValid = 1
  ORDER BY x.Id;
END //

-- The employee's fuel amount (0 or 1 row).
DROP PROCEDURE IF EXISTS spGetEmpFuel //
CREATE PROCEDURE spGetEmpFuel(IN EmpId BIGINT)
BEGIN
  SELECT f.Fuel_Amt
  FROM EmpFuel f
  WHERE f.Emp_Id = EmpId
  ORDER BY f.Id DESC
  LIMIT 1;
END //

-- Employees whose code or name contains the text.
DROP PROCEDURE IF EXISTS spGetEmpLikeWise //
CREATE PROCEDURE spGetEmpLikeWise(IN Emp VARCHAR(50))
BEGIN
  SELECT e.Id, e.Emp_Code, e.FirstName, e.LastName
  FROM Employees e
  WHERE e.Emp_Code LIKE CONCAT('%', IFNULL(Emp, ''), '%')
     OR CONCAT(e.FirstName, ' ', e.LastName) LIKE CONCAT('%', IFNULL(Emp, ''), '%')
  ORDER BY e.FirstName, e.LastName, e.Id;
END //

-- One employee's expense and petty-cash requests dated between two dates.
DROP PROCEDURE IF EXISTS spGetEmployeeExpDetails //
CREATE PROCEDURE spGetEmployeeExpDetails(IN EmpId BIGINT, IN FromDate DATETIME(3), IN ToDate DATETIME(3))
BEGIN
  SELECT m.Id, m.Emp_Id AS EmpId, e.Emp_Code, e.FirstName, e.LastName,
         m.Req_Date AS Date, IFNULL(m.Notes, '') AS Note, m.TotalAmount AS ItemAmt, m.Req_Type
  FROM ExpFuelReqMast m
  JOIN Employees e ON e.Id = m.Emp_Id
  WHERE m.Emp_Id = EmpId AND m.Req_Type IN (1, 2)
    AND m.Req_Date >= FromDate AND m.Req_Date <= ToDate
  ORDER BY m.Req_Date, m.Id;
END //

-- Year totals: every employee's expense lines of approved expense / petty-cash requests dated
-- in the window.
DROP PROCEDURE IF EXISTS spGetEmployeeExpen //
CREATE PROCEDURE spGetEmployeeExpen(IN FromDate DATETIME(3), IN ToDate DATETIME(3))
BEGIN
  SELECT m.Id, m.Emp_Id AS EmpId, e.Emp_Code, e.FirstName, e.LastName,
         i.Id AS Exp_Id, i.Exp_Date, i.Amt AS Item_Amt
  FROM ExpItemDetails i
  JOIN ExpFuelReqMast m ON m.Id = i.ExpFuelReqMast_Id
  JOIN Employees e ON e.Id = m.Emp_Id
  WHERE m.Req_Type IN (1, 2) AND m.Status = 1 AND i.IsDeleted = 0
    AND i.Exp_Date >= FromDate AND i.Exp_Date <= ToDate
  ORDER BY m.Emp_Id, i.Exp_Date, i.Id;
END //

-- The employee's category rates with category name and validity dates.
DROP PROCEDURE IF EXISTS spGetEmployeeExpense //
CREATE PROCEDURE spGetEmployeeExpense(IN EmpId BIGINT)
BEGIN
  SELECT r.Id, r.Emp_Id, r.ExpCat_Id, IFNULL(c.Name, '') AS Name, r.Exp_Rate, r.FromDate, r.ToDate
  FROM EmpExpCategory r
  LEFT JOIN ExpCategory c ON c.Id = r.ExpCat_Id
  WHERE r.Emp_Id = EmpId
  ORDER BY r.FromDate, r.Id;
END //

-- Year totals: every employee's fuel lines of approved fuel requests dated in the window.
DROP PROCEDURE IF EXISTS spGetEmployeeFuel //
CREATE PROCEDURE spGetEmployeeFuel(IN FromDate DATETIME(3), IN ToDate DATETIME(3))
BEGIN
  SELECT m.Id, m.Emp_Id AS EmpId, e.Emp_Code, e.FirstName, e.LastName,
         f.Id AS Fuel_Id, f.Fuel_Date, f.Amt
  FROM FuelDetails f
  JOIN ExpFuelReqMast m ON m.Id = f.ExpFuelReqMast_Id
  JOIN Employees e ON e.Id = m.Emp_Id
  WHERE m.Req_Type = 3 AND m.Status = 1 AND f.IsDeleted = 0
    AND f.Fuel_Date >= FromDate AND f.Fuel_Date <= ToDate
  ORDER BY m.Emp_Id, f.Fuel_Date, f.Id;
END //

-- One employee's fuel requests dated between two dates.
DROP PROCEDURE IF EXISTS spGetEmployeeFuelDetails //
CREATE PROCEDURE spGetEmployeeFuelDetails(IN EmpId BIGINT, IN FromDate DATETIME(3), IN ToDate DATETIME(3))
BEGIN
  SELECT m.Id, m.Emp_Id AS EmpId, e.Emp_Code, e.FirstName, e.LastName,
         m.Id AS Fuel_Id, m.Req_Date AS Fuel_Date, IFNULL(m.Notes, '') AS Note, m.TotalAmount
  FROM ExpFuelReqMast m
  JOIN Employees e ON e.Id = m.Emp_Id
  WHERE m.Emp_Id = EmpId AND m.Req_Type = 3
    AND m.Req_Date >= FromDate AND m.Req_Date <= ToDate
  ORDER BY m.Req_Date, m.Id;
END //

-- One page of the employees whose branch and job role are in the user's lists
-- (<Branches><Id>..</Id></Branches>, <JobRoles><Id>..</Id></JobRoles>); EmpId > 0 picks one.
DROP PROCEDURE IF EXISTS spGetEmployeesForExp //
CREATE PROCEDURE spGetEmployeesForExp(
  IN BranchXML LONGTEXT, IN JobRoleXML LONGTEXT, IN pLimit BIGINT, IN pPageNo BIGINT, IN EmpId BIGINT)
BEGIN
  CALL spGetSWearchEmployeesForExp(BranchXML, JobRoleXML, pLimit, pPageNo, EmpId, '');
END //

-- The same, filtered by code or name containing SearchString.
DROP PROCEDURE IF EXISTS spGetSWearchEmployeesForExp //
CREATE PROCEDURE spGetSWearchEmployeesForExp(
  IN BranchXML LONGTEXT, IN JobRoleXML LONGTEXT, IN pLimit BIGINT, IN pPageNo BIGINT, IN EmpId BIGINT,
  IN SearchString VARCHAR(50))
BEGIN
  DECLARE vBranches TEXT;
  DECLARE vRoles TEXT;
  DECLARE vSearch VARCHAR(50);
  DECLARE vLimit BIGINT;
  DECLARE vOffset BIGINT;
  SET vBranches = REPLACE(TRIM(ExtractValue(IFNULL(BranchXML, ''), '/Branches/Id')), ' ', ',');
  SET vRoles = REPLACE(TRIM(ExtractValue(IFNULL(JobRoleXML, ''), '/JobRoles/Id')), ' ', ',');
  SET vSearch = IFNULL(SearchString, '');
  SET vLimit = IF(IFNULL(pLimit, 0) <= 0, 9223372036854775807, pLimit);
  SET vOffset = IF(IFNULL(pLimit, 0) <= 0, 0, GREATEST(IFNULL(pPageNo, 0) - 1, 0) * pLimit);
  SELECT e.Id, e.Emp_Code, e.FirstName, e.LastName,
         e.Branch_Id, IFNULL(b.Branch_Code, '') AS Branch_Code, IFNULL(b.Branch_Name, '') AS Branch_Name,
         e.Designation_Id, IFNULL(j.RoleName, '') AS RoleName
  FROM Employees e
  LEFT JOIN Branch b ON b.Id = e.Branch_Id
  LEFT JOIN JobRole j ON j.Id = e.Designation_Id
  WHERE FIND_IN_SET(e.Branch_Id, vBranches) > 0
    AND FIND_IN_SET(e.Designation_Id, vRoles) > 0
    AND (IFNULL(EmpId, 0) = 0 OR e.Id = EmpId)
    AND (vSearch = ''
         OR e.Emp_Code LIKE CONCAT('%', vSearch, '%')
         OR CONCAT(e.FirstName, ' ', e.LastName) LIKE CONCAT('%', vSearch, '%'))
  ORDER BY e.Id
  LIMIT vLimit OFFSET vOffset;
END //

-- The expense categories that have no current amount for this employee.
DROP PROCEDURE IF EXISTS spGetExpCatNoEmpId //
CREATE PROCEDURE spGetExpCatNoEmpId(IN EmpId BIGINT)
BEGIN
  SELECT c.Id, c.Name
  FROM ExpCategory c
  WHERE c.Cat_Type = 2
    AND NOT EXISTS (SELECT 1 FROM EmpExpense x
                    WHERE x.Emp_Id = EmpId AND x.Exp_Id = c.Id AND x.IsValid = 1)
  ORDER BY c.Name, c.Id;
END //

-- A user's rights on the screens with a key code.
DROP PROCEDURE IF EXISTS spGetKeyCodeAccess //
CREATE PROCEDURE spGetKeyCodeAccess(IN vUserId BIGINT, IN vKeyCode INT)
BEGIN
  SELECT t.Tab_Name AS Name, t.Access, t.cAdd, t.Edit, t.cDelete, t.cView, t.Module_Id AS ModuleId
  FROM TabRights t
  WHERE t.User_Id = vUserId AND t.Key_Code = vKeyCode
  ORDER BY t.Id;
END //

-- The employee's previous codes; the caller keeps the last row.
DROP PROCEDURE IF EXISTS spGetOldEmpCodeFromEmpCodeChangeLog //
CREATE PROCEDURE spGetOldEmpCodeFromEmpCodeChangeLog(IN vEmpId BIGINT)
BEGIN
  SELECT l.Old_Emp_Code
  FROM EmpCodeChangeLog l
  WHERE l.Emp_Id = vEmpId
  ORDER BY l.ChangedOn, l.Id;
END //

-- The user's rights on a named tab.
DROP PROCEDURE IF EXISTS spGetTabAccessDetails //
CREATE PROCEDURE spGetTabAccessDetails(IN TabName VARCHAR(100), IN UserId BIGINT)
BEGIN
  SELECT t.Access, t.cAdd AS cadd, t.Edit AS edit, t.cDelete AS cdelete, t.cView AS cview
  FROM TabRights t
  WHERE t.Tab_Name = TabName AND t.User_Id = UserId
  ORDER BY t.Id;
END //

-- An employee-specific rate for an expense category valid between two dates.
DROP PROCEDURE IF EXISTS spStoreEmpExpCat //
CREATE PROCEDURE spStoreEmpExpCat(
  IN EmpId BIGINT, IN ExpCatId BIGINT, IN ExpRate DECIMAL(18,2), IN FromDate DATETIME(3),
  IN ToDate DATETIME(3), IN CreatedBy BIGINT, IN CreatedOn DATETIME(3))
BEGIN
  INSERT INTO EmpExpCategory (Emp_Id, ExpCat_Id, Exp_Rate, FromDate, ToDate, CreatedBy, CreatedOn)
  VALUES (EmpId, ExpCatId, IFNULL(ExpRate, 0), IFNULL(FromDate, '1900-01-01'),
          IFNULL(ToDate, '1900-01-01'), IFNULL(CreatedBy, 0), IFNULL(CreatedOn, NOW(3)));
END //

-- Store one expense amount for the employee and category: updates the current row, or adds one.
DROP PROCEDURE IF EXISTS spStoreEmpExpense //
CREATE PROCEDURE spStoreEmpExpense(
  IN EmpId BIGINT, IN ExpId BIGINT, IN ExpAmt DECIMAL(18,2), IN CreatedBy BIGINT, IN CreatedOn DATETIME(3))
BEGIN
  IF EXISTS (SELECT 1 FROM EmpExpense x
             WHERE x.Emp_Id = EmpId AND x.Exp_Id = IFNULL(ExpId, 0) AND x.IsValid = 1) THEN
    UPDATE EmpExpense x
    SET x.Exp_Amt = IFNULL(ExpAmt, 0), x.UpdatedBy = IFNULL(CreatedBy, 0), x.UpdatedOn = IFNULL(CreatedOn, NOW(3))
    WHERE x.Emp_Id = EmpId AND x.Exp_Id = IFNULL(ExpId, 0) AND x.IsValid = 1;
  ELSE
    INSERT INTO EmpExpense (Emp_Id, Exp_Id, Exp_Amt, IsValid, CreatedBy, CreatedOn)
    VALUES (EmpId, IFNULL(ExpId, 0), IFNULL(ExpAmt, 0), 1, IFNULL(CreatedBy, 0), IFNULL(CreatedOn, NOW(3)));
  END IF;
END //

-- Insert or replace the employee's fuel amount.
DROP PROCEDURE IF EXISTS spStoreEmpFuel //
CREATE PROCEDURE spStoreEmpFuel(IN EmpId BIGINT, IN FuelAmt DECIMAL(18,2), IN CreatedBy BIGINT, IN CreatedOn DATETIME(3))
BEGIN
  DELETE f FROM EmpFuel f WHERE f.Emp_Id = EmpId;
  INSERT INTO EmpFuel (Emp_Id, Fuel_Amt, CreatedBy, CreatedOn)
  VALUES (EmpId, IFNULL(FuelAmt, 0), IFNULL(CreatedBy, 0), IFNULL(CreatedOn, NOW(3)));
END //

DELIMITER ;
