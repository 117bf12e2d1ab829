-- =====================================================================================
-- Seed rows of the ATTENDANCE tests (AttendanceTests): own branch, shift, employees, shift
-- time records, breaks and IQX shift numbers (ids 9301+), dated March-April 2032.
-- Break rules (tests/seed.sql): age 0-17 → 30 unpaid minutes from 271 worked minutes,
-- age 18+ → 20 from 361. Ages are measured from today: 9301/9303/9304 born 1980 (adults),
-- 9302 born 2020 (a minor until 2038).
--   T1 9301 2032-03-01 09:00-17:00 (480 min), breaks 10 + 15 min (25 > rule 20)
--      9301 2032-03-02 480 min, break 10 (rule 20 wins)
--      9301 2032-03-03 09:00-14:00 (300 min), break 10 (adult rule 0 → 10)
--      9302 2032-03-03 300 min, break 10 (minor rule 30 wins)
--   T2 branch 9301: 9303 2032-04-01 09:00-17:00 break 30, IQX shift 930101
--                   9304 2032-04-01 08:00-14:00 no break, IQX shift 930102
--                   9304 2032-04-02 08:00-14:00, IQX shift 930103 already uploaded
--                   9303 2032-04-10 09:00-13:00 no break, IQX shift 930104
-- =====================================================================================

INSERT INTO Branch (Id, Branch_Code, Branch_Name, Visibility_Status) VALUES
  (9301, 'ATT', 'Attendance Branch', 1);

INSERT INTO Shift (Id, ShiftName, InTime, OutTime, PlusDay, Branch_Id) VALUES
  (9301, 'Day', '09:00', '17:00', 0, 9301);

INSERT INTO Employees
  (Id, Emp_Code, FirstName, LastName, Email, Branch_Id, Dept_Id, Designation_Id, DOB, DOJ, EmpStatus)
VALUES
  (9301, 'A9301', 'Ada',  'Adult', 'a9301@example.test', 9301, 1, 1, '1980-05-05', '2020-01-02', 1),
  (9302, 'A9302', 'Milo', 'Minor', 'a9302@example.test', 9301, 1, 1, '2020-01-01', '2031-01-02', 1),
  (9303, 'A9303', 'Ivy',  'Iqx',   'a9303@example.test', 9301, 1, 1, '1980-05-05', '2020-01-02', 1),
  (9304, 'A9304', 'Ike',  'Iqx',   'a9304@example.test', 9301, 1, 1, '1980-05-05', '2020-01-02', 1);

INSERT INTO AttendanceRegister (Id, Employee_ID, Attendance_Date, AttStatus, Branch_Id) VALUES
  (9301, 9301, '2032-03-01', 1, 9301);

INSERT INTO ShiftTimeRecord
  (Id, EmployeeId, Shift_Date, InTime, OutTime, RInTime, ROutTime, ShiftId, Branch_Id, JobRole_Id)
VALUES
  (9301, 9301, '2032-03-01', '2032-03-01 08:58', '2032-03-01 17:03', '2032-03-01 09:00', '2032-03-01 17:00', 9301, 9301, 1),
  (9302, 9301, '2032-03-02', '2032-03-02 09:00', '2032-03-02 17:00', '2032-03-02 09:00', '2032-03-02 17:00', 9301, 9301, 1),
  (9303, 9301, '2032-03-03', '2032-03-03 09:00', '2032-03-03 14:00', '2032-03-03 09:00', '2032-03-03 14:00', 9301, 9301, 1),
  (9304, 9302, '2032-03-03', '2032-03-03 09:00', '2032-03-03 14:00', '2032-03-03 09:00', '2032-03-03 14:00', 9301, 9301, 1),
  (9311, 9303, '2032-04-01', '2032-04-01 09:00', '2032-04-01 17:00', '2032-04-01 09:00', '2032-04-01 17:00', 9301, 9301, 1),
  (9312, 9304, '2032-04-01', '2032-04-01 08:00', '2032-04-01 14:00', '2032-04-01 08:00', '2032-04-01 14:00', 9301, 9301, 1),
  (9313, 9304, '2032-04-02', '2032-04-02 08:00', '2032-04-02 14:00', '2032-04-02 08:00', '2032-04-02 14:00', 9301, 9301, 1),
  (9314, 9303, '2032-04-10', '2032-04-10 09:00', '2032-04-10 13:00', '2032-04-10 09:00', '2032-04-10 13:00', 9301, 9301, 1);

INSERT INTO ShiftBreakRecord (Id, ShTr_Id, BreakOut, BreakIn) VALUES
  (9301, 9301, '2032-03-01 12:00', '2032-03-01 12:10'),
  (9302, 9301, '2032-03-01 15:00', '2032-03-01 15:15'),
  (9303, 9302, '2032-03-02 12:00', '2032-03-02 12:10'),
  (9304, 9303, '2032-03-03 11:00', '2032-03-03 11:10'),
  (9305, 9304, '2032-03-03 11:00', '2032-03-03 11:10'),
  (9311, 9311, '2032-04-01 12:00', '2032-04-01 12:30');

INSERT INTO IQXShift (Id, Emp_Id, Shift_Date, IQX_Shift_Id, Upload_Flag, UploadedOn) VALUES
  (9301, 9303, '2032-04-01', 930101, 0, NULL),
  (9302, 9304, '2032-04-01', 930102, 0, NULL),
  (9303, 9304, '2032-04-02', 930103, 1, '2032-04-03 06:00'),
  (9304, 9303, '2032-04-10', 930104, 0, NULL);
