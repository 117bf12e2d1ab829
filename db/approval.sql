-- =====================================================================================
-- APPROVAL: approval rules (ExpApprovalRuleMaster + ExpApprovalRules + ExpApprovalRuleLog)
-- and the approval-chain look-ups shared by every request type: approver lists, action
-- status, last action, who already acted, status by request, action logs, and the
-- scalar function GetExpApprovalEmpIds.
--
-- Chain (see KEY VALUES in tables.sql): the approvers of a claimant for a request type
-- are the employees whose Designation_Id = ApprovedBy of the rule rows whose RequestBy =
-- the claimant's Designation_Id and whose master Type = the request type. The highest
-- Priority acts first.
--
-- Action log ActionLog (LogType 1 expense/petty cash, 3 fuel, 5 BP number, 6 credit card)
-- holds one row per approver action: 3 approved at that level, 2 declined; 4 and 5 mark a
-- correction. A correction starts a new round: the readers return only the actions after
-- the request's latest correction row in that log (none before any correction is the same
-- as "all rows"), so after a resubmit the chain starts again at the highest Priority
-- (fn_RoundStart, spGetRoundActions, fn_NextPriority). Rows with request id 0
-- (spAddExpActionLog) belong to no request and are never returned by the readers.
-- =====================================================================================

DELIMITER //

-- ----------------------------------------------------------------- chain look-ups

-- Approval chain of claimant vEmpId for request type Type: Emp_Id, Priority, Email
-- (ExpDataHelper.GetApproverEmpList; highest Priority first).
DROP PROCEDURE IF EXISTS spGetAproverEmployees //
CREATE PROCEDURE spGetAproverEmployees(
  IN vEmpId BIGINT,
  IN Type   INT)
BEGIN
  SELECT a.Id AS Emp_Id, d.Priority, a.Email
  FROM Employees c
  JOIN ExpApprovalRules d      ON d.RequestBy = c.Designation_Id
  JOIN ExpApprovalRuleMaster m ON m.Id = d.Rule_Id AND m.Type = Type
  JOIN Employees a             ON a.Designation_Id = d.ApprovedBy
  WHERE c.Id = vEmpId
  ORDER BY d.Priority DESC, a.Id;
END //

-- Same chain as (EmpId, Priority) for the pending grid (ExpDataHelper.GetApprovalList).
DROP PROCEDURE IF EXISTS sp_GetApprovelList //
CREATE PROCEDURE sp_GetApprovelList(
  IN EmpId   BIGINT,
  IN ReqType INT)
BEGIN
  SELECT a.Id AS EmpId, d.Priority
  FROM Employees c
  JOIN ExpApprovalRules d      ON d.RequestBy = c.Designation_Id
  JOIN ExpApprovalRuleMaster m ON m.Id = d.Rule_Id AND m.Type = ReqType
  JOIN Employees a             ON a.Designation_Id = d.ApprovedBy
  WHERE c.Id = EmpId
  ORDER BY d.Priority DESC, a.Id;
END //

-- Approval flag (Exp_Manager.GetExpApprovalFlag, sent as text
-- SELECT [dbo].[GetExpApprovalEmpIds](@EmpId,@UserId,@Type)):
-- 1 when UserId is in the approval chain of claimant EmpId for request type Type, else 0.
DROP FUNCTION IF EXISTS GetExpApprovalEmpIds //
CREATE FUNCTION GetExpApprovalEmpIds(
  EmpId  BIGINT,
  UserId BIGINT,
  Type   INT)
RETURNS INT
READS SQL DATA
BEGIN
  DECLARE vFlag INT DEFAULT 0;
  IF EXISTS (
      SELECT 1
      FROM Employees c
      JOIN ExpApprovalRules d      ON d.RequestBy = c.Designation_Id
      JOIN ExpApprovalRuleMaster m ON m.Id = d.Rule_Id AND m.Type = Type
      JOIN Employees a             ON a.Designation_Id = d.ApprovedBy
      WHERE c.Id = EmpId AND a.Id = UserId) THEN
    SET vFlag = 1;
  END IF;
  RETURN vFlag;
