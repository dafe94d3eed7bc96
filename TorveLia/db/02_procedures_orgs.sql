-- Organisations, the org-filter dropdowns of a user's OLAs (1 = wildcard) and the OLAs themselves.
DELIMITER //

CREATE FUNCTION fnOrgFits(pOrgID INT, pLevel INT) RETURNS TINYINT(1) NOT DETERMINISTIC READS SQL DATA
  RETURN IFNULL(pOrgID = 1 OR EXISTS (SELECT 1 FROM Orgs o WHERE o.OrgID = pOrgID AND o.OrgLevel = pLevel), 0)//

CREATE PROCEDURE Orgs_Fetch()
BEGIN
  SELECT o.OrgID, o.OrgLevel, o.OrgCode, o.Abbreviation, o.Description, o.GeographicArea,
         o.ContactName, o.ContactPhone, o.ContactEmail
    FROM Orgs o
   ORDER BY o.OrgLevel, o.Abbreviation;
END//

CREATE PROCEDURE OlaFilters_Options(IN pLevel INT, IN pUserID INT,
                                    IN p0 INT, IN p1 INT, IN p2 INT, IN p3 INT, IN p4 INT)
BEGIN
  DECLARE vParent INT DEFAULT CASE pLevel WHEN 1 THEN p0 WHEN 2 THEN p1 WHEN 3 THEN p2
                                          WHEN 4 THEN p3 WHEN 5 THEN p4 END;
  WITH Allowed AS (
    SELECT CASE pLevel WHEN 0 THEN u.StateNWCGID WHEN 1 THEN u.OrgLevel1ID WHEN 2 THEN u.OrgLevel2ID
                       WHEN 3 THEN u.OrgLevel3ID WHEN 4 THEN u.OrgLevel4ID ELSE u.OrgLevel5ID END AS OrgID
      FROM UserOlas u
     WHERE u.UserID = pUserID
       AND (pLevel < 1 OR u.StateNWCGID IN (1, p0))
       AND (pLevel < 2 OR u.OrgLevel1ID IN (1, p1))
       AND (pLevel < 3 OR u.OrgLevel2ID IN (1, p2))
       AND (pLevel < 4 OR u.OrgLevel3ID IN (1, p3))
       AND (pLevel < 5 OR u.OrgLevel4ID IN (1, p4)))
  SELECT o.OrgID, o.OrgLevel, o.OrgCode, o.Abbreviation, o.Description
    FROM Orgs o
   WHERE o.OrgID IN (SELECT a.OrgID FROM Allowed a)
      OR (o.OrgLevel = pLevel AND (EXISTS (SELECT 1 FROM Allowed a WHERE a.OrgID = 1) OR vParent = 1))
      OR (o.OrgID = 1 AND vParent = 1)
      OR (pLevel >= 2 AND vParent = pLevel AND o.OrgID = pLevel + 1)
   ORDER BY o.Abbreviation;
END//

CREATE PROCEDURE OlaFilters_Fetch0(IN UserID VARCHAR(20))
BEGIN
  CALL OlaFilters_Options(0, fnInt(UserID), NULL, NULL, NULL, NULL, NULL);
END//

CREATE PROCEDURE OlaFilters_Fetch1(IN UserID VARCHAR(20), IN StateNWCGID VARCHAR(20))
BEGIN
  CALL OlaFilters_Options(1, fnInt(UserID), fnInt(StateNWCGID), NULL, NULL, NULL, NULL);
END//

CREATE PROCEDURE OlaFilters_Fetch2(IN UserID VARCHAR(20), IN StateNWCGID VARCHAR(20), IN OrgLevel1ID VARCHAR(20))
BEGIN
  CALL OlaFilters_Options(2, fnInt(UserID), fnInt(StateNWCGID), fnInt(OrgLevel1ID), NULL, NULL, NULL);
END//

CREATE PROCEDURE OlaFilters_Fetch3(IN UserID VARCHAR(20), IN StateNWCGID VARCHAR(20), IN OrgLevel1ID VARCHAR(20),
                                   IN OrgLevel2ID VARCHAR(20))
BEGIN
  CALL OlaFilters_Options(3, fnInt(UserID), fnInt(StateNWCGID), fnInt(OrgLevel1ID), fnInt(OrgLevel2ID), NULL, NULL);
