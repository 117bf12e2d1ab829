-- =====================================================================================
-- Seed rows of the EMPLOYEE tests (EmployeeTests): own employees and requests (ids 9101+),
-- so other areas' claims never enter these totals. Accounting year (seed.sql):
-- 2026-04-01 .. 2027-03-31.
--   9101 Tara Totals  approved claims in the year: expense 40.00 + petty cash 5.25, fuel 22.50
--   9102 Xena Tabb    expense tab (amounts saved by the test)
--   9103 Cora Rates   category rates and own categories (saved by the test)
--   9104 Nina Nocat   no own categories
--   9105 Owen Outside only claims the totals leave out (pending, declined, deleted line,
--                     before the year)
-- =====================================================================================

INSERT INTO Employees
  (Id, Emp_Code, FirstName, LastName, Email, Branch_Id, Dept_Id, Designation_Id, DOB, DOJ, EmpStatus)
VALUES
  (9101, 'P9101', 'Tara', 'Totals',  'p9101@example.test', 1, 1, 1, '1990-01-01', '2020-01-02', 1),
  (9102, 'P9102', 'Xena', 'Tabb',    'p9102@example.test', 2, 1, 1, '1990-01-01', '2021-02-03', 1),
  (9103, 'P9103', 'Cora', 'Rates',   'p9103@example.test', 1, 1, 1, '1990-01-01', '2020-01-02', 1),
  (9104, 'P9104', 'Nina', 'Nocat',   'p9104@example.test', 1, 1, 1, '1990-01-01', '2020-01-02', 1),
  (9105, 'P9105', 'Owen', 'Outside', 'p9105@example.test', 1, 1, 1, '1990-01-01', '2020-01-02', 1);

INSERT INTO ExpFuelReqMast (Id, Emp_Id, Req_Type, Req_Date, Notes, TotalAmount, Status, CreatedBy, CreatedOn) VALUES
  (9101, 9101, 1, '2026-05-10', 'Approved expense',    40.00, 1, 9101, '2026-05-10 09:00:00'),
  (9102, 9101, 2, '2026-06-01', 'Approved petty cash',  5.25, 1, 9101, '2026-06-01 09:00:00'),
  (9103, 9101, 3, '2026-07-01', 'Approved fuel',       22.50, 1, 9101, '2026-07-01 09:00:00'),
  (9104, 9105, 1, '2026-06-02', 'Pending expense',   1000.00, 0, 9105, '2026-06-02 09:00:00'),
  (9105, 9105, 1, '2026-03-31', 'Last year expense',  700.00, 1, 9105, '2026-03-31 09:00:00'),
  (9106, 9105, 3, '2026-07-01', 'Declined fuel',      300.00, 2, 9105, '2026-07-01 09:00:00'),
  (9107, 9105, 1, '2026-08-01', 'Deleted line only',    0.00, 1, 9105, '2026-08-01 09:00:00');

INSERT INTO ExpItemDetails
  (Id, ExpFuelReqMast_Id, Emp_Id, Descr, Amt, VAT_Amt, Gross_Amt, Category_Id, Pay_Method_Id, ReCharge_To, Exp_Date, IsDeleted, CreatedOn)
VALUES
  (9101, 9101, 9101, 'Train',     40.00, 0, 40.00, 1, 1, 1, '2026-05-10', 0, '2026-05-10 09:00:00'),
  (9102, 9102, 9101, 'Stamps',     5.25, 0,  5.25, 2, 1, 1, '2026-06-01', 0, '2026-06-01 09:00:00'),
  (9103, 9104, 9105, 'Pending', 1000.00, 0, 1000.00, 1, 1, 1, '2026-06-02', 0, '2026-06-02 09:00:00'),
  (9104, 9105, 9105, 'Old year', 700.00, 0, 700.00, 1, 1, 1, '2026-03-31', 0, '2026-03-31 09:00:00'),
  (9105, 9107, 9105, 'Deleted',   80.00, 0, 80.00, 1, 1, 1, '2026-08-01', 1, '2026-08-01 09:00:00');

INSERT INTO FuelDetails
  (Id, ExpFuelReqMast_Id, Emp_Id, Category_Id, Dist_Total, Amt, Travel_Type, Fuel_Date, IsDeleted, CreatedOn)
VALUES
  (9101, 9103, 9101, 4, 50.00,  22.50, 1, '2026-07-01', 0, '2026-07-01 09:00:00'),
  (9102, 9106, 9105, 4, 600.00, 300.00, 1, '2026-07-01', 0, '2026-07-01 09:00:00');
