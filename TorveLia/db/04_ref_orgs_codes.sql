-- Organisation names per level, the code tables (save, delete per group, MARKROSS) and two users for the OLA pages.
DELIMITER //

-- Orgs: UPDATE (0 adds; abbreviation unique in its level; area for level 0 only), DELETE (fixed rows and orgs in use refused).
CREATE PROCEDURE Orgs_Update(IN OrgID VARCHAR(20), IN OrgLevel VARCHAR(20), IN OrgCode VARCHAR(30), IN Abbreviation VARCHAR(100),
                             IN Description VARCHAR(200), IN GeographicArea VARCHAR(200), IN ContactName VARCHAR(200),
                             IN ContactPhone VARCHAR(60), IN ContactEmail VARCHAR(200),
                             OUT RetValue INT, OUT RetMessage VARCHAR(4000))
BEGIN
  DECLARE vID INT DEFAULT IFNULL(fnInt(OrgID), 0);
  DECLARE vLevel INT DEFAULT fnInt(OrgLevel);
  DECLARE vAbbr VARCHAR(100) DEFAULT TRIM(IFNULL(Abbreviation, ''));
  DECLARE vArea VARCHAR(200) DEFAULT IF(vLevel = 0, NULLIF(TRIM(GeographicArea), ''), NULL);

  IF vLevel IS NULL OR vLevel NOT BETWEEN 0 AND 5 THEN
    SET RetValue = -1, RetMessage = 'Choose an organization level.';
  ELSEIF vAbbr = '' THEN
    SET RetValue = -1, RetMessage = 'Enter the abbreviation.';
  ELSEIF vID <> 0 AND NOT EXISTS (SELECT 1 FROM Orgs o WHERE o.OrgID = vID AND o.OrgLevel = vLevel) THEN
    SET RetValue = -1, RetMessage = 'Organization not found.';
  ELSEIF vID BETWEEN 1 AND 6 OR EXISTS (SELECT 1 FROM Orgs o WHERE o.OrgID = vID AND o.Abbreviation = 'ARCHIV') THEN
    SET RetValue = -1, RetMessage = 'This organization is fixed and cannot be changed.';
  ELSEIF EXISTS (SELECT 1 FROM Orgs o WHERE o.OrgLevel = vLevel AND o.Abbreviation = vAbbr AND o.OrgID <> vID) THEN
    SET RetValue = -1, RetMessage = CONCAT('An organization abbreviated ', vAbbr, ' already exists at this level.');
  ELSEIF vID = 0 THEN
    INSERT INTO Orgs (OrgLevel, OrgCode, Abbreviation, Description, GeographicArea, ContactName, ContactPhone, ContactEmail)
    VALUES (vLevel, IF(vLevel = 0, 'StateNWCG', CONCAT('OrgLevel', vLevel)), vAbbr, NULLIF(TRIM(Description), ''), vArea,
            NULLIF(ContactName, ''), NULLIF(ContactPhone, ''), NULLIF(ContactEmail, ''));
    SET RetValue = LAST_INSERT_ID(), RetMessage = 'Organization added.';
  ELSE
    UPDATE Orgs o
       SET o.Abbreviation = vAbbr, o.Description = NULLIF(TRIM(Description), ''), o.GeographicArea = vArea,
           o.ContactName = NULLIF(ContactName, ''), o.ContactPhone = NULLIF(ContactPhone, ''),
           o.ContactEmail = NULLIF(ContactEmail, '')
     WHERE o.OrgID = vID;
    SET RetValue = 1, RetMessage = 'Organization saved.';
  END IF;
END//