END//

CREATE PROCEDURE OlaFilters_Fetch4(IN UserID VARCHAR(20), IN StateNWCGID VARCHAR(20), IN OrgLevel1ID VARCHAR(20),
                                   IN OrgLevel2ID VARCHAR(20), IN OrgLevel3ID VARCHAR(20))
BEGIN
  CALL OlaFilters_Options(4, fnInt(UserID), fnInt(StateNWCGID), fnInt(OrgLevel1ID), fnInt(OrgLevel2ID),
                          fnInt(OrgLevel3ID), NULL);
END//

CREATE PROCEDURE OlaFilters_Fetch5(IN UserID VARCHAR(20), IN StateNWCGID VARCHAR(20), IN OrgLevel1ID VARCHAR(20),
                                   IN OrgLevel2ID VARCHAR(20), IN OrgLevel3ID VARCHAR(20), IN OrgLevel4ID VARCHAR(20))
BEGIN
  CALL OlaFilters_Options(5, fnInt(UserID), fnInt(StateNWCGID), fnInt(OrgLevel1ID), fnInt(OrgLevel2ID),
                          fnInt(OrgLevel3ID), fnInt(OrgLevel4ID));
END//

CREATE PROCEDURE UserOlas_Fetch(IN UserID VARCHAR(20))
BEGIN
  SELECT u.UserOlaID, u.UserID, u.IsDefault,
         u.StateNWCGID, o0.Abbreviation AS NWCGAbbr,
         u.OrgLevel1ID, o1.Abbreviation AS Level1Abbr,
         u.OrgLevel2ID, o2.Abbreviation AS Level2Abbr,
         u.OrgLevel3ID, o3.Abbreviation AS Level3Abbr,
         u.OrgLevel4ID, o4.Abbreviation AS Level4Abbr,
         u.OrgLevel5ID, o5.Abbreviation AS Level5Abbr
    FROM UserOlas u
    JOIN Orgs o0 ON o0.OrgID = u.StateNWCGID
    JOIN Orgs o1 ON o1.OrgID = u.OrgLevel1ID
    JOIN Orgs o2 ON o2.OrgID = u.OrgLevel2ID
    JOIN Orgs o3 ON o3.OrgID = u.OrgLevel3ID
    JOIN Orgs o4 ON o4.OrgID = u.OrgLevel4ID
    JOIN Orgs o5 ON o5.OrgID = u.OrgLevel5ID
   WHERE u.UserID = fnInt(UserID)
   ORDER BY o0.Abbreviation, o1.Abbreviation, o2.Abbreviation, o3.Abbreviation, o4.Abbreviation, o5.Abbreviation;
END//

CREATE PROCEDURE UserOlas_Update(IN UserOlaID VARCHAR(20), IN UserID VARCHAR(20), IN IsDefault VARCHAR(20),
                                 IN StateNWCGID VARCHAR(20), IN OrgLevel1ID VARCHAR(20), IN OrgLevel2ID VARCHAR(20),
                                 IN OrgLevel3ID VARCHAR(20), IN OrgLevel4ID VARCHAR(20), IN OrgLevel5ID VARCHAR(20),
                                 OUT RetValue INT, OUT RetMessage VARCHAR(4000))
