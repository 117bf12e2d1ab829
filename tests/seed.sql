-- =====================================================================================
-- Base seed data shared by every test area (loaded after db/*.sql). Small on purpose;
-- a test that needs more inserts it itself (through the public classes where it can).
--
--  Branches  1 LON London, 2 MAN Manchester, 3 LDS Leeds
--  JobRoles  1 Staff, 2 Manager, 3 Finance
--  Employees (Id, code, role, branch):
--    1 E001 Alice Admin   Finance(3) London      emp1@example.test  (admin: all tabs)
--    2 E002 Mark Manager  Manager(2) London      emp2@example.test
--    3 E003 Emma Staff    Staff(1)   London      emp3@example.test
--    4 E004 Ethan Staff   Staff(1)   Manchester  emp4@example.test
--    5 E005 Mia Manager   Manager(2) Manchester  emp5@example.test  (sees branch 2 only)
--    6 E006 Eve Young     Staff(1)   Leeds       emp6@example.test  (born 2010: under 18)
--  Approval chain (rules 1..5, one per request type 1,2,3,5,6): requester role Staff(1)
--    -> Manager(2) Priority 2 (acts first), then Finance(3) Priority 1 (completes).
--    Roles Manager(2) and Finance(3) have NO rule as requester: approval tests can
--    create rules for them freely.
--  Categories: expense (Cat_Type 2) 1 Travel, 2 Meals, 3 Accommodation;
--              fuel (Cat_Type 1) 4 Business Mileage, 5 Personal Mileage.
--  Payment methods 1 Cash, 2 Company Card, 3 Personal Card.
--  Accounting year 2026-04-01 .. 2027-03-31 (ExpSettings).
-- =====================================================================================

SET NAMES utf8mb4;

INSERT INTO Branch (Id, Branch_Code, Branch_Name, Visibility_Status) VALUES
  (1, 'LON', 'London', 1),
  (2, 'MAN', 'Manchester', 1),
  (3, 'LDS', 'Leeds', 0);

INSERT INTO JobRole (Id, RoleName, IgnoreBreak) VALUES
  (1, 'Staff', 0),
  (2, 'Manager', 0),
  (3, 'Finance', 1);

INSERT INTO Department (Id, Department) VALUES
  (1, 'Operations'),
  (2, 'Finance');

INSERT INTO Employees
  (Id, Emp_Code, FirstName, LastName, Email, Branch_Id, Dept_Id, Designation_Id,
   DOB, DOJ, DOL, EOLDate, ImageName, EmpStatus, BankName, AccountNo, SortCode, AccountName)
VALUES
  (1, 'E001', 'Alice', 'Admin',   'emp1@example.test', 1, 2, 3, '1980-05-10', '2015-01-05', '1900-01-01', '1900-01-01', '', 1, 'First Bank',  '11111111', '10-20-30', 'A Admin'),
  (2, 'E002', 'Mark',  'Manager', 'emp2@example.test', 1, 1, 2, '1985-07-21', '2018-03-01', '1900-01-01', '1900-01-01', '', 1, 'First Bank',  '22222222', '10-20-30', 'M Manager'),
  (3, 'E003', 'Emma',  'Staff',   'emp3@example.test', 1, 1, 1, '1995-02-14', '2020-06-15', '1900-01-01', '1900-01-01', '', 1, 'Second Bank', '33333333', '40-50-60', 'E Staff'),
  (4, 'E004', 'Ethan', 'Staff',   'emp4@example.test', 2, 1, 1, '1992-11-30', '2021-09-01', '1900-01-01', '1900-01-01', '', 1, '',            '',         '',         ''),
  (5, 'E005', 'Mia',   'Manager', 'emp5@example.test', 2, 1, 2, '1988-04-02', '2019-01-07', '1900-01-01', '1900-01-01', '', 1, '',            '',         '',         ''),
  (6, 'E006', 'Eve',   'Young',   'emp6@example.test', 3, 1, 1, '2010-08-19', '2026-07-01', '1900-01-01', '1900-01-01', '', 1, '',            '',         '',         '');

INSERT INTO UserBranchAccess (User_Id, Branch_Id) VALUES (5, 2);

INSERT INTO TabRights (User_Id, Tab_Name, Key_Code, Module_Id, Access, cAdd, Edit, cDelete, cView) VALUES
  (1, 'Expense', 1, 1, 1, 1, 1, 1, 1);

INSERT INTO ExpReqType (Id, Name) VALUES
  (1, 'Expense'), (2, 'Petty Cash'), (3, 'Fuel'), (4, 'Car Details'), (5, 'BP Number'), (6, 'Credit Card');

INSERT INTO PaymentMethod (Id, PaymentMethod) VALUES
  (1, 'Cash'), (2, 'Company Card'), (3, 'Personal Card');

INSERT INTO ExpCategory (Id, Name, Cat_Type, Pay_Type_Id, CreatedBy, CreatedOn) VALUES
  (1, 'Travel',           2, 1, 1, '2026-01-01 09:00:00'),
  (2, 'Meals',            2, 3, 1, '2026-01-01 09:00:00'),
  (3, 'Accommodation',    2, 2, 1, '2026-01-01 09:00:00'),
  (4, 'Business Mileage', 1, 1, 1, '2026-01-01 09:00:00'),
  (5, 'Personal Mileage', 1, 1, 1, '2026-01-01 09:00:00');

INSERT INTO ExpGLCode (Id, Category_Id, GL_code, Status, CreatedBy, CreatedOn) VALUES
  (1, 1, 'GL6100', 1, 1, '2026-01-01 09:00:00'),
  (2, 2, 'GL6200', 1, 1, '2026-01-01 09:00:00'),
  (3, 3, 'GL6300', 1, 1, '2026-01-01 09:00:00'),
  (4, 4, 'GL6400', 1, 1, '2026-01-01 09:00:00'),
  (5, 5, 'GL6500', 1, 1, '2026-01-01 09:00:00');

INSERT INTO VehicleType (Id, Veh_Type, CreatedBy, CreatedOn) VALUES
  (1, 'Petrol', 1, '2026-01-01 09:00:00'),
  (2, 'Diesel', 1, '2026-01-01 09:00:00'),
  (3, 'Electric', 1, '2026-01-01 09:00:00');

INSERT INTO EngineSize (Id, EngName) VALUES
  (1, 'Up to 1400cc'), (2, '1401cc to 2000cc'), (3, 'Over 2000cc');

INSERT INTO ExpSettings (Business_Fuel_Rate, Personal_Fuel_Rate, FromDate, ToDate) VALUES
  (0.45, 0.25, '2026-04-01', '2027-03-31');

INSERT INTO ExpApprovalRuleMaster (Id, RuleName, Type, CreatedBy, CreatedOn) VALUES
  (1, 'Staff Expense',     1, 1, '2026-01-01 09:00:00'),
  (2, 'Staff Petty Cash',  2, 1, '2026-01-01 09:00:00'),
  (3, 'Staff Fuel',        3, 1, '2026-01-01 09:00:00'),
  (4, 'Staff BP Number',   5, 1, '2026-01-01 09:00:00'),
  (5, 'Staff Credit Card', 6, 1, '2026-01-01 09:00:00');

INSERT INTO ExpApprovalRules (Rule_Id, RequestBy, ApprovedBy, Priority) VALUES
  (1, 1, 2, 2), (1, 1, 3, 1),
  (2, 1, 2, 2), (2, 1, 3, 1),
  (3, 1, 2, 2), (3, 1, 3, 1),
  (4, 1, 2, 2), (4, 1, 3, 1),
  (5, 1, 2, 2), (5, 1, 3, 1);

INSERT INTO ApprovalFlowSetting (FlowKey, Status) VALUES ('ExpenseApproval', 1);

-- Unpaid break minutes: under 18 get 30 after 4.5 h (270 min); adults 20 after 6 h (360 min).
INSERT INTO BreakRules (FromAge, ToAge, FromEmpHours, ToEmpHours, UnPaid) VALUES
  (0,  17,   0,  270,  0),
  (0,  17, 271, 1440, 30),
  (18, 120,  0,  360,  0),
  (18, 120, 361, 1440, 20);

INSERT INTO AttSettings (MBreak_Flag, Holiday_Show_Flag) VALUES (0, 0);