END //

-- Status of one request master (Id, Status).
DROP PROCEDURE IF EXISTS sp_GetStatusByExpFuelId //
CREATE PROCEDURE sp_GetStatusByExpFuelId(
  IN expFuelId BIGINT)
BEGIN
  SELECT r.Id, r.Status
  FROM ExpFuelReqMast r
  WHERE r.Id = expFuelId;
END //

-- ----------------------------------------------------------------- current round

-- Id of request pReqId's latest correction row (4 or 5) in log pLogType, 0 when none: the
-- current round is the rows after it.
DROP FUNCTION IF EXISTS fn_RoundStart //
CREATE FUNCTION fn_RoundStart(pLogType INT, pReqId BIGINT) RETURNS INT
READS SQL DATA
BEGIN
  RETURN IFNULL((SELECT MAX(c.Id) FROM ActionLog c
                 WHERE c.LogType = pLogType AND c.ExpFuelReqMast_Id = pReqId
                   AND c.ActionStatus IN (4, 5)), 0);
END //

-- The current round's actions (ActionBy, ActionStatus) on request pReqId in log pLogType,
-- oldest first, correction rows left out; only approver pBy's unless pAnyone. Request id 0
-- returns nothing.
DROP PROCEDURE IF EXISTS spGetRoundActions //
CREATE PROCEDURE spGetRoundActions(
  IN pLogType INT,
  IN pReqId   BIGINT,
  IN pAnyone  BOOLEAN,
  IN pBy      BIGINT)
BEGIN
  DECLARE vStart INT DEFAULT fn_RoundStart(pLogType, pReqId);
  SELECT l.ActionBy, l.ActionStatus
  FROM ActionLog l
  WHERE l.LogType = pLogType AND l.ExpFuelReqMast_Id = pReqId AND pReqId <> 0
    AND (pAnyone OR l.ActionBy = pBy)
    AND l.ActionStatus NOT IN (4, 5) AND l.Id > vStart
  ORDER BY l.ActionOn, l.Id;
END //

-- The highest Priority level of the chain (rules of request type pType for requester job role
-- pRole) that has no approval (3) in the current round of request pReqId in log pLogType by an
-- employee approving at that level; NULL when every level has approved (or there is no chain).
-- The expense log (1) skips levels whose approving role has no employee, as spAddExpenseDetails
-- always did; fuel (3) and BP number (5) wait for every level.
DROP FUNCTION IF EXISTS fn_NextPriority //
CREATE FUNCTION fn_NextPriority(pLogType INT, pReqId BIGINT, pType INT, pRole INT) RETURNS INT
READS SQL DATA
BEGIN
  DECLARE vStart INT DEFAULT fn_RoundStart(pLogType, pReqId);
  RETURN (SELECT MAX(d.Priority)
          FROM ExpApprovalRules d
          JOIN ExpApprovalRuleMaster m ON m.Id = d.Rule_Id AND m.Type = pType
          WHERE d.RequestBy = pRole
            AND (pLogType <> 1 OR EXISTS (SELECT 1 FROM Employees a WHERE a.Designation_Id = d.ApprovedBy))
            AND NOT EXISTS (
              SELECT 1
              FROM ActionLog l
              JOIN Employees a ON a.Id = l.ActionBy
              JOIN ExpApprovalRules d2 ON d2.ApprovedBy = a.Designation_Id AND d2.RequestBy = pRole
                                      AND d2.Priority = d.Priority
              JOIN ExpApprovalRuleMaster m2 ON m2.Id = d2.Rule_Id AND m2.Type = pType
              WHERE l.LogType = pLogType AND l.ExpFuelReqMast_Id = pReqId
                AND l.ActionStatus = 3 AND l.Id > vStart));
END //