BEGIN
  DECLARE vID INT DEFAULT IFNULL(fnInt(UserOlaID), 0);
  DECLARE vUser INT DEFAULT fnInt(UserID);
  DECLARE vDefault TINYINT(1) DEFAULT IFNULL(fnBool(IsDefault), 0);
  DECLARE v0 INT DEFAULT fnInt(StateNWCGID);
  DECLARE v1 INT DEFAULT fnInt(OrgLevel1ID);
  DECLARE v2 INT DEFAULT fnInt(OrgLevel2ID);
  DECLARE v3 INT DEFAULT fnInt(OrgLevel3ID);
  DECLARE v4 INT DEFAULT fnInt(OrgLevel4ID);
  DECLARE v5 INT DEFAULT fnInt(OrgLevel5ID);

  IF NOT EXISTS (SELECT 1 FROM Users s WHERE s.UserID = vUser) THEN
    SET RetValue = -1, RetMessage = 'User not found.';
  ELSEIF vID <> 0 AND NOT EXISTS (SELECT 1 FROM UserOlas u WHERE u.UserOlaID = vID AND u.UserID = vUser) THEN
    SET RetValue = -1, RetMessage = 'OLA not found.';
  ELSEIF fnOrgFits(v0, 0) + fnOrgFits(v1, 1) + fnOrgFits(v2, 2) + fnOrgFits(v3, 3)
         + fnOrgFits(v4, 4) + fnOrgFits(v5, 5) < 6 THEN
    SET RetValue = -1, RetMessage = 'Choose an organization at every level.';
  ELSEIF EXISTS (SELECT 1 FROM UserOlas u
                  WHERE u.UserID = vUser AND u.UserOlaID <> vID
                    AND u.StateNWCGID = v0 AND u.OrgLevel1ID = v1 AND u.OrgLevel2ID = v2
                    AND u.OrgLevel3ID = v3 AND u.OrgLevel4ID = v4 AND u.OrgLevel5ID = v5) THEN
    SET RetValue = -1, RetMessage = 'That OLA already exists for this user.';
  ELSE
    IF NOT EXISTS (SELECT 1 FROM UserOlas u WHERE u.UserID = vUser AND u.UserOlaID <> vID) THEN
      SET vDefault = 1;
    END IF;
    IF vDefault = 1 THEN
      UPDATE UserOlas u SET u.IsDefault = 0 WHERE u.UserID = vUser AND u.UserOlaID <> vID;
    END IF;
    IF vID = 0 THEN
      INSERT INTO UserOlas (UserID, IsDefault, StateNWCGID, OrgLevel1ID, OrgLevel2ID, OrgLevel3ID, OrgLevel4ID, OrgLevel5ID)
      VALUES (vUser, vDefault, v0, v1, v2, v3, v4, v5);
      SET vID = LAST_INSERT_ID(), RetMessage = 'OLA added.';
    ELSE
      UPDATE UserOlas u
         SET u.IsDefault = vDefault, u.StateNWCGID = v0, u.OrgLevel1ID = v1, u.OrgLevel2ID = v2,
             u.OrgLevel3ID = v3, u.OrgLevel4ID = v4, u.OrgLevel5ID = v5
       WHERE u.UserOlaID = vID;
      SET RetMessage = 'OLA saved.';
    END IF;
    SET RetValue = vID;
  END IF;
END//

CREATE PROCEDURE UserOlas_ChangeDefault(IN UserOlaID VARCHAR(20), IN UserID VARCHAR(20),
                                        OUT RetValue INT, OUT RetMessage VARCHAR(4000))
BEGIN
  DECLARE vID INT DEFAULT IFNULL(fnInt(UserOlaID), 0);
  DECLARE vUser INT DEFAULT fnInt(UserID);

  IF vID = 0 THEN
    SET RetValue = 1, RetMessage = 'The new OLA becomes the default when it is saved.';
  ELSEIF NOT EXISTS (SELECT 1 FROM UserOlas u WHERE u.UserOlaID = vID AND u.UserID = vUser) THEN
    SET RetValue = -1, RetMessage = 'OLA not found.';
  ELSE
    UPDATE UserOlas u SET u.IsDefault = (u.UserOlaID = vID) WHERE u.UserID = vUser;
    SET RetValue = 1, RetMessage = 'Default OLA changed.';
  END IF;
END//

CREATE PROCEDURE UserOlas_Delete(IN UserOlaID VARCHAR(20), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
BEGIN
  DECLARE vID INT DEFAULT fnInt(UserOlaID);
  DECLARE vUser INT DEFAULT (SELECT u.UserID FROM UserOlas u WHERE u.UserOlaID = vID);

  IF vUser IS NULL THEN
    SET RetValue = -1, RetMessage = 'OLA not found.';
  ELSE
    DELETE FROM UserOlas WHERE UserOlas.UserOlaID = vID;
    IF NOT EXISTS (SELECT 1 FROM UserOlas u WHERE u.UserID = vUser AND u.IsDefault = 1) THEN
      UPDATE UserOlas u SET u.IsDefault = 1 WHERE u.UserID = vUser ORDER BY u.UserOlaID LIMIT 1;
    END IF;
    SET RetValue = 1, RetMessage = 'OLA deleted.';
  END IF;
END//

DELIMITER ;
