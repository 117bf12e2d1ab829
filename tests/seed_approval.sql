-- =====================================================================================
-- Extra seed rows of the APPROVAL tests (loaded after seed.sql). Job roles and employees
-- of their own, so the rules the approval tests create never touch the chains of the
-- seed roles (Staff, Manager, Finance) that the other areas' flows use.
--  JobRoles  41 Approval Clerk, 42 Approval Lead, 43 Approval Head, 44 Approval Auditor,
--            45 Approval Temp, 46 Approval Trainee, 47 Approval Deputy (no rules yet)
--  Employees 41 E041 Clara Clerk (41, London), 42 E042 Leo Lead (42, Manchester),
--            43 E043 Hana Head (43, London)
-- =====================================================================================

SET NAMES utf8mb4;

INSERT INTO JobRole (Id, RoleName, IgnoreBreak) VALUES
  (41, 'Approval Clerk', 0),
  (42, 'Approval Lead', 0),
  (43, 'Approval Head', 0),
  (44, 'Approval Auditor', 0),
  (45, 'Approval Temp', 0),
  (46, 'Approval Trainee', 0),
  (47, 'Approval Deputy', 0);

INSERT INTO Employees
  (Id, Emp_Code, FirstName, LastName, Email, Branch_Id, Dept_Id, Designation_Id, DOB, DOJ)
VALUES
  (41, 'E041', 'Clara', 'Clerk', 'emp41@example.test', 1, 1, 41, '1990-03-03', '2022-02-01'),
  (42, 'E042', 'Leo',   'Lead',  'emp42@example.test', 2, 1, 42, '1984-09-12', '2017-05-02'),
  (43, 'E043', 'Hana',  'Head',  'emp43@example.test', 1, 2, 43, '1979-12-01', '2012-10-10');
