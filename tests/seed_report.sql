-- =====================================================================================
-- Seed rows of the REPORT tests (ReportTests): own branch, employee and requests (ids 9201+)
-- dated May-June 2031, a range no other area uses.
--   9201 expense claim 2031-05-15, two lines (net 100.00 + VAT 20.00 = 120.00; net 30.00, no VAT)
--   9202 expense claim 2031-06-15 (outside the 2031-05 range of the test)
-- =====================================================================================

INSERT INTO Branch (Id, Branch_Code, Branch_Name, Visibility_Status) VALUES
  (9201, 'RPT', 'Report Branch', 1);

INSERT INTO ExpBranchDimension (Branch_Id, Area_Code, Region_Code, CreatedBy, CreatedOn) VALUES
  (9201, 'AR77', 'RG55', 1, '2031-01-01 09:00:00');

INSERT INTO Employees
  (Id, Emp_Code, FirstName, LastName, Email, Branch_Id, Dept_Id, Designation_Id, DOB, DOJ, EmpStatus)
VALUES
  (9201, 'P9201', 'Rory', 'Report', 'p9201@example.test', 9201, 1, 1, '1990-01-01', '2020-01-02', 1);

INSERT INTO EmpBPNumber (Emp_Id, Number, CreatedBy, CreatedOn) VALUES
  (9201, 'BP-OLD', 1, '2030-01-01 09:00:00'),
  (9201, 'BP9201', 1, '2031-01-01 09:00:00');

INSERT INTO ExpFuelReqMast (Id, Emp_Id, Req_Type, Req_Date, Notes, TotalAmount, Status, CreatedBy, CreatedOn) VALUES
  (9201, 9201, 1, '2031-05-15', 'Report claim', 130.00, 1, 9201, '2031-05-16 10:00:00'),
  (9202, 9201, 1, '2031-06-15', 'Later claim',   55.00, 1, 9201, '2031-06-16 10:00:00');

INSERT INTO ExpItemDetails
  (Id, ExpFuelReqMast_Id, Emp_Id, Descr, Amt, VAT_Amt, Gross_Amt, Vat_Nil, Category_Id, Pay_Method_Id, ReCharge_To, Exp_Date, IsDeleted, CreatedOn)
VALUES
  (9201, 9201, 9201, 'Hotel', 100.00, 20.00, 120.00, 0, 3, 1, 9201, '2031-05-15', 0, '2031-05-16 10:00:00'),
  (9202, 9201, 9201, 'Taxi',   30.00,  0.00,  30.00, 1, 1, 1, 9201, '2031-05-15', 0, '2031-05-16 10:00:00'),
  (9203, 9202, 9201, 'Lunch',  55.00,  0.00,  55.00, 1, 2, 1, 9201, '2031-06-15', 0, '2031-06-16 10:00:00');