CREATE PROCEDURE Orgs_Delete(IN OrgID VARCHAR(20), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
BEGIN
  DECLARE vID INT DEFAULT fnInt(OrgID);
  DECLARE EXIT HANDLER FOR 1451 SET RetValue = -1, RetMessage = 'This organization is in use and cannot be deleted.';

  IF vID BETWEEN 1 AND 6 OR EXISTS (SELECT 1 FROM Orgs o WHERE o.OrgID = vID AND o.Abbreviation = 'ARCHIV') THEN
    SET RetValue = -1, RetMessage = 'This organization is fixed and cannot be deleted.';
  ELSE
    DELETE FROM Orgs WHERE Orgs.OrgID = vID;
    IF ROW_COUNT() = 0 THEN
      SET RetValue = -1, RetMessage = 'Organization not found.';
    ELSE
      SET RetValue = 1, RetMessage = 'Organization deleted.';
    END IF;
  END IF;
END//

-- CodeReference: UPDATE (0 adds; abbreviation unique in its group; NULL comments kept), DELETE_<GROUP> (refused in use), MARKROSS.
CREATE PROCEDURE CodeReference_Update(IN CodeID VARCHAR(20), IN CodeGroup VARCHAR(30), IN CodeAbbrev VARCHAR(100),
                                      IN CodeValue VARCHAR(200), IN Comments VARCHAR(4000),
                                      OUT RetValue INT, OUT RetMessage VARCHAR(4000))
BEGIN
  DECLARE vID INT DEFAULT IFNULL(fnInt(CodeID), 0);
  DECLARE vGroup VARCHAR(30) DEFAULT TRIM(IFNULL(CodeGroup, ''));
  DECLARE vAbbr VARCHAR(100) DEFAULT TRIM(IFNULL(CodeAbbrev, ''));

  IF vGroup = '' THEN
    SET RetValue = -1, RetMessage = 'Code Group not specified';
  ELSEIF vAbbr = '' THEN
    SET RetValue = -1, RetMessage = 'Enter the abbreviation.';
  ELSEIF vID <> 0 AND NOT EXISTS (SELECT 1 FROM CodeReference c WHERE c.CodeID = vID AND c.CodeGroup = vGroup) THEN
    SET RetValue = -1, RetMessage = 'Code not found.';
  ELSEIF EXISTS (SELECT 1 FROM CodeReference c WHERE c.CodeGroup = vGroup AND c.CodeAbbrev = vAbbr AND c.CodeID <> vID) THEN
    SET RetValue = -1, RetMessage = CONCAT('The abbreviation ', vAbbr, ' is already in this code table.');
  ELSEIF vID = 0 THEN
    INSERT INTO CodeReference (CodeGroup, CodeAbbrev, CodeValue, Sequence, Comments)
    SELECT vGroup, vAbbr, NULLIF(TRIM(CodeValue), ''), IFNULL(MAX(c.Sequence), 0) + 1, NULLIF(Comments, '')
      FROM CodeReference c WHERE c.CodeGroup = vGroup;
    SET RetValue = LAST_INSERT_ID(), RetMessage = 'Code added.';
  ELSE
    UPDATE CodeReference c
       SET c.CodeAbbrev = vAbbr, c.CodeValue = NULLIF(TRIM(CodeValue), ''), c.Comments = IFNULL(NULLIF(Comments, ''), c.Comments)
     WHERE c.CodeID = vID;
    SET RetValue = 1, RetMessage = 'Code saved.';
  END IF;
END//

CREATE PROCEDURE CodeReference_DeleteInGroup(IN pGroup VARCHAR(30), IN pCodeID VARCHAR(20),
                                             OUT RetValue INT, OUT RetMessage VARCHAR(4000))
BEGIN
  DECLARE EXIT HANDLER FOR 1451 SET RetValue = -1, RetMessage = 'This code is in use and cannot be deleted.';

  DELETE FROM CodeReference WHERE CodeReference.CodeID = fnInt(pCodeID) AND CodeReference.CodeGroup = pGroup;
  IF ROW_COUNT() = 0 THEN
    SET RetValue = -1, RetMessage = 'Code not found.';
  ELSE
    SET RetValue = 1, RetMessage = 'Code deleted.';
  END IF;
END//

CREATE PROCEDURE CodeReference_DeleteDispatch(IN CodeID VARCHAR(20), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
  CALL CodeReference_DeleteInGroup('Dispatch', CodeID, RetValue, RetMessage)//
CREATE PROCEDURE CodeReference_DeleteEmploymentStatus(IN CodeID VARCHAR(20), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
  CALL CodeReference_DeleteInGroup('EmploymentStatus', CodeID, RetValue, RetMessage)//
CREATE PROCEDURE CodeReference_DeleteFuelType(IN CodeID VARCHAR(20), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
  CALL CodeReference_DeleteInGroup('FuelType', CodeID, RetValue, RetMessage)//
CREATE PROCEDURE CodeReference_DeleteHazardType(IN CodeID VARCHAR(20), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
  CALL CodeReference_DeleteInGroup('HazardType', CodeID, RetValue, RetMessage)//
CREATE PROCEDURE CodeReference_DeleteJetPort(IN CodeID VARCHAR(20), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
  CALL CodeReference_DeleteInGroup('JetPort', CodeID, RetValue, RetMessage)//
CREATE PROCEDURE CodeReference_DeleteManagementLevel(IN CodeID VARCHAR(20), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
  CALL CodeReference_DeleteInGroup('ManagementLevel', CodeID, RetValue, RetMessage)//
CREATE PROCEDURE CodeReference_DeleteProvider(IN CodeID VARCHAR(20), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
  CALL CodeReference_DeleteInGroup('Provider', CodeID, RetValue, RetMessage)//
CREATE PROCEDURE CodeReference_DeleteHomeUnit(IN CodeID VARCHAR(20), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
  CALL CodeReference_DeleteInGroup('HomeUnit', CodeID, RetValue, RetMessage)//
CREATE PROCEDURE CodeReference_DeleteSizeClass(IN CodeID VARCHAR(20), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
  CALL CodeReference_DeleteInGroup('SizeClass', CodeID, RetValue, RetMessage)//
CREATE PROCEDURE CodeReference_DeleteTeamCrew(IN CodeID VARCHAR(20), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
  CALL CodeReference_DeleteInGroup('TeamCrew', CodeID, RetValue, RetMessage)//
CREATE PROCEDURE CodeReference_DeleteAttachmentCategory(IN CodeID VARCHAR(20), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
  CALL CodeReference_DeleteInGroup('AttachmentCategory', CodeID, RetValue, RetMessage)//

CREATE PROCEDURE CodeReference_MarkRoss(IN Fieldname VARCHAR(50), IN ItemID VARCHAR(20))
BEGIN
  DECLARE vID INT DEFAULT fnInt(ItemID);

  UPDATE Persons p JOIN PersonDetails d ON d.PersonID = p.PersonID
     SET p.NeedsRossUpdate = 1
   WHERE p.IsRossPerson = 1
     AND CASE Fieldname WHEN 'ProviderUnitID' THEN d.ProviderUnitID = vID
                        WHEN 'EmploymentStatusID' THEN d.EmploymentStatusID = vID
                        WHEN 'PrimaryJetPortID' THEN d.PrimaryJetPortID = vID
                        ELSE FALSE END;
END//

DELIMITER ;

-- Users for the OLA pages (password as 'user's); their role and orgs come in 09_seed.sql, loaded after this file.
SET FOREIGN_KEY_CHECKS = 0;
INSERT INTO Users (UserID, UserName, Password, FirstName, LastName, RoleID, PasswordExpires) VALUES
  (401, 'olauser', 'lTozBnuwbgK8eoRITBR6kgki9XTr9J7w5j2i/jmRLVw=', 'Olga', 'Defaulter', 2, NOW() + INTERVAL 1 YEAR),
  (402, 'olaedit', 'lTozBnuwbgK8eoRITBR6kgki9XTr9J7w5j2i/jmRLVw=', 'Otto', 'Edited', 2, NOW() + INTERVAL 1 YEAR);
INSERT INTO UserOlas (UserID, IsDefault, StateNWCGID, OrgLevel1ID, OrgLevel2ID, OrgLevel3ID, OrgLevel4ID, OrgLevel5ID) VALUES
  (401, 1, 8, 10, 1, 1, 1, 1),
  (401, 0, 9, 12, 3, 4, 5, 6),
  (402, 1, 8, 1, 1, 1, 1, 1);
SET FOREIGN_KEY_CHECKS = 1;
