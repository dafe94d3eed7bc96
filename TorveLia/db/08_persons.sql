-- The person record (PersonDetails, Person, PersonsForUser, LastPersonID, PersonOrgs), attachments, folders and e-mail lists.
DELIMITER //

CREATE FUNCTION fnUserSeesPerson(pUserID INT, pPersonID INT) RETURNS TINYINT(1) NOT DETERMINISTIC READS SQL DATA
  RETURN EXISTS (SELECT 1 FROM UserOlas u JOIN PersonDetails d ON d.PersonID = pPersonID
                  WHERE u.UserID = pUserID AND u.StateNWCGID IN (1, d.StateNWCGID) AND u.OrgLevel1ID IN (1, d.OrgLevel1ID)
                    AND u.OrgLevel2ID IN (1, d.OrgLevel2ID) AND u.OrgLevel3ID IN (1, d.OrgLevel3ID)
                    AND u.OrgLevel4ID IN (1, d.OrgLevel4ID) AND u.OrgLevel5ID IN (1, d.OrgLevel5ID))//

-- One person's record with its code, org, station, fitness and audit names.
CREATE PROCEDURE PersonDetails_Fetch(IN PersonID VARCHAR(20))
BEGIN
  SELECT p.PersonID, p.LastName, p.FirstName, p.MiddleName, p.Tag, p.GUID, p.IqsID AS IQSID,
         p.ClearinghouseID AS ClearingHouseID, p.IQCSEmplID, p.IRWINGlobalID,
         p.IsRossPerson, p.HasRossRecord, p.NeedsRossUpdate, p.RegisteredNeverCreated, p.IsQuarantined,
         p.IsIRWINActive, p.IsErrorPR, p.RossLastName, p.RossFirstName, p.RossMiddleName, p.QualsUpdatedDate,
         d.HomeDispatchID, hd.CodeAbbrev AS HomeDispatchCode, hd.CodeValue AS HomeDispatchName,
         d.ProviderUnitID, pu.CodeAbbrev AS ProviderUnitCode, pu.CodeValue AS ProviderUnitName,
         d.HomeUnitID, hu.CodeAbbrev AS HomeUnitCode, hu.CodeValue AS HomeUnitName,
         d.ReviewDate, d.JobTitle, d.EmploymentStatusID, es.CodeValue AS EmploymentStatus, d.AntSeparationDate,
         d.FitnessLevelID, fl.CodeValue AS FitnessLevel, fl.CodeAbbrev AS FitnessAbbr, fl.Sequence AS FitnessSequence,
         d.CertifierID, c.CertifierName, d.EffectiveDate, d.ExpirationDate, d.FitnessComments,
         d.StateNWCGID, o0.Abbreviation AS NWCGAbbr, d.OrgLevel1ID, o1.Abbreviation AS Org1Abbr,
         d.OrgLevel2ID, o2.Abbreviation AS Org2Abbr, d.OrgLevel3ID, o3.Abbreviation AS Org3Abbr,
         d.OrgLevel4ID, o4.Abbreviation AS Org4Abbr, d.OrgLevel5ID, o5.Abbreviation AS Org5Abbr,
         d.StationID, s.StationName, s.AddressLine1 AS StationAddressLine1, s.AddressLine2 AS StationAddressLine2,
         s.City AS StationCity, s.State AS StationState, s.PostalCode AS StationZip,
         d.HomeAddressLine1 AS HomeAddressLine, d.HomeCity, d.HomeState, d.HomeZip,
         d.Email, d.WorkPhone1, d.WorkPhone2, d.CellPhone, d.Pager, d.Fax, d.HomePhone,
         d.BmdFormatted, d.BirthMonthDay, d.Sex, d.PersonHeight, d.PersonWeight, d.Allergies, d.Medications,
         d.ClothingSize, d.EmergencyContact, d.TeamCrewID, tc.CodeValue AS TeamCrew,
         d.PrimaryJetPortID, j1.CodeAbbrev AS JetPort1Abbr, d.SecondaryJetPortID, j2.CodeAbbrev AS JetPort2Abbr,
         d.AvailabilityComment,
         d.UpdatedBy AS UpdatedByID, uu.Name AS UpdatedByName, d.UpdatedDate,
         d.CreatedBy AS CreatedByID, cu.Name AS CreatedByName, d.CreatedDate,
         (SELECT COUNT(*) FROM PersonFiles f WHERE f.PersonID = p.PersonID) AS AttachmentCount
    FROM Persons p
    JOIN PersonDetails d ON d.PersonID = p.PersonID
    JOIN Orgs o0 ON o0.OrgID = d.StateNWCGID
    JOIN Orgs o1 ON o1.OrgID = d.OrgLevel1ID
    JOIN Orgs o2 ON o2.OrgID = d.OrgLevel2ID
    JOIN Orgs o3 ON o3.OrgID = d.OrgLevel3ID
    JOIN Orgs o4 ON o4.OrgID = d.OrgLevel4ID
    JOIN Orgs o5 ON o5.OrgID = d.OrgLevel5ID
    LEFT JOIN CodeReference hd ON hd.CodeID = d.HomeDispatchID
    LEFT JOIN CodeReference pu ON pu.CodeID = d.ProviderUnitID
    LEFT JOIN CodeReference hu ON hu.CodeID = d.HomeUnitID
    LEFT JOIN CodeReference es ON es.CodeID = d.EmploymentStatusID
    LEFT JOIN CodeReference fl ON fl.CodeID = d.FitnessLevelID
    LEFT JOIN CodeReference tc ON tc.CodeID = d.TeamCrewID
    LEFT JOIN CodeReference j1 ON j1.CodeID = d.PrimaryJetPortID
    LEFT JOIN CodeReference j2 ON j2.CodeID = d.SecondaryJetPortID
    LEFT JOIN Certifiers c ON c.CertifierID = d.CertifierID
    LEFT JOIN Stations s ON s.StationID = d.StationID
    LEFT JOIN Users uu ON uu.UserID = d.UpdatedBy
    LEFT JOIN Users cu ON cu.UserID = d.CreatedBy
   WHERE p.PersonID = fnInt(PersonID);
