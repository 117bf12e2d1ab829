-- =====================================================================================
-- Procedures of the program's own missing classes (Notifications.Notification,
-- Organization.Branch, CommonXMLS.CommonXML, Common.clsComman, KZShift.Shift).
-- New SQL: values only as parameters. Parameter names = the SqlParameter names the
-- class sends, without '@'; columns are always alias-qualified (see tables.sql).
--
-- XML shapes for the employee area: CommonXMLS.CommonXML.GetUserBranchXML(userId) and
-- GetUserJobRoleXML(userId) build, from spGetUserBranches / spGetUserJobRoles,
--     <Branches><Id>1</Id><Id>2</Id></Branches>
--     <JobRoles><Id>1</Id></JobRoles>
-- and pass them unchanged as @BranchXML / @JobRoleXML to spGetEmployeesForExp and
-- spGetSWearchEmployeesForExp (written in employee.sql). Shred them in MariaDB with
--     FIND_IN_SET(e.Branch_Id,
--         REPLACE(TRIM(ExtractValue(BranchXML, '/Branches/Id')), ' ', ','))
--     FIND_IN_SET(e.Designation_Id,
--         REPLACE(TRIM(ExtractValue(JobRoleXML, '/JobRoles/Id')), ' ', ','))
-- (ExtractValue returns the Id texts separated by single spaces; an empty list
-- gives '' and matches nothing).
-- =====================================================================================

DELIMITER //

-- Notification.AddNotifications: store one in-app notice (unread).
DROP PROCEDURE IF EXISTS spAddNotifications //
CREATE PROCEDURE spAddNotifications(
  IN ActionUrl  VARCHAR(1000),
  IN Message    TEXT,
  IN FromUserId INT,
  IN ToEmpId    INT,
  IN NotifyType INT,
  IN ModuleName VARCHAR(100),
  IN ExtraText  VARCHAR(500),
  IN CreatedOn  DATETIME(3))
BEGIN
  INSERT INTO Notifications
    (ActionUrl, Message, FromUserId, ToEmpId, NotifyType, ModuleName, ExtraText, CreatedOn, IsRead)
  VALUES
    (IFNULL(ActionUrl, ''), Message, IFNULL(FromUserId, 0), IFNULL(ToEmpId, 0),
     IFNULL(NotifyType, 0), IFNULL(ModuleName, ''), IFNULL(ExtraText, ''),
     IFNULL(CreatedOn, NOW(3)), 0);
END //

-- Branch.PopulateBranchLikewise: branches whose code or name contains the text
-- (every branch for empty/NULL text). EmpId is accepted but does not filter.
DROP PROCEDURE IF EXISTS spPopulateBranchLikewise //
CREATE PROCEDURE spPopulateBranchLikewise(
  IN SearchText VARCHAR(200),
  IN EmpId      INT)
BEGIN
  SELECT b.Id, b.Branch_Code AS BranchCode, b.Branch_Name AS BranchName
  FROM Branch b
  WHERE IFNULL(SearchText, '') = ''
     OR b.Branch_Code LIKE CONCAT('%', SearchText, '%')
     OR b.Branch_Name LIKE CONCAT('%', SearchText, '%')
  ORDER BY b.Branch_Name, b.Id;
END //

-- CommonXML.GetUserBranchXML: ids of the branches the user may see
-- (UserBranchAccess rows; a user with none sees every branch).
DROP PROCEDURE IF EXISTS spGetUserBranches //
CREATE PROCEDURE spGetUserBranches(IN UserId INT)
BEGIN
  IF EXISTS (SELECT 1 FROM UserBranchAccess a WHERE a.User_Id = UserId) THEN
    SELECT b.Id
    FROM Branch b
    WHERE b.Id IN (SELECT a.Branch_Id FROM UserBranchAccess a WHERE a.User_Id = UserId)
    ORDER BY b.Id;
  ELSE
    SELECT b.Id FROM Branch b ORDER BY b.Id;
  END IF;
END //

-- CommonXML.GetUserJobRoleXML: ids of the job roles the user may see
-- (UserJobRoleAccess rows; a user with none sees every job role).
DROP PROCEDURE IF EXISTS spGetUserJobRoles //
CREATE PROCEDURE spGetUserJobRoles(IN UserId INT)
BEGIN
  IF EXISTS (SELECT 1 FROM UserJobRoleAccess a WHERE a.User_Id = UserId) THEN
    SELECT j.Id
    FROM JobRole j
    WHERE j.Id IN (SELECT a.JobRole_Id FROM UserJobRoleAccess a WHERE a.User_Id = UserId)
    ORDER BY j.Id;
  ELSE
    SELECT j.Id FROM JobRole j ORDER BY j.Id;
  END IF;
END //

-- clsComman.GetApprovalFlowStatus: the setting's Status; one row always (0 when the key is unknown).
DROP PROCEDURE IF EXISTS spGetApprovalFlowStatus //
CREATE PROCEDURE spGetApprovalFlowStatus(IN FlowKey VARCHAR(100))
BEGIN
  DECLARE vStatus INT DEFAULT 0;
  SET vStatus = IFNULL((SELECT s.Status FROM ApprovalFlowSetting s
                        WHERE s.FlowKey = FlowKey LIMIT 1), 0);
  SELECT vStatus AS Status;
END //

-- Shift.GetBreakRulesWithAgeGroup: every break rule (all INT columns).
DROP PROCEDURE IF EXISTS spGetBreakRulesWithAgeGroup //
CREATE PROCEDURE spGetBreakRulesWithAgeGroup()
BEGIN
  SELECT r.FromAge, r.ToAge, r.FromEmpHours, r.ToEmpHours, r.UnPaid
  FROM BreakRules r
  ORDER BY r.Id;
END //

DELIMITER ;