-- Public readers. sp_Get*ActionStatus: actions user EmpId gave on request ExpReqId (the
-- caller keeps the last row's ActionStatus; none = -1). sp_Get*LastActionLog: every action
-- on request ExpId (claimant EmpId); the caller uses the last row, no row = nobody acted yet.
-- sp_GetAll*ByExpFuelId: every action on one request (the same-priority guard of the
-- expense, BP and credit-card flows).

DROP PROCEDURE IF EXISTS sp_GetExpActionStatus //
CREATE PROCEDURE sp_GetExpActionStatus(IN EmpId BIGINT, IN ExpReqId BIGINT)
BEGIN CALL spGetRoundActions(1, ExpReqId, FALSE, EmpId); END //

DROP PROCEDURE IF EXISTS sp_GetFuelActionStatus //
CREATE PROCEDURE sp_GetFuelActionStatus(IN EmpId BIGINT, IN ExpReqId BIGINT)
BEGIN CALL spGetRoundActions(3, ExpReqId, FALSE, EmpId); END //

DROP PROCEDURE IF EXISTS sp_GetBPNoActionStatus //
CREATE PROCEDURE sp_GetBPNoActionStatus(IN EmpId BIGINT, IN ExpReqId BIGINT)
BEGIN CALL spGetRoundActions(5, ExpReqId, FALSE, EmpId); END //

DROP PROCEDURE IF EXISTS sp_GetCreditCardActionStatus //
CREATE PROCEDURE sp_GetCreditCardActionStatus(IN EmpId BIGINT, IN ExpReqId BIGINT)
BEGIN CALL spGetRoundActions(6, ExpReqId, FALSE, EmpId); END //

DROP PROCEDURE IF EXISTS sp_GetExpLastActionLog //
CREATE PROCEDURE sp_GetExpLastActionLog(IN EmpId BIGINT, IN ExpId BIGINT)
BEGIN CALL spGetRoundActions(1, ExpId, TRUE, NULL); END //

DROP PROCEDURE IF EXISTS sp_GetFuelLastActionLog //
CREATE PROCEDURE sp_GetFuelLastActionLog(IN EmpId BIGINT, IN ExpId BIGINT)
BEGIN CALL spGetRoundActions(3, ExpId, TRUE, NULL); END //

DROP PROCEDURE IF EXISTS sp_GetBPNoLastActionLog //
CREATE PROCEDURE sp_GetBPNoLastActionLog(IN EmpId BIGINT, IN ExpId BIGINT)
BEGIN CALL spGetRoundActions(5, ExpId, TRUE, NULL); END //

DROP PROCEDURE IF EXISTS sp_GetCreditCardLastActionLog //
CREATE PROCEDURE sp_GetCreditCardLastActionLog(IN EmpId BIGINT, IN ExpId BIGINT)
BEGIN CALL spGetRoundActions(6, ExpId, TRUE, NULL); END //

DROP PROCEDURE IF EXISTS sp_GetAllExpenseDetActionStatusByExpFuelId //
CREATE PROCEDURE sp_GetAllExpenseDetActionStatusByExpFuelId(IN ExpFuelId BIGINT)
BEGIN CALL spGetRoundActions(1, ExpFuelId, TRUE, NULL); END //

DROP PROCEDURE IF EXISTS sp_GetAllBpNoActionStatusByExpFuelId //
CREATE PROCEDURE sp_GetAllBpNoActionStatusByExpFuelId(IN ExpFuelId BIGINT)
BEGIN CALL spGetRoundActions(5, ExpFuelId, TRUE, NULL); END //

DROP PROCEDURE IF EXISTS sp_GetAllCCDetActionStatusByExpFuelId //
CREATE PROCEDURE sp_GetAllCCDetActionStatusByExpFuelId(IN ExpFuelId BIGINT)
BEGIN CALL spGetRoundActions(6, ExpFuelId, TRUE, NULL); END //

-- Fuel: only the LAST action of the current round (Add_Fuel.setExpJson).
DROP PROCEDURE IF EXISTS sp_GetLastActionStatusByExpFuelId //
CREATE PROCEDURE sp_GetLastActionStatusByExpFuelId(IN ExpFuelId BIGINT)
BEGIN
  SELECT l.ActionBy, l.ActionStatus
  FROM ActionLog l
  WHERE l.LogType = 3 AND l.ExpFuelReqMast_Id = ExpFuelId AND ExpFuelId <> 0
    AND l.ActionStatus NOT IN (4, 5) AND l.Id > fn_RoundStart(3, ExpFuelId)
  ORDER BY l.ActionOn DESC, l.Id DESC
  LIMIT 1;
END //

-- ----------------------------------------------------------------- action-log writers

-- ExpApprovalRule.AddAttActionLog: an expense action-log row for an employee, no request.
DROP PROCEDURE IF EXISTS spAddExpActionLog //
CREATE PROCEDURE spAddExpActionLog(
  IN EmpId        BIGINT,
  IN ActionBy     BIGINT,
  IN ActionOn     DATETIME(3),
  IN ActionStatus TINYINT UNSIGNED)
BEGIN
  INSERT INTO ActionLog (LogType, ExpFuelReqMast_Id, Emp_Id, ActionBy, ActionStatus, ActionOn)
  VALUES (1, 0, IFNULL(EmpId, 0), IFNULL(ActionBy, 0), IFNULL(ActionStatus, 0), IFNULL(ActionOn, NOW(3)));
END //

-- A row of log pLogType for request pReqId (the claimant comes from the request master).
DROP PROCEDURE IF EXISTS spStoreActionLog //
CREATE PROCEDURE spStoreActionLog(
  IN pLogType INT,
  IN pReqId   BIGINT,
  IN pStatus  TINYINT UNSIGNED,
  IN pBy      BIGINT,
  IN pOn      DATETIME(3))
BEGIN
  INSERT INTO ActionLog (LogType, ExpFuelReqMast_Id, Emp_Id, ActionBy, ActionStatus, ActionOn)
  VALUES (pLogType, IFNULL(pReqId, 0),
          IFNULL((SELECT r.Emp_Id FROM ExpFuelReqMast r WHERE r.Id = pReqId), 0),
          IFNULL(pBy, 0), IFNULL(pStatus, 0), IFNULL(pOn, NOW(3)));
END //

-- Expense (StoreExpFuelCorrection sends 4), fuel and BP-number (5 = correction resubmitted) rows.
DROP PROCEDURE IF EXISTS spStoreExpActionLog //
CREATE PROCEDURE spStoreExpActionLog(
  IN ExpFuelReqId BIGINT, IN ReqStatus TINYINT UNSIGNED, IN CreatedBy BIGINT, IN CreatedOn DATETIME(3))
BEGIN CALL spStoreActionLog(1, ExpFuelReqId, ReqStatus, CreatedBy, CreatedOn); END //

DROP PROCEDURE IF EXISTS spStoreFuelActionLog //
CREATE PROCEDURE spStoreFuelActionLog(
  IN ExpFuelReqId BIGINT, IN ReqStatus TINYINT UNSIGNED, IN CreatedBy BIGINT, IN CreatedOn DATETIME(3))
BEGIN CALL spStoreActionLog(3, ExpFuelReqId, ReqStatus, CreatedBy, CreatedOn); END //

DROP PROCEDURE IF EXISTS sp_StoreBpNoActionLog //
CREATE PROCEDURE sp_StoreBpNoActionLog(
  IN ExpFueReqMastId BIGINT, IN ActionStatus TINYINT UNSIGNED, IN ActionBy BIGINT, IN ActionOn DATETIME(3))
BEGIN CALL spStoreActionLog(5, ExpFueReqMastId, ActionStatus, ActionBy, ActionOn); END //

-- ----------------------------------------------------------------- rules: add

DROP PROCEDURE IF EXISTS spAddExpApprovalRuleMaster //
CREATE PROCEDURE spAddExpApprovalRuleMaster(
  IN vRuleName VARCHAR(50),
  IN CrtBy     BIGINT,
  IN CrtOn     DATETIME(3),
  IN Type      INT)
BEGIN
  INSERT INTO ExpApprovalRuleMaster (RuleName, Type, CreatedBy, CreatedOn)
  VALUES (IFNULL(vRuleName, ''), IFNULL(Type, 0), IFNULL(CrtBy, 0), IFNULL(CrtOn, NOW(3)));
END //

-- Id of the rule master with this name and type (the newest when names repeat).
DROP PROCEDURE IF EXISTS spExpGetApprovalruleMasterId //
CREATE PROCEDURE spExpGetApprovalruleMasterId(
  IN vRuleName VARCHAR(50),
  IN Type      INT)
BEGIN
  SELECT m.Id
  FROM ExpApprovalRuleMaster m
  WHERE m.RuleName = vRuleName AND m.Type = Type
  ORDER BY m.Id DESC
  LIMIT 1;
END //

DROP PROCEDURE IF EXISTS spAddExpApproveRules //
CREATE PROCEDURE spAddExpApproveRules(
  IN vRequestBy  BIGINT,
  IN vApprovedBy BIGINT,
  IN vPriority   INT,
  IN vRuleId     BIGINT)
BEGIN
  INSERT INTO ExpApprovalRules (Rule_Id, RequestBy, ApprovedBy, Priority)
  VALUES (IFNULL(vRuleId, 0), IFNULL(vRequestBy, 0), IFNULL(vApprovedBy, 0), IFNULL(vPriority, 0));
END //

-- Id of the rule that already covers this requester role for this request type
-- (no row when none; callers compare it with a rule id).
DROP PROCEDURE IF EXISTS sp_CheckApprovalRulesExitsOrNot //
CREATE PROCEDURE sp_CheckApprovalRulesExitsOrNot(
  IN RequestBy BIGINT,
  IN Type      INT)
BEGIN
  SELECT m.Id
  FROM ExpApprovalRuleMaster m
  JOIN ExpApprovalRules d ON d.Rule_Id = m.Id
  WHERE d.RequestBy = RequestBy AND m.Type = Type
  ORDER BY m.Id
  LIMIT 1;
END //

-- Rows where the job role is a requester / an approver in some rule (HasRows only).
DROP PROCEDURE IF EXISTS spExpCheckRequestBy //
CREATE PROCEDURE spExpCheckRequestBy(
  IN vRequestBy BIGINT)
BEGIN
  SELECT d.Id, d.Rule_Id, d.RequestBy, d.ApprovedBy, d.Priority
  FROM ExpApprovalRules d
  WHERE d.RequestBy = vRequestBy;
END //

DROP PROCEDURE IF EXISTS spExpCheckApprovedBy //
CREATE PROCEDURE spExpCheckApprovedBy(
  IN vApprovedBy BIGINT)
BEGIN
  SELECT d.Id, d.Rule_Id, d.RequestBy, d.ApprovedBy, d.Priority
  FROM ExpApprovalRules d
  WHERE d.ApprovedBy = vApprovedBy;
END //

-- ----------------------------------------------------------------- rules: read

-- Every rule master (UpdatedOn falls back to CreatedOn: the caller converts it).
DROP PROCEDURE IF EXISTS spPopulateExpApprovalRule //
CREATE PROCEDURE spPopulateExpApprovalRule()
BEGIN
  SELECT m.Id, m.RuleName, m.CreatedBy, m.CreatedOn,
         m.UpdatedBy, IFNULL(m.UpdatedOn, m.CreatedOn) AS UpdatedOn, m.Type
  FROM ExpApprovalRuleMaster m
  ORDER BY m.Id;
END //

-- Detail rows of one rule with its master (RuleName, Type) and the approver's role
-- name, highest Priority first.
DROP PROCEDURE IF EXISTS spGetExpRuleDetail //
CREATE PROCEDURE spGetExpRuleDetail(
  IN vRuleId BIGINT)
BEGIN
  SELECT d.Id, d.RequestBy, d.ApprovedBy, d.Priority, d.Rule_Id,
         m.RuleName, IFNULL(j.RoleName, '') AS RoleName, m.Type
  FROM ExpApprovalRules d
  JOIN ExpApprovalRuleMaster m ON m.Id = d.Rule_Id
  LEFT JOIN JobRole j          ON j.Id = d.ApprovedBy
  WHERE d.Rule_Id = vRuleId
  ORDER BY d.Priority DESC, d.Id;
END //

-- Requester role id and name of a rule.
DROP PROCEDURE IF EXISTS spGetExpRuleDetailRequestBy //
CREATE PROCEDURE spGetExpRuleDetailRequestBy(
  IN vRuleId BIGINT)
BEGIN
  SELECT d.RequestBy, IFNULL(j.RoleName, '') AS RoleName
  FROM ExpApprovalRules d
  LEFT JOIN JobRole j ON j.Id = d.RequestBy
  WHERE d.Rule_Id = vRuleId
  ORDER BY d.Id
  LIMIT 1;
END //

-- Grid pages of rule masters (PopulateApprovalRuleSearch). vOrderCol names the sort
-- column (Id, RuleName, Type, CreatedBy, CreatedOn, UpdatedBy, UpdatedOn; anything
-- else sorts by Id); the "Next" pages continue after the cursor id vAttApprId.
-- vLimit <= 0 or NULL means no limit.
DROP PROCEDURE IF EXISTS spGetFirstExpApprRules //
CREATE PROCEDURE spGetFirstExpApprRules(
  IN vOrderCol VARCHAR(50),
  IN vLimit    BIGINT)
BEGIN
  DECLARE vLim BIGINT DEFAULT IF(IFNULL(vLimit, 0) <= 0, 1000000000, vLimit);
  SELECT m.Id, m.RuleName, m.CreatedBy, m.CreatedOn,
         m.UpdatedBy, IFNULL(m.UpdatedOn, m.CreatedOn) AS UpdatedOn, m.Type
  FROM ExpApprovalRuleMaster m
  ORDER BY CASE WHEN vOrderCol = 'RuleName'  THEN m.RuleName END,
           CASE WHEN vOrderCol = 'Type'      THEN m.Type END,
           CASE WHEN vOrderCol = 'CreatedBy' THEN m.CreatedBy END,
           CASE WHEN vOrderCol = 'CreatedOn' THEN m.CreatedOn END,
           CASE WHEN vOrderCol = 'UpdatedBy' THEN m.UpdatedBy END,
           CASE WHEN vOrderCol = 'UpdatedOn' THEN IFNULL(m.UpdatedOn, m.CreatedOn) END,
           m.Id
  LIMIT vLim;
END //

DROP PROCEDURE IF EXISTS spGetNextExpApprRules //
CREATE PROCEDURE spGetNextExpApprRules(
  IN vAttApprId BIGINT,
  IN vOrderCol  VARCHAR(50),
  IN vLimit     BIGINT)
BEGIN
  DECLARE vLim BIGINT DEFAULT IF(IFNULL(vLimit, 0) <= 0, 1000000000, vLimit);
  SELECT m.Id, m.RuleName, m.CreatedBy, m.CreatedOn,
         m.UpdatedBy, IFNULL(m.UpdatedOn, m.CreatedOn) AS UpdatedOn, m.Type
  FROM ExpApprovalRuleMaster m
  WHERE m.Id > IFNULL(vAttApprId, 0)
  ORDER BY CASE WHEN vOrderCol = 'RuleName'  THEN m.RuleName END,
           CASE WHEN vOrderCol = 'Type'      THEN m.Type END,
           CASE WHEN vOrderCol = 'CreatedBy' THEN m.CreatedBy END,
           CASE WHEN vOrderCol = 'CreatedOn' THEN m.CreatedOn END,
           CASE WHEN vOrderCol = 'UpdatedBy' THEN m.UpdatedBy END,
           CASE WHEN vOrderCol = 'UpdatedOn' THEN IFNULL(m.UpdatedOn, m.CreatedOn) END,
           m.Id
  LIMIT vLim;
END //

-- Search pages: rule names containing vSearchString (every rule for empty/NULL text).
DROP PROCEDURE IF EXISTS spSearchFirstExpApprRules //
CREATE PROCEDURE spSearchFirstExpApprRules(
  IN vAttApprId    BIGINT,
  IN vSearchString VARCHAR(50),
  IN vOrderCol     VARCHAR(50),
  IN vLimit        BIGINT)
BEGIN
  DECLARE vLim BIGINT DEFAULT IF(IFNULL(vLimit, 0) <= 0, 1000000000, vLimit);
  SELECT m.Id, m.RuleName, m.CreatedBy, m.CreatedOn,
         m.UpdatedBy, IFNULL(m.UpdatedOn, m.CreatedOn) AS UpdatedOn, m.Type
  FROM ExpApprovalRuleMaster m
  WHERE IFNULL(vSearchString, '') = '' OR m.RuleName LIKE CONCAT('%', vSearchString, '%')
  ORDER BY CASE WHEN vOrderCol = 'RuleName'  THEN m.RuleName END,
           CASE WHEN vOrderCol = 'Type'      THEN m.Type END,
           CASE WHEN vOrderCol = 'CreatedBy' THEN m.CreatedBy END,
           CASE WHEN vOrderCol = 'CreatedOn' THEN m.CreatedOn END,
           CASE WHEN vOrderCol = 'UpdatedBy' THEN m.UpdatedBy END,
           CASE WHEN vOrderCol = 'UpdatedOn' THEN IFNULL(m.UpdatedOn, m.CreatedOn) END,
           m.Id
  LIMIT vLim;
END //

DROP PROCEDURE IF EXISTS spSearchNextExpApprRules //
CREATE PROCEDURE spSearchNextExpApprRules(
  IN vAttApprId    BIGINT,
  IN vSearchString VARCHAR(50),
  IN vOrderCol     VARCHAR(50),
  IN vLimit        BIGINT)
BEGIN
  DECLARE vLim BIGINT DEFAULT IF(IFNULL(vLimit, 0) <= 0, 1000000000, vLimit);
  SELECT m.Id, m.RuleName, m.CreatedBy, m.CreatedOn,
         m.UpdatedBy, IFNULL(m.UpdatedOn, m.CreatedOn) AS UpdatedOn, m.Type
  FROM ExpApprovalRuleMaster m
  WHERE m.Id > IFNULL(vAttApprId, 0)
    AND (IFNULL(vSearchString, '') = '' OR m.RuleName LIKE CONCAT('%', vSearchString, '%'))
  ORDER BY CASE WHEN vOrderCol = 'RuleName'  THEN m.RuleName END,
           CASE WHEN vOrderCol = 'Type'      THEN m.Type END,
           CASE WHEN vOrderCol = 'CreatedBy' THEN m.CreatedBy END,
           CASE WHEN vOrderCol = 'CreatedOn' THEN m.CreatedOn END,
           CASE WHEN vOrderCol = 'UpdatedBy' THEN m.UpdatedBy END,
           CASE WHEN vOrderCol = 'UpdatedOn' THEN IFNULL(m.UpdatedOn, m.CreatedOn) END,
           m.Id
  LIMIT vLim;
END //

-- ----------------------------------------------------------------- rules: edit

DROP PROCEDURE IF EXISTS spUpdateExpApprRuleMaster //
CREATE PROCEDURE spUpdateExpApprRuleMaster(
  IN vRuleId   BIGINT,
  IN vRuleName VARCHAR(50),
  IN UpdtBy    BIGINT,
  IN UpdtOn    DATETIME(3),
  IN Type      INT)
BEGIN
  UPDATE ExpApprovalRuleMaster m
  SET m.RuleName = IFNULL(vRuleName, m.RuleName),
      m.Type = IFNULL(Type, m.Type),
      m.UpdatedBy = UpdtBy,
      m.UpdatedOn = IFNULL(UpdtOn, NOW(3))
  WHERE m.Id = vRuleId;
END //

-- Priority of one detail row (rule, requester, approver).
DROP PROCEDURE IF EXISTS spUpdateExpApprovalRules //
CREATE PROCEDURE spUpdateExpApprovalRules(
  IN vRequestBy  BIGINT,
  IN vApprovedBy BIGINT,
  IN vPriority   INT,
  IN vRuleId     BIGINT)
BEGIN
  UPDATE ExpApprovalRules d
  SET d.Priority = IFNULL(vPriority, 0)
  WHERE d.Rule_Id = vRuleId AND d.RequestBy = vRequestBy AND d.ApprovedBy = vApprovedBy;
END //

-- New requester role on every detail row of a rule.
DROP PROCEDURE IF EXISTS spUpdateExpApprRuleRequestBy //
CREATE PROCEDURE spUpdateExpApprRuleRequestBy(
  IN vRuleId    BIGINT,
  IN vRequestBy BIGINT)
BEGIN
  UPDATE ExpApprovalRules d
  SET d.RequestBy = vRequestBy
  WHERE d.Rule_Id = vRuleId;
END //

-- Audit row of a rule edit (vType "Add Rule", "Priority", "Rule Name", "Request By").
DROP PROCEDURE IF EXISTS spAddExpLogApprovalRules //
CREATE PROCEDURE spAddExpLogApprovalRules(
  IN vOldValue      VARCHAR(50),
  IN vNewValue      VARCHAR(50),
  IN vCreatedBy     BIGINT,
  IN vCreatedOn     DATETIME(3),
  IN vApproveRuleId BIGINT,
  IN vType          VARCHAR(50))
BEGIN
  INSERT INTO ExpApprovalRuleLog (Rule_Id, Log_Type, OldValue, NewValue, CreatedBy, CreatedOn)
  VALUES (IFNULL(vApproveRuleId, 0), IFNULL(vType, ''), vOldValue, vNewValue,
          IFNULL(vCreatedBy, 0), IFNULL(vCreatedOn, NOW(3)));
END //

-- ----------------------------------------------------------------- rules: delete

DROP PROCEDURE IF EXISTS spDeleteExpApprovalRuleMaster //
CREATE PROCEDURE spDeleteExpApprovalRuleMaster(
  IN vId BIGINT)
BEGIN
  DELETE m FROM ExpApprovalRuleMaster m WHERE m.Id = vId;
END //

DROP PROCEDURE IF EXISTS spDeleteExpApprovalDetails //
CREATE PROCEDURE spDeleteExpApprovalDetails(
  IN vRuleId BIGINT)
BEGIN
  DELETE d FROM ExpApprovalRules d WHERE d.Rule_Id = vRuleId;
END //

-- One detail row (rule, requester, approver).
DROP PROCEDURE IF EXISTS spDeleteExpApprovalRules //
CREATE PROCEDURE spDeleteExpApprovalRules(
  IN vRuleId     BIGINT,
  IN vRequestBy  BIGINT,
  IN vApprovedBy BIGINT)
BEGIN
  DELETE d FROM ExpApprovalRules d
  WHERE d.Rule_Id = vRuleId AND d.RequestBy = vRequestBy AND d.ApprovedBy = vApprovedBy;
END //

-- Called after an approver was removed from a rule, with the approver role id only:
-- removes that role's detail rows left without a rule master. Rows of other rules stay
-- (a role approves in many rules).
DROP PROCEDURE IF EXISTS spDeleteExpApprovedBy //
CREATE PROCEDURE spDeleteExpApprovedBy(
  IN vApprovedBy BIGINT)
BEGIN
  DELETE d FROM ExpApprovalRules d
  WHERE d.ApprovedBy = vApprovedBy
    AND NOT EXISTS (SELECT 1 FROM ExpApprovalRuleMaster m WHERE m.Id = d.Rule_Id);
END //

DELIMITER ;