END//

-- Add (PersonID 0: returns the new PersonID) or save a person; -1 and a message when refused.
CREATE PROCEDURE PersonDetails_Update(
  IN PersonID VARCHAR(20), IN UserID VARCHAR(20), IN LastName VARCHAR(50), IN FirstName VARCHAR(50),
  IN MiddleName VARCHAR(50), IN Tag VARCHAR(30), IN IqsID VARCHAR(30), IN IsRossPerson VARCHAR(10),
  IN DispatchID VARCHAR(20), IN ProviderID VARCHAR(20), IN HomeUnitID VARCHAR(20), IN NeedsRossUpdate VARCHAR(10),
  IN Guid VARCHAR(36), IN IQCSEmplID VARCHAR(30), IN IRWINGlobalID VARCHAR(36), IN QualsUpdated VARCHAR(30),
  IN ReviewDate VARCHAR(30), IN JobTitle VARCHAR(100), IN EmploymentStatusID VARCHAR(20), IN AntSeparationDate VARCHAR(30),
  IN FitnessLevelID VARCHAR(20), IN CertifierID VARCHAR(20), IN EffectiveDate VARCHAR(30), IN ExpirationDate VARCHAR(30),
  IN FitnessComments VARCHAR(500), IN StateNWCGID VARCHAR(20), IN OrgLevel1ID VARCHAR(20), IN OrgLevel2ID VARCHAR(20),
  IN OrgLevel3ID VARCHAR(20), IN OrgLevel4ID VARCHAR(20), IN OrgLevel5ID VARCHAR(20), IN StationID VARCHAR(20),
  IN HomeAddressLine1 VARCHAR(100), IN HomeCity VARCHAR(50), IN HomeState VARCHAR(2), IN HomeZip VARCHAR(10),
  IN Email VARCHAR(100), IN WorkPhone1 VARCHAR(20), IN WorkPhone2 VARCHAR(20), IN CellPhone VARCHAR(20),
  IN Pager VARCHAR(20), IN Fax VARCHAR(20), IN HomePhone VARCHAR(20), IN BmdFormatted VARCHAR(10),
  IN BirthMonthDay VARCHAR(10), IN Sex VARCHAR(1), IN PersonHeight VARCHAR(10), IN PersonWeight VARCHAR(20),
  IN Allergies VARCHAR(500), IN Medications VARCHAR(500), IN ClothingSize VARCHAR(50), IN EmergencyContact VARCHAR(500),
  IN TeamCrewID VARCHAR(20), IN PrimaryJetPortID VARCHAR(20), IN SecondaryJetPortID VARCHAR(20),
  IN AvailabilityComment VARCHAR(500), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
proc: BEGIN
  DECLARE vID INT DEFAULT IFNULL(fnInt(PersonID), 0);
  DECLARE vUser INT DEFAULT IFNULL(fnInt(UserID), 0);
  DECLARE EXIT HANDLER FOR SQLEXCEPTION
  BEGIN
    GET DIAGNOSTICS CONDITION 1 RetMessage = MESSAGE_TEXT;
    ROLLBACK;
    SET RetValue = -1;
  END;
  IF IFNULL(TRIM(LastName), '') = '' THEN
    SET RetValue = -1, RetMessage = 'The last name is required.'; LEAVE proc;
  ELSEIF IFNULL(TRIM(FirstName), '') = '' THEN
    SET RetValue = -1, RetMessage = 'The first name is required.'; LEAVE proc;
  ELSEIF fnInt(StateNWCGID) IS NULL OR fnInt(OrgLevel1ID) IS NULL OR fnInt(OrgLevel2ID) IS NULL
      OR fnInt(OrgLevel3ID) IS NULL OR fnInt(OrgLevel4ID) IS NULL OR fnInt(OrgLevel5ID) IS NULL THEN
    SET RetValue = -1, RetMessage = 'Choose the organization at every level.'; LEAVE proc;
  ELSEIF vID <> 0 AND NOT EXISTS (SELECT 1 FROM Persons p WHERE p.PersonID = vID) THEN
    SET RetValue = -1, RetMessage = 'The person no longer exists.'; LEAVE proc;
  END IF;
  START TRANSACTION;
  IF vID = 0 THEN
    INSERT INTO Persons (LastName, FirstName, GUID, CreatedBy) VALUES (TRIM(LastName), TRIM(FirstName), UUID(), vUser);
    SET vID = LAST_INSERT_ID();
    INSERT INTO PersonDetails (PersonID, StateNWCGID, OrgLevel1ID, OrgLevel2ID, OrgLevel3ID, OrgLevel4ID, OrgLevel5ID, CreatedBy)
    VALUES (vID, fnInt(StateNWCGID), fnInt(OrgLevel1ID), fnInt(OrgLevel2ID), fnInt(OrgLevel3ID), fnInt(OrgLevel4ID),
            fnInt(OrgLevel5ID), vUser);
  ELSEIF NOT EXISTS (SELECT 1 FROM PersonDetails d WHERE d.PersonID = vID) THEN
    INSERT INTO PersonDetails (PersonID, StateNWCGID, OrgLevel1ID, OrgLevel2ID, OrgLevel3ID, OrgLevel4ID, OrgLevel5ID, CreatedBy)
    VALUES (vID, fnInt(StateNWCGID), fnInt(OrgLevel1ID), fnInt(OrgLevel2ID), fnInt(OrgLevel3ID), fnInt(OrgLevel4ID),
            fnInt(OrgLevel5ID), vUser);
  END IF;
  UPDATE Persons p
     SET p.LastName = TRIM(LastName), p.FirstName = TRIM(FirstName), p.MiddleName = NULLIF(TRIM(MiddleName), ''),
         p.Tag = NULLIF(TRIM(Tag), ''), p.IqsID = NULLIF(TRIM(IqsID), ''),
         p.IsRossPerson = IFNULL(fnBool(IsRossPerson), p.IsRossPerson),
         p.NeedsRossUpdate = IFNULL(fnBool(NeedsRossUpdate), p.NeedsRossUpdate),
         p.GUID = IFNULL(NULLIF(Guid, ''), p.GUID), p.IQCSEmplID = IFNULL(NULLIF(IQCSEmplID, ''), p.IQCSEmplID),
         p.IRWINGlobalID = IFNULL(NULLIF(IRWINGlobalID, ''), p.IRWINGlobalID),
         p.QualsUpdatedDate = fnDate(QualsUpdated), p.UpdatedDate = NOW(), p.UpdatedBy = vUser
   WHERE p.PersonID = vID;
  UPDATE PersonDetails d
     SET d.StateNWCGID = fnInt(StateNWCGID), d.OrgLevel1ID = fnInt(OrgLevel1ID), d.OrgLevel2ID = fnInt(OrgLevel2ID),
         d.OrgLevel3ID = fnInt(OrgLevel3ID), d.OrgLevel4ID = fnInt(OrgLevel4ID), d.OrgLevel5ID = fnInt(OrgLevel5ID),
         d.HomeDispatchID = fnInt(DispatchID), d.ProviderUnitID = fnInt(ProviderID), d.HomeUnitID = fnInt(HomeUnitID),
         d.EmploymentStatusID = fnInt(EmploymentStatusID), d.TeamCrewID = fnInt(TeamCrewID),
         d.PrimaryJetPortID = fnInt(PrimaryJetPortID), d.SecondaryJetPortID = fnInt(SecondaryJetPortID),
         d.StationID = fnInt(StationID), d.ReviewDate = fnDate(ReviewDate), d.JobTitle = NULLIF(JobTitle, ''),
         d.AntSeparationDate = fnDate(AntSeparationDate), d.FitnessLevelID = fnInt(FitnessLevelID),
         d.CertifierID = fnInt(CertifierID), d.EffectiveDate = fnDate(EffectiveDate),
         d.ExpirationDate = fnDate(ExpirationDate), d.FitnessComments = NULLIF(FitnessComments, ''),
         d.HomeAddressLine1 = NULLIF(HomeAddressLine1, ''), d.HomeCity = NULLIF(HomeCity, ''),
         d.HomeState = NULLIF(HomeState, ''), d.HomeZip = NULLIF(HomeZip, ''), d.Email = NULLIF(TRIM(Email), ''),
         d.WorkPhone1 = NULLIF(WorkPhone1, ''), d.WorkPhone2 = NULLIF(WorkPhone2, ''), d.CellPhone = NULLIF(CellPhone, ''),
         d.Pager = NULLIF(Pager, ''), d.Fax = NULLIF(Fax, ''), d.HomePhone = NULLIF(HomePhone, ''),
         d.BmdFormatted = NULLIF(BmdFormatted, ''), d.BirthMonthDay = NULLIF(BirthMonthDay, ''), d.Sex = NULLIF(Sex, ''),
         d.PersonHeight = NULLIF(PersonHeight, ''), d.PersonWeight = fnInt(PersonWeight),
         d.Allergies = NULLIF(Allergies, ''), d.Medications = NULLIF(Medications, ''),
         d.ClothingSize = NULLIF(ClothingSize, ''), d.EmergencyContact = NULLIF(EmergencyContact, ''),
         d.AvailabilityComment = NULLIF(AvailabilityComment, ''), d.UpdatedDate = NOW(), d.UpdatedBy = vUser
   WHERE d.PersonID = vID;
  COMMIT;
  SET RetValue = vID, RetMessage = 'The person was saved.';
END//

-- Delete only the details (a person kept for ROSS) or the person with everything that hangs on it.
CREATE PROCEDURE PersonDetails_Delete(IN PersonID VARCHAR(20), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
BEGIN
  DECLARE EXIT HANDLER FOR SQLEXCEPTION
  BEGIN
    GET DIAGNOSTICS CONDITION 1 RetMessage = MESSAGE_TEXT;
    SET RetValue = -1;
  END;
  DELETE FROM PersonDetails WHERE PersonDetails.PersonID = fnInt(PersonID);
  IF ROW_COUNT() = 0 THEN
    SET RetValue = -1, RetMessage = 'The person was not found.';
  ELSE
    SET RetValue = 1, RetMessage = 'The person was deleted.';
  END IF;
END//

CREATE PROCEDURE Person_Delete(IN PersonID VARCHAR(20), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
BEGIN
  DECLARE EXIT HANDLER FOR SQLEXCEPTION
  BEGIN
    GET DIAGNOSTICS CONDITION 1 RetMessage = MESSAGE_TEXT;
    SET RetValue = -1;
  END;
  DELETE FROM Persons WHERE Persons.PersonID = fnInt(PersonID);
  IF ROW_COUNT() = 0 THEN
    SET RetValue = -1, RetMessage = 'The person was not found.';
  ELSE
    SET RetValue = 1, RetMessage = 'The person was deleted.';
  END IF;
END//

-- The persons in a user's OLAs, and the last-name search of the person picker.
CREATE PROCEDURE PersonsForUser_Fetch(IN UserID VARCHAR(20))
BEGIN
  SELECT p.PersonID, p.LastName, p.FirstName, p.MiddleName, p.Tag
    FROM Persons p JOIN PersonDetails d ON d.PersonID = p.PersonID
   WHERE fnUserSeesPerson(fnInt(UserID), p.PersonID)
   ORDER BY p.LastName, p.FirstName, p.MiddleName;
END//

CREATE PROCEDURE PersonsForUser_AutoComplete(IN SearchText VARCHAR(100), IN RowsPerPage VARCHAR(20),
                                             IN PageNumber VARCHAR(20), IN UserID VARCHAR(20))
BEGIN
  DECLARE vRows INT DEFAULT GREATEST(IFNULL(fnInt(RowsPerPage), 20), 1);
  DECLARE vSkip INT DEFAULT (GREATEST(IFNULL(fnInt(PageNumber), 1), 1) - 1) * vRows;
  SELECT p.PersonID AS ID,
         CONCAT(p.LastName, ', ', p.FirstName, IFNULL(CONCAT(' ', p.MiddleName), ''), IFNULL(CONCAT(' (', p.Tag, ')'), '')) AS NAME
    FROM Persons p JOIN PersonDetails d ON d.PersonID = p.PersonID
   WHERE p.LastName LIKE CONCAT(IFNULL(TRIM(SearchText), ''), '%') AND fnUserSeesPerson(fnInt(UserID), p.PersonID)
   ORDER BY p.LastName, p.FirstName, p.MiddleName
   LIMIT vSkip, vRows;
END//

CREATE PROCEDURE LastPersonID_Fetch()
BEGIN
  SELECT IFNULL(MAX(PersonID), 0) AS LastID FROM Persons;
END//

-- Move a person to other orgs, or to the ARCHIV org (placeholders below it); 1 on success.
CREATE PROCEDURE PersonOrgs_Update(IN PersonID VARCHAR(20), IN StateNWCGID VARCHAR(20), IN OrgLevel1ID VARCHAR(20),
                                   IN OrgLevel2ID VARCHAR(20), IN OrgLevel3ID VARCHAR(20), IN OrgLevel4ID VARCHAR(20),
                                   IN OrgLevel5ID VARCHAR(20), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
BEGIN
  DECLARE EXIT HANDLER FOR SQLEXCEPTION
  BEGIN
    GET DIAGNOSTICS CONDITION 1 RetMessage = MESSAGE_TEXT;
    SET RetValue = -1;
  END;
  IF fnInt(StateNWCGID) IS NULL OR fnInt(OrgLevel1ID) IS NULL OR fnInt(OrgLevel2ID) IS NULL
     OR fnInt(OrgLevel3ID) IS NULL OR fnInt(OrgLevel4ID) IS NULL OR fnInt(OrgLevel5ID) IS NULL THEN
    SET RetValue = -1, RetMessage = 'Choose the organization at every level.';
  ELSE
    UPDATE PersonDetails d
       SET d.StateNWCGID = fnInt(StateNWCGID), d.OrgLevel1ID = fnInt(OrgLevel1ID), d.OrgLevel2ID = fnInt(OrgLevel2ID),
           d.OrgLevel3ID = fnInt(OrgLevel3ID), d.OrgLevel4ID = fnInt(OrgLevel4ID), d.OrgLevel5ID = fnInt(OrgLevel5ID),
           d.UpdatedDate = NOW()
     WHERE d.PersonID = fnInt(PersonID);
    IF ROW_COUNT() = 0 THEN
      SET RetValue = -1, RetMessage = 'The person was not found.';
    ELSE
      SET RetValue = 1, RetMessage = 'The person was moved.';
    END IF;
  END IF;
END//

CREATE PROCEDURE PersonOrgs_Archive(IN PersonID VARCHAR(20), IN UserID VARCHAR(20), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
BEGIN
  DECLARE vArchive INT DEFAULT (SELECT MIN(o.OrgID) FROM Orgs o WHERE o.OrgLevel = 0 AND o.Abbreviation = 'ARCHIV');
  IF vArchive IS NULL THEN
    SET RetValue = -1, RetMessage = 'There is no ARCHIV organization.';
  ELSE
    UPDATE PersonDetails d
       SET d.StateNWCGID = vArchive, d.OrgLevel1ID = 2, d.OrgLevel2ID = 3, d.OrgLevel3ID = 4, d.OrgLevel4ID = 5,
           d.OrgLevel5ID = 6, d.UpdatedDate = NOW(), d.UpdatedBy = fnInt(UserID)
     WHERE d.PersonID = fnInt(PersonID);
    IF ROW_COUNT() = 0 THEN
      SET RetValue = -1, RetMessage = 'The person was not found.';
    ELSE
      SET RetValue = 1, RetMessage = 'The person was archived.';
    END IF;
  END IF;
END//

-- A person's attachments: list, rename or move (FolderID NULL = root), delete.
CREATE PROCEDURE PersonFiles_Fetch(IN PersonID VARCHAR(20))
BEGIN
  SELECT f.PersonFileID, f.PersonID, f.FileName, f.MimeType, f.FolderID, a.FolderName, f.CreatedDate
    FROM PersonFiles f LEFT JOIN AttachmentFolders a ON a.FolderID = f.FolderID
   WHERE f.PersonID = fnInt(PersonID)
   ORDER BY f.FileName;
END//

CREATE PROCEDURE PersonFile_Update(IN PersonFileID VARCHAR(20), IN FileName VARCHAR(255), IN MimeType VARCHAR(100),
                                   IN FolderID VARCHAR(20), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
BEGIN
  IF IFNULL(TRIM(FileName), '') = '' THEN
    SET RetValue = -1, RetMessage = 'A file name is required.';
  ELSEIF fnInt(FolderID) IS NOT NULL AND NOT EXISTS (SELECT 1 FROM AttachmentFolders a WHERE a.FolderID = fnInt(FolderID)) THEN
    SET RetValue = -1, RetMessage = 'The folder was not found.';
  ELSEIF NOT EXISTS (SELECT 1 FROM PersonFiles f WHERE f.PersonFileID = fnInt(PersonFileID)) THEN
    SET RetValue = -1, RetMessage = 'The file was not found.';
  ELSE
    UPDATE PersonFiles f
       SET f.FileName = TRIM(FileName), f.MimeType = IFNULL(NULLIF(MimeType, ''), f.MimeType), f.FolderID = fnInt(FolderID)
     WHERE f.PersonFileID = fnInt(PersonFileID);
    SET RetValue = fnInt(PersonFileID), RetMessage = 'The file was saved.';
  END IF;
END//

CREATE PROCEDURE PersonFile_Delete(IN PersonFileID VARCHAR(20), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
BEGIN
  DELETE FROM PersonFiles WHERE PersonFiles.PersonFileID = fnInt(PersonFileID);
  IF ROW_COUNT() = 0 THEN
    SET RetValue = -1, RetMessage = 'The file was not found.';
  ELSE
    SET RetValue = 1, RetMessage = 'The file was deleted.';
  END IF;
END//

-- The attachment folder tree (ParentFolderID NULL = top level; the code sends 0 for it).
CREATE PROCEDURE AttachmentFolders_Fetch()
BEGIN
  SELECT a.FolderID, a.FolderName, a.ParentFolderID FROM AttachmentFolders a ORDER BY a.FolderName;
END//

CREATE PROCEDURE AttachmentFolders_Update(IN FolderID VARCHAR(20), IN FolderName VARCHAR(100), IN ParentFolderID VARCHAR(20),
                                          OUT RetValue INT, OUT RetMessage VARCHAR(4000))
proc: BEGIN
  DECLARE vID INT DEFAULT IFNULL(fnInt(FolderID), 0);
  DECLARE vParent INT DEFAULT NULLIF(fnInt(ParentFolderID), 0);
  DECLARE vUp INT DEFAULT vParent;
  IF IFNULL(TRIM(FolderName), '') = '' THEN
    SET RetValue = -1, RetMessage = 'A folder name is required.'; LEAVE proc;
  ELSEIF vParent IS NOT NULL AND NOT EXISTS (SELECT 1 FROM AttachmentFolders a WHERE a.FolderID = vParent) THEN
    SET RetValue = -1, RetMessage = 'The parent folder was not found.'; LEAVE proc;
  END IF;
  WHILE vUp IS NOT NULL AND vID <> 0 DO
    IF vUp = vID THEN
      SET RetValue = -1, RetMessage = 'A folder cannot be moved into itself.'; LEAVE proc;
    END IF;
    SET vUp = (SELECT a.ParentFolderID FROM AttachmentFolders a WHERE a.FolderID = vUp);
  END WHILE;
  IF vID = 0 THEN
    INSERT INTO AttachmentFolders (FolderName, ParentFolderID) VALUES (TRIM(FolderName), vParent);
    SET RetValue = LAST_INSERT_ID(), RetMessage = 'The folder was added.';
  ELSEIF NOT EXISTS (SELECT 1 FROM AttachmentFolders a WHERE a.FolderID = vID) THEN
    SET RetValue = -1, RetMessage = 'The folder was not found.';
  ELSE
    UPDATE AttachmentFolders a SET a.FolderName = TRIM(FolderName), a.ParentFolderID = vParent WHERE a.FolderID = vID;
    SET RetValue = vID, RetMessage = 'The folder was saved.';
  END IF;
END//

CREATE PROCEDURE AttachmentFolders_Delete(IN FolderID VARCHAR(20), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
BEGIN
  IF EXISTS (SELECT 1 FROM AttachmentFolders a WHERE a.ParentFolderID = fnInt(FolderID))
     OR EXISTS (SELECT 1 FROM PersonFiles f WHERE f.FolderID = fnInt(FolderID)) THEN
    SET RetValue = -1, RetMessage = 'The folder still holds folders or files.';
  ELSE
    DELETE FROM AttachmentFolders WHERE AttachmentFolders.FolderID = fnInt(FolderID);
    IF ROW_COUNT() = 0 THEN
      SET RetValue = -1, RetMessage = 'The folder was not found.';
    ELSE
      SET RetValue = 1, RetMessage = 'The folder was deleted.';
    END IF;
  END IF;
END//

-- E-mail addresses of the persons, users and outside students named in an XML list.
CREATE PROCEDURE PersonEmails_Fetch(IN ptxtXMLIn LONGTEXT)
BEGIN
  DECLARE i INT DEFAULT 1;
  DECLARE n INT DEFAULT IFNULL(fnInt(ExtractValue(ptxtXMLIn, 'count(/PERSONEMAILS/PERSONID)')), 0);
  CREATE OR REPLACE TEMPORARY TABLE tmpIDs (ID INT PRIMARY KEY);
  WHILE i <= n DO
    INSERT IGNORE INTO tmpIDs VALUES (fnInt(ExtractValue(ptxtXMLIn, CONCAT('/PERSONEMAILS/PERSONID[', i, ']'))));
    SET i = i + 1;
  END WHILE;
  SELECT p.PersonID, CONCAT(p.LastName, ', ', p.FirstName, IFNULL(CONCAT(' ', p.MiddleName), '')) AS FullName, d.Email
    FROM Persons p JOIN tmpIDs t ON t.ID = p.PersonID LEFT JOIN PersonDetails d ON d.PersonID = p.PersonID;
  DROP TEMPORARY TABLE tmpIDs;
END//

CREATE PROCEDURE UserEmails_Fetch(IN ptxtXMLIn LONGTEXT)
BEGIN
  DECLARE i INT DEFAULT 1;
  DECLARE n INT DEFAULT IFNULL(fnInt(ExtractValue(ptxtXMLIn, 'count(/USEREMAILS/USERID)')), 0);
  CREATE OR REPLACE TEMPORARY TABLE tmpIDs (ID INT PRIMARY KEY);
  WHILE i <= n DO
    INSERT IGNORE INTO tmpIDs VALUES (fnInt(ExtractValue(ptxtXMLIn, CONCAT('/USEREMAILS/USERID[', i, ']'))));
    SET i = i + 1;
  END WHILE;
  SELECT u.UserID, u.Name, u.EmailAddress FROM Users u JOIN tmpIDs t ON t.ID = u.UserID;
  DROP TEMPORARY TABLE tmpIDs;
END//

CREATE PROCEDURE OutsideStudentEmails_Fetch(IN ptxtXMLIn LONGTEXT)
BEGIN
  DECLARE i INT DEFAULT 1;
  DECLARE n INT DEFAULT IFNULL(fnInt(ExtractValue(ptxtXMLIn, 'count(/OUTSIDESTUDENTEMAILS/OUTSIDESTUDENTID)')), 0);
  CREATE OR REPLACE TEMPORARY TABLE tmpIDs (ID INT PRIMARY KEY);
  WHILE i <= n DO
    INSERT IGNORE INTO tmpIDs VALUES (fnInt(ExtractValue(ptxtXMLIn, CONCAT('/OUTSIDESTUDENTEMAILS/OUTSIDESTUDENTID[', i, ']'))));
    SET i = i + 1;
  END WHILE;
  SELECT s.OutsideStudentID, CONCAT(s.LastName, IFNULL(CONCAT(', ', s.FirstName), ''), IFNULL(CONCAT(' ', s.MiddleName), '')) AS FullName,
         s.Email
    FROM OutsideStudents s JOIN tmpIDs t ON t.ID = s.OutsideStudentID;
  DROP TEMPORARY TABLE tmpIDs;
END//

-- Pending ROSS requests that a person delete checks: none are kept until the ROSS exchange has its tables.
CREATE PROCEDURE RossRequests_Fetch(IN StateNWCGID VARCHAR(20), IN OrgLevel1ID VARCHAR(20), IN OrgLevel2ID VARCHAR(20),
                                    IN OrgLevel3ID VARCHAR(20), IN OrgLevel4ID VARCHAR(20), IN OrgLevel5ID VARCHAR(20))
BEGIN
  SELECT 0 AS RequestID, 0 AS PersonID, 0 AS UpdateTypeID, 0 AS StatusID, '' AS FullName, '' AS Tag FROM DUAL WHERE FALSE;
END//

DELIMITER ;
