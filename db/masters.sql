-- =====================================================================================
-- MASTERS: expense and fuel categories, payment methods, GL codes, vehicle types, request
-- types, branch dimensions and branch lists.
-- Conventions of tables.sql: parameter names = the SqlParameter names without '@', columns
-- always alias-qualified, result columns named as the callers read them.
--
-- Rules shared by the grids here:
--  * Paging: pages count from 0 (GetExpMasters asks for page 0 to get the first 100 rows);
--    a page is rows [PageNo * Limit, PageNo * Limit + Limit). Grids list newest id first.
--  * Search ("SFirst" procedures): the text is matched anywhere (LIKE %text%) in the names
--    and codes shown by the grid; NULL or '' matches every row.
--  * A category's GL code is its ExpGLCode row with the highest Id (GLID 0 / GLCode ''
--    when it has none). Cat_Type 2 = expense, 1 = fuel.
--  * Names are stored as sent; a NULL name (absent from the caller's JSON) is refused by
--    the NOT NULL column, so the caller gets a SqlException.
-- =====================================================================================

DELIMITER //

-- ---------------------------------------------------------------- categories

-- One page of categories of one type, with GL row, payment method, creator and updater.
DROP PROCEDURE IF EXISTS spGetExpCategory //
CREATE PROCEDURE spGetExpCategory(IN pLimit BIGINT, IN pPageNo BIGINT, IN catType BIGINT)
BEGIN
  DECLARE vLimit BIGINT DEFAULT IFNULL(pLimit, 0);
  DECLARE vOffset BIGINT DEFAULT IFNULL(pPageNo, 0) * IFNULL(pLimit, 0);
  SELECT c.Id, c.Name, IFNULL(g.Id, 0) AS GLID, IFNULL(g.GL_code, '') AS GLCode,
         c.Pay_Type_Id AS PayId, IFNULL(p.PaymentMethod, '') AS PaymentMethod,
         IFNULL(cr.FirstName, '') AS FirstName, IFNULL(cr.LastName, '') AS LastName, c.CreatedOn,
         up.FirstName AS UpFirstName, up.LastName AS UpLastName, c.UpdatedOn
  FROM ExpCategory c
  LEFT JOIN ExpGLCode g ON g.Id = (SELECT MAX(g2.Id) FROM ExpGLCode g2 WHERE g2.Category_Id = c.Id)
  LEFT JOIN PaymentMethod p ON p.Id = c.Pay_Type_Id
  LEFT JOIN Employees cr ON cr.Id = c.CreatedBy
  LEFT JOIN Employees up ON up.Id = c.UpdatedBy
  WHERE c.Cat_Type = catType
  ORDER BY c.Id DESC
  LIMIT vLimit OFFSET vOffset;
END //

-- As spGetExpCategory, filtered by SearchString (category name, GL code or payment method).
DROP PROCEDURE IF EXISTS spGetSearchExpCategory //
CREATE PROCEDURE spGetSearchExpCategory(IN pLimit BIGINT, IN pPageNo BIGINT,
  IN SearchString VARCHAR(50), IN catType TINYINT UNSIGNED)
BEGIN
  DECLARE vLimit BIGINT DEFAULT IFNULL(pLimit, 0);
  DECLARE vOffset BIGINT DEFAULT IFNULL(pPageNo, 0) * IFNULL(pLimit, 0);
  DECLARE vLike VARCHAR(60) DEFAULT CONCAT('%', IFNULL(SearchString, ''), '%');
  SELECT c.Id, c.Name, IFNULL(g.Id, 0) AS GLID, IFNULL(g.GL_code, '') AS GLCode,
         c.Pay_Type_Id AS PayId, IFNULL(p.PaymentMethod, '') AS PaymentMethod,
         IFNULL(cr.FirstName, '') AS FirstName, IFNULL(cr.LastName, '') AS LastName, c.CreatedOn,
         up.FirstName AS UpFirstName, up.LastName AS UpLastName, c.UpdatedOn
  FROM ExpCategory c
  LEFT JOIN ExpGLCode g ON g.Id = (SELECT MAX(g2.Id) FROM ExpGLCode g2 WHERE g2.Category_Id = c.Id)
  LEFT JOIN PaymentMethod p ON p.Id = c.Pay_Type_Id
  LEFT JOIN Employees cr ON cr.Id = c.CreatedBy
  LEFT JOIN Employees up ON up.Id = c.UpdatedBy
  WHERE c.Cat_Type = catType
    AND (c.Name LIKE vLike OR IFNULL(g.GL_code, '') LIKE vLike OR IFNULL(p.PaymentMethod, '') LIKE vLike)
  ORDER BY c.Id DESC
  LIMIT vLimit OFFSET vOffset;
END //

-- Adds a category of type catType with its payment method and, when given, its GL code.
DROP PROCEDURE IF EXISTS spStoreExpCategory //
CREATE PROCEDURE spStoreExpCategory(IN CategoryName VARCHAR(200), IN CreatedBy BIGINT,
  IN CreatedOn DATETIME(3), IN glCode VARCHAR(100), IN payId BIGINT, IN catType BIGINT)
BEGIN
  DECLARE vCatId INT;
  INSERT INTO ExpCategory (Name, Cat_Type, Pay_Type_Id, CreatedBy, CreatedOn)
  VALUES (CategoryName, IFNULL(catType, 0), IFNULL(payId, 0), IFNULL(CreatedBy, 0), IFNULL(CreatedOn, NOW(3)));
  SET vCatId = LAST_INSERT_ID();
  IF IFNULL(glCode, '') <> '' THEN
    INSERT INTO ExpGLCode (Category_Id, GL_code, Status, CreatedBy, CreatedOn)
    VALUES (vCatId, glCode, 1, IFNULL(CreatedBy, 0), IFNULL(CreatedOn, NOW(3)));
  END IF;
END //

-- Updates a category's name, payment method and type (type 0 keeps the stored type) and its
-- GL code: the row glId when given, else a new GL row when a code is given.
DROP PROCEDURE IF EXISTS spUpdateExpCateGory //
CREATE PROCEDURE spUpdateExpCateGory(IN CateId BIGINT, IN CateName VARCHAR(200),
  IN UpdatedBy BIGINT, IN UpdatedOn DATETIME(3), IN glId BIGINT, IN glCode VARCHAR(100),
  IN PayId BIGINT, IN catType TINYINT UNSIGNED)
BEGIN
  UPDATE ExpCategory c
  SET c.Name = CateName, c.Pay_Type_Id = IFNULL(PayId, 0),
      c.Cat_Type = IFNULL(NULLIF(catType, 0), c.Cat_Type),
      c.UpdatedBy = UpdatedBy, c.UpdatedOn = IFNULL(UpdatedOn, NOW(3))
  WHERE c.Id = CateId;
  IF IFNULL(glId, 0) > 0 THEN
    UPDATE ExpGLCode g
    SET g.GL_code = IFNULL(glCode, ''), g.UpdatedBy = UpdatedBy, g.UpdatedOn = IFNULL(UpdatedOn, NOW(3))
    WHERE g.Id = glId;
  ELSEIF IFNULL(glCode, '') <> '' THEN
    INSERT INTO ExpGLCode (Category_Id, GL_code, Status, CreatedBy, CreatedOn)
    VALUES (CateId, glCode, 1, IFNULL(UpdatedBy, 0), IFNULL(UpdatedOn, NOW(3)));
  END IF;
END //

-- Deletes a category (expense or fuel, despite the name) and its GL codes.
DROP PROCEDURE IF EXISTS spDelEmpCatMaster //
CREATE PROCEDURE spDelEmpCatMaster(IN vEmpCatId BIGINT)
BEGIN
  DELETE g FROM ExpGLCode g WHERE g.Category_Id = vEmpCatId;
  DELETE c FROM ExpCategory c WHERE c.Id = vEmpCatId;
END //

-- Category / payment-method pairs; a 0 (or NULL) id or type does not filter.
DROP PROCEDURE IF EXISTS spGetCatAndPayById //
CREATE PROCEDURE spGetCatAndPayById(IN catId BIGINT, IN payId BIGINT, IN catType TINYINT UNSIGNED)
BEGIN
  SELECT c.Id AS Category_Id, c.Name, c.Pay_Type_Id, IFNULL(p.PaymentMethod, '') AS PaymentMethod
  FROM ExpCategory c
  LEFT JOIN PaymentMethod p ON p.Id = c.Pay_Type_Id
  WHERE (IFNULL(catId, 0) = 0 OR c.Id = catId)
    AND (IFNULL(payId, 0) = 0 OR c.Pay_Type_Id = payId)
    AND (IFNULL(catType, 0) = 0 OR c.Cat_Type = catType)
  ORDER BY c.Name, c.Id;
END //

-- All payment methods.
DROP PROCEDURE IF EXISTS spGetPaymentMethod //
CREATE PROCEDURE spGetPaymentMethod()
BEGIN
  SELECT p.Id, p.PaymentMethod FROM PaymentMethod p ORDER BY p.Id;
END //

-- ---------------------------------------------------------------- fuel categories (Cat_Type 1)

DROP PROCEDURE IF EXISTS spGetFuelCategory //
CREATE PROCEDURE spGetFuelCategory(IN pLimit BIGINT, IN pPageNo BIGINT)
BEGIN
  DECLARE vLimit BIGINT DEFAULT IFNULL(pLimit, 0);
  DECLARE vOffset BIGINT DEFAULT IFNULL(pPageNo, 0) * IFNULL(pLimit, 0);
  SELECT c.Id, c.Name,
         IFNULL(cr.FirstName, '') AS FirstName, IFNULL(cr.LastName, '') AS LastName, c.CreatedOn,
         up.FirstName AS UpFirstName, up.LastName AS UpLastName, c.UpdatedOn
  FROM ExpCategory c
  LEFT JOIN Employees cr ON cr.Id = c.CreatedBy
  LEFT JOIN Employees up ON up.Id = c.UpdatedBy
  WHERE c.Cat_Type = 1
  ORDER BY c.Id DESC
  LIMIT vLimit OFFSET vOffset;
END //

DROP PROCEDURE IF EXISTS spGetSearchFuelCategory //
CREATE PROCEDURE spGetSearchFuelCategory(IN pLimit BIGINT, IN pPageNo BIGINT, IN SearchString VARCHAR(50))
BEGIN
  DECLARE vLimit BIGINT DEFAULT IFNULL(pLimit, 0);
  DECLARE vOffset BIGINT DEFAULT IFNULL(pPageNo, 0) * IFNULL(pLimit, 0);
  SELECT c.Id, c.Name,
         IFNULL(cr.FirstName, '') AS FirstName, IFNULL(cr.LastName, '') AS LastName, c.CreatedOn,
         up.FirstName AS UpFirstName, up.LastName AS UpLastName, c.UpdatedOn
  FROM ExpCategory c
  LEFT JOIN Employees cr ON cr.Id = c.CreatedBy
  LEFT JOIN Employees up ON up.Id = c.UpdatedBy
  WHERE c.Cat_Type = 1 AND c.Name LIKE CONCAT('%', IFNULL(SearchString, ''), '%')
  ORDER BY c.Id DESC
  LIMIT vLimit OFFSET vOffset;
END //

DROP PROCEDURE IF EXISTS spStoreFuelCategory //
CREATE PROCEDURE spStoreFuelCategory(IN CategoryName VARCHAR(200), IN CreatedBy BIGINT, IN CreatedOn DATETIME(3))
BEGIN
  INSERT INTO ExpCategory (Name, Cat_Type, Pay_Type_Id, CreatedBy, CreatedOn)
  VALUES (CategoryName, 1, 0, IFNULL(CreatedBy, 0), IFNULL(CreatedOn, NOW(3)));
END //

DROP PROCEDURE IF EXISTS spUpdateFuelCateGory //
CREATE PROCEDURE spUpdateFuelCateGory(IN CateId BIGINT, IN CateName VARCHAR(200),
  IN UpdatedBy BIGINT, IN UpdatedOn DATETIME(3))
BEGIN
  UPDATE ExpCategory c
  SET c.Name = CateName, c.UpdatedBy = UpdatedBy, c.UpdatedOn = IFNULL(UpdatedOn, NOW(3))
  WHERE c.Id = CateId;
END //

-- ---------------------------------------------------------------- GL codes

-- One page of GL codes with their category (the helper re-sorts the page by GLiD DESC).
DROP PROCEDURE IF EXISTS spGetFirstExpGLCodeMaster //
CREATE PROCEDURE spGetFirstExpGLCodeMaster(IN pPageNo BIGINT, IN vLimit BIGINT)
BEGIN
  DECLARE lLimit BIGINT DEFAULT IFNULL(vLimit, 0);
  DECLARE lOffset BIGINT DEFAULT IFNULL(pPageNo, 0) * IFNULL(vLimit, 0);
  SELECT g.Id AS GLiD, g.Category_Id AS CatId, c.Name AS CatName, g.GL_code, g.Status
  FROM ExpGLCode g
  JOIN ExpCategory c ON c.Id = g.Category_Id
  ORDER BY g.Id DESC
  LIMIT lLimit OFFSET lOffset;
END //

-- As spGetFirstExpGLCodeMaster, filtered by vSearchString (GL code or category name).
DROP PROCEDURE IF EXISTS spSearchFirstExpGLCodeMaster //
CREATE PROCEDURE spSearchFirstExpGLCodeMaster(IN vSearchString VARCHAR(50), IN pPageNo BIGINT, IN vLimit BIGINT)
BEGIN
  DECLARE lLimit BIGINT DEFAULT IFNULL(vLimit, 0);
  DECLARE lOffset BIGINT DEFAULT IFNULL(pPageNo, 0) * IFNULL(vLimit, 0);
  DECLARE vLike VARCHAR(60) DEFAULT CONCAT('%', IFNULL(vSearchString, ''), '%');
  SELECT g.Id AS GLiD, g.Category_Id AS CatId, c.Name AS CatName, g.GL_code, g.Status
  FROM ExpGLCode g
  JOIN ExpCategory c ON c.Id = g.Category_Id
  WHERE g.GL_code LIKE vLike OR c.Name LIKE vLike
  ORDER BY g.Id DESC
  LIMIT lLimit OFFSET lOffset;
END //

DROP PROCEDURE IF EXISTS spStoreExpGLCode //
CREATE PROCEDURE spStoreExpGLCode(IN CategoryId BIGINT, IN glCode VARCHAR(100),
  IN CreatedBy BIGINT, IN CreatedOn DATETIME(3))
BEGIN
  INSERT INTO ExpGLCode (Category_Id, GL_code, Status, CreatedBy, CreatedOn)
  VALUES (IFNULL(CategoryId, 0), glCode, 1, IFNULL(CreatedBy, 0), IFNULL(CreatedOn, NOW(3)));
END //

DROP PROCEDURE IF EXISTS spUpdateExpGLCode //
CREATE PROCEDURE spUpdateExpGLCode(IN GLId BIGINT, IN CateId BIGINT, IN gLcode VARCHAR(100),
  IN UpdatedBy BIGINT, IN UpdatedOn DATETIME(3))
BEGIN
  UPDATE ExpGLCode g
  SET g.Category_Id = IFNULL(CateId, 0), g.GL_code = gLcode,
      g.UpdatedBy = UpdatedBy, g.UpdatedOn = IFNULL(UpdatedOn, NOW(3))
  WHERE g.Id = GLId;
END //

DROP PROCEDURE IF EXISTS spDelExpGLCodeMaster //
CREATE PROCEDURE spDelExpGLCodeMaster(IN vExpGLcodeId BIGINT)
BEGIN
  DELETE g FROM ExpGLCode g WHERE g.Id = vExpGLcodeId;
END //

-- ---------------------------------------------------------------- vehicle types

DROP PROCEDURE IF EXISTS spGetVehType //
CREATE PROCEDURE spGetVehType(IN pLimit BIGINT, IN pPageNo BIGINT)
BEGIN
  DECLARE vLimit BIGINT DEFAULT IFNULL(pLimit, 0);
  DECLARE vOffset BIGINT DEFAULT IFNULL(pPageNo, 0) * IFNULL(pLimit, 0);
  SELECT v.Id, v.Veh_Type,
         IFNULL(cr.FirstName, '') AS FirstName, IFNULL(cr.LastName, '') AS LastName, v.CreatedOn,
         up.FirstName AS UFirstName, up.LastName AS ULastName, v.UpdatedOn
  FROM VehicleType v
  LEFT JOIN Employees cr ON cr.Id = v.CreatedBy
  LEFT JOIN Employees up ON up.Id = v.UpdatedBy
  ORDER BY v.Id DESC
  LIMIT vLimit OFFSET vOffset;
END //

DROP PROCEDURE IF EXISTS spGetSearchVehType //
CREATE PROCEDURE spGetSearchVehType(IN pLimit BIGINT, IN pPageNo BIGINT, IN SearchString VARCHAR(50))
BEGIN
  DECLARE vLimit BIGINT DEFAULT IFNULL(pLimit, 0);
  DECLARE vOffset BIGINT DEFAULT IFNULL(pPageNo, 0) * IFNULL(pLimit, 0);
  SELECT v.Id, v.Veh_Type,
         IFNULL(cr.FirstName, '') AS FirstName, IFNULL(cr.LastName, '') AS LastName, v.CreatedOn,
         up.FirstName AS UFirstName, up.LastName AS ULastName, v.UpdatedOn
  FROM VehicleType v
  LEFT JOIN Employees cr ON cr.Id = v.CreatedBy
  LEFT JOIN Employees up ON up.Id = v.UpdatedBy
  WHERE v.Veh_Type LIKE CONCAT('%', IFNULL(SearchString, ''), '%')
  ORDER BY v.Id DESC
  LIMIT vLimit OFFSET vOffset;
END //

-- The vehicle (fuel) type list of the fuel form.
DROP PROCEDURE IF EXISTS spGetVehicleTypes //
CREATE PROCEDURE spGetVehicleTypes()
BEGIN
  SELECT v.Id, v.Veh_Type AS Name FROM VehicleType v ORDER BY v.Id;
END //

DROP PROCEDURE IF EXISTS spStoreVehType //
CREATE PROCEDURE spStoreVehType(IN VehType VARCHAR(100), IN CreatedBy BIGINT, IN CreatedOn DATETIME(3))
BEGIN
  INSERT INTO VehicleType (Veh_Type, CreatedBy, CreatedOn)
  VALUES (VehType, IFNULL(CreatedBy, 0), IFNULL(CreatedOn, NOW(3)));
END //

DROP PROCEDURE IF EXISTS spUpdateVehType //
CREATE PROCEDURE spUpdateVehType(IN VehTypeId BIGINT, IN VehType VARCHAR(100),
  IN Updatedby BIGINT, IN UpdatedOn DATETIME(3))
BEGIN
  UPDATE VehicleType v
  SET v.Veh_Type = VehType, v.UpdatedBy = Updatedby, v.UpdatedOn = IFNULL(UpdatedOn, NOW(3))
  WHERE v.Id = VehTypeId;
END //

-- ---------------------------------------------------------------- request types

DROP PROCEDURE IF EXISTS sp_GetReqTypeMaster //
CREATE PROCEDURE sp_GetReqTypeMaster()
BEGIN
  SELECT r.Id AS id, r.Name FROM ExpReqType r ORDER BY r.Id;
END //

-- ---------------------------------------------------------------- branches and branch dimensions

-- Branches an employee may pick (UserBranchAccess rows; none = every branch).
DROP PROCEDURE IF EXISTS sp_BranchByEmpId //
CREATE PROCEDURE sp_BranchByEmpId(IN EmpId BIGINT)
BEGIN
  IF EXISTS (SELECT 1 FROM UserBranchAccess a WHERE a.User_Id = EmpId) THEN
    SELECT b.Id, b.Branch_Name, b.Branch_Code
    FROM Branch b
    WHERE b.Id IN (SELECT a.Branch_Id FROM UserBranchAccess a WHERE a.User_Id = EmpId)
    ORDER BY b.Branch_Name, b.Id;
  ELSE
    SELECT b.Id, b.Branch_Name, b.Branch_Code FROM Branch b ORDER BY b.Branch_Name, b.Id;
  END IF;
END //

-- Branches that already have a dimension row (one row per branch).
DROP PROCEDURE IF EXISTS sp_GetExpBranchDimBranchData //
CREATE PROCEDURE sp_GetExpBranchDimBranchData()
BEGIN
  SELECT DISTINCT d.Branch_Id AS branch_Id, b.Branch_Name
  FROM ExpBranchDimension d
  JOIN Branch b ON b.Id = d.Branch_Id
  ORDER BY b.Branch_Name;
END //

-- One page of dimension rows, filtered by branch name/code, area or region code.
DROP PROCEDURE IF EXISTS sp_GetExpBranchDimData //
CREATE PROCEDURE sp_GetExpBranchDimData(IN SearchStr VARCHAR(200), IN Pageno INT, IN `Limit` INT)
BEGIN
  DECLARE vLimit INT DEFAULT IFNULL(`Limit`, 0);
  DECLARE vOffset INT DEFAULT IFNULL(Pageno, 0) * IFNULL(`Limit`, 0);
  DECLARE vLike VARCHAR(210) DEFAULT CONCAT('%', IFNULL(SearchStr, ''), '%');
  SELECT d.Id, d.Branch_Id AS branch_Id, b.Branch_Name, d.Area_Code AS area_code, d.Region_Code AS region_code
  FROM ExpBranchDimension d
  JOIN Branch b ON b.Id = d.Branch_Id
  WHERE b.Branch_Name LIKE vLike OR b.Branch_Code LIKE vLike
     OR d.Area_Code LIKE vLike OR d.Region_Code LIKE vLike
  ORDER BY b.Branch_Name, d.Id
  LIMIT vLimit OFFSET vOffset;
END //

-- Saves a branch's area and region codes. Flag 1 (the branch already has a row, as
-- GetBranchXML marks it) updates the row Id, or the branch's rows when Id is 0; any other
-- Flag adds a row for BranchId.
DROP PROCEDURE IF EXISTS sp_UpdateExpBrnDimData //
CREATE PROCEDURE sp_UpdateExpBrnDimData(IN Id BIGINT, IN BranchId BIGINT, IN AreaCode VARCHAR(50),
  IN RegionCode VARCHAR(50), IN UserId BIGINT, IN CurrDate DATETIME(3), IN Flag INT)
BEGIN
  IF IFNULL(Flag, 0) = 1 THEN
    UPDATE ExpBranchDimension d
    SET d.Branch_Id = IF(IFNULL(BranchId, 0) > 0, BranchId, d.Branch_Id),
        d.Area_Code = IFNULL(AreaCode, ''), d.Region_Code = IFNULL(RegionCode, ''),
        d.UpdatedBy = UserId, d.UpdatedOn = IFNULL(CurrDate, NOW(3))
    WHERE (IFNULL(Id, 0) > 0 AND d.Id = Id)
       OR (IFNULL(Id, 0) = 0 AND d.Branch_Id = BranchId);
  ELSE
    INSERT INTO ExpBranchDimension (Branch_Id, Area_Code, Region_Code, CreatedBy, CreatedOn)
    VALUES (IFNULL(BranchId, 0), IFNULL(AreaCode, ''), IFNULL(RegionCode, ''),
            IFNULL(UserId, 0), IFNULL(CurrDate, NOW(3)));
  END IF;
END //

DELIMITER ;
