-- Settings, page permissions, the role's menu and report definitions.
DELIMITER //

CREATE PROCEDURE IqsProperties_Fetch()
BEGIN
  SELECT PropertyName, PropertyValue FROM IqsProperties ORDER BY PropertyName;
END//

CREATE PROCEDURE IqsProperties_Update(IN PropertyName VARCHAR(100), IN PropertyValue TEXT,
                                      OUT RetValue INT, OUT RetMessage VARCHAR(4000))
BEGIN
  IF IFNULL(TRIM(PropertyName), '') = '' THEN
    SET RetValue = -1, RetMessage = 'A property name is required.';
  ELSE
    INSERT INTO IqsProperties (PropertyName, PropertyValue) VALUES (TRIM(PropertyName), PropertyValue)
      ON DUPLICATE KEY UPDATE PropertyValue = VALUES(PropertyValue);
    SET RetValue = 1, RetMessage = 'Setting saved.';
  END IF;
END//

CREATE PROCEDURE IqsProperties_Delete(IN PropertyName VARCHAR(100), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
BEGIN
  DELETE FROM IqsProperties WHERE IqsProperties.PropertyName = TRIM(PropertyName);
  SET RetValue = 1, RetMessage = 'Setting removed.';
END//

CREATE PROCEDURE RolePagePermissions_Fetch()
BEGIN
  SELECT rp.RolePagePermissionID, rp.RoleID, r.RoleName, rp.PageID, p.PageURL, rp.PermissionID, m.PermissionName
    FROM RolePagePermissions rp
    JOIN Roles r ON r.RoleID = rp.RoleID
    JOIN Pages p ON p.PageID = rp.PageID
    JOIN Permissions m ON m.PermissionID = rp.PermissionID
   ORDER BY r.RoleName, p.PageURL, m.PermissionName;
END//

CREATE PROCEDURE NavMenu_Fetch(IN nUserID VARCHAR(20))
BEGIN
  WITH RECURSIVE Visible AS (
    SELECT n.NavMenuID, n.ParentNavMenuID
      FROM NavMenu n
      JOIN RolePagePermissions rp ON rp.PageID = n.PageID
      JOIN Permissions m ON m.PermissionID = rp.PermissionID AND m.PermissionName = 'View'
      JOIN Users u ON u.RoleID = rp.RoleID
     WHERE u.UserID = fnInt(nUserID) AND u.Deleted = 0
    UNION
    SELECT p.NavMenuID, p.ParentNavMenuID
      FROM NavMenu p JOIN Visible v ON p.NavMenuID = v.ParentNavMenuID)
  SELECT n.NavMenuID, n.ParentNavMenuID, n.NavMenuItem, IFNULL(pg.PageURL, '') AS PageURL, n.Description
    FROM NavMenu n
    JOIN (SELECT DISTINCT NavMenuID FROM Visible) v ON v.NavMenuID = n.NavMenuID
    LEFT JOIN Pages pg ON pg.PageID = n.PageID
   ORDER BY n.Sequence, n.NavMenuID;
END//

CREATE PROCEDURE Report_Fetch(IN ReportCode VARCHAR(20))
BEGIN
  SELECT r.ReportCode, r.ReportName, r.ClassName, r.Description
    FROM Reports r
   WHERE r.ReportCode = TRIM(ReportCode);
END//

DELIMITER ;
