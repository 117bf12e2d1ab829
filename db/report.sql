-- =====================================================================================
-- REPORT area: the finance Excel export (Exp_Manager.ExpenseExcelReport).
-- Parameter names = the SqlParameter names without '@'; columns always alias-qualified.
-- =====================================================================================

DELIMITER //

-- The employee's BP number(s), oldest first; the export keeps the last row.
DROP PROCEDURE IF EXISTS GetNumberByEid //
CREATE PROCEDURE GetNumberByEid(IN empId BIGINT)
BEGIN
  SELECT n.Number
  FROM EmpBPNumber n
  WHERE n.Emp_Id = empId
  ORDER BY n.Id;
END //

-- The request masters (every type) dated from fDate through tDate, oldest first.
DROP PROCEDURE IF EXISTS sp_GetExpFuelReqDetailByDate //
CREATE PROCEDURE sp_GetExpFuelReqDetailByDate(IN fDate DATETIME(3), IN tDate DATETIME(3))
BEGIN
  SELECT m.Id AS ExpFuelReqId, m.Emp_Id AS EmpId, m.Req_Date AS Date, m.Req_Type, m.CreatedOn
  FROM ExpFuelReqMast m
  WHERE m.Req_Date >= fDate AND m.Req_Date <= tDate
  ORDER BY m.Req_Date, m.Id;
END //

DELIMITER ;
