-- Incidents, the experience posted on one incident, and the logs of experience imports.
DELIMITER //

-- Incidents: FETCH, AUTOCOMPLETE, UPDATE (IncidentID 0 adds and returns the new key; number unique), DELETE (refused while experience names it).
CREATE PROCEDURE Incidents_Fetch()
BEGIN
  SELECT i.IncidentID, i.IncidentNumber, i.IncidentName, i.StartDate,
         i.HazardTypeID, h.CodeAbbrev AS HazardAbbr, h.CodeValue AS HazardType,
         i.FuelTypeID, f.CodeAbbrev AS FuelAbbr, i.SizeClassID, s.CodeAbbrev AS SizeAbbr,
         i.ManagementLevelID, m.CodeAbbrev AS ManagementAbbr, i.IRWINID
    FROM Incidents i
    JOIN CodeReference h ON h.CodeID = i.HazardTypeID
    LEFT JOIN CodeReference f ON f.CodeID = i.FuelTypeID
    LEFT JOIN CodeReference s ON s.CodeID = i.SizeClassID
    LEFT JOIN CodeReference m ON m.CodeID = i.ManagementLevelID
   ORDER BY i.StartDate DESC, i.IncidentNumber;
END//

CREATE PROCEDURE Incidents_AutoComplete(IN SearchText VARCHAR(200), IN RowsPerPage VARCHAR(20), IN PageNumber VARCHAR(20),
                                        IN UserID VARCHAR(20))
BEGIN
  DECLARE vRows INT DEFAULT GREATEST(IFNULL(fnInt(RowsPerPage), 20), 1);
  DECLARE vSkip INT DEFAULT (GREATEST(IFNULL(fnInt(PageNumber), 1), 1) - 1) * vRows;
  DECLARE vText VARCHAR(202) DEFAULT CONCAT('%', TRIM(IFNULL(SearchText, '')), '%');

  SELECT i.IncidentID AS ID,
         CONCAT(i.IncidentNumber, '  ', i.IncidentName, '  ', DATE_FORMAT(i.StartDate, '%c/%e/%Y')) AS NAME
    FROM Incidents i
   WHERE i.IncidentNumber LIKE vText OR i.IncidentName LIKE vText
   ORDER BY i.IncidentNumber, i.IncidentName
   LIMIT vSkip, vRows;
END//

CREATE PROCEDURE Incidents_Update(IN IncidentID VARCHAR(20), IN IncidentNumber VARCHAR(100), IN IncidentName VARCHAR(200),
                                  IN StartDate VARCHAR(50), IN HazardTypeID VARCHAR(20), IN FuelTypeID VARCHAR(20),
                                  IN SizeClassID VARCHAR(20), IN ManagementLevelID VARCHAR(20), IN IRWINID VARCHAR(50),
                                  OUT RetValue INT, OUT RetMessage VARCHAR(4000))
BEGIN
  DECLARE vID INT DEFAULT IFNULL(fnInt(IncidentID), 0);
  DECLARE vNumber VARCHAR(100) DEFAULT TRIM(IFNULL(IncidentNumber, ''));
  DECLARE vName VARCHAR(200) DEFAULT TRIM(IFNULL(IncidentName, ''));
  DECLARE vStart DATETIME DEFAULT fnDate(StartDate);
  DECLARE vHazard INT DEFAULT fnInt(HazardTypeID);
  DECLARE vIrwin CHAR(36) DEFAULT NULLIF(LOWER(TRIM(IRWINID)), '');

  IF vNumber = '' OR vName = '' THEN
    SET RetValue = -1, RetMessage = 'Enter the incident number and name.';
  ELSEIF vStart IS NULL THEN
    SET RetValue = -1, RetMessage = 'Enter the start date as a date (mm/dd/yyyy).';
  ELSEIF NOT EXISTS (SELECT 1 FROM CodeReference c WHERE c.CodeID = vHazard AND c.CodeGroup = 'HazardType') THEN
    SET RetValue = -1, RetMessage = 'Choose the hazard type.';
  ELSEIF vID <> 0 AND NOT EXISTS (SELECT 1 FROM Incidents i WHERE i.IncidentID = vID) THEN
    SET RetValue = -1, RetMessage = 'Incident not found.';
  ELSEIF EXISTS (SELECT 1 FROM Incidents i WHERE i.IncidentNumber = vNumber AND i.IncidentID <> vID) THEN
    SET RetValue = -1, RetMessage = CONCAT('An incident numbered ', vNumber, ' already exists.');
  ELSEIF vID = 0 THEN
    INSERT INTO Incidents (IncidentNumber, IncidentName, StartDate, HazardTypeID, FuelTypeID, SizeClassID, ManagementLevelID, IRWINID)
    VALUES (vNumber, vName, vStart, vHazard, fnInt(FuelTypeID), fnInt(SizeClassID), fnInt(ManagementLevelID), vIrwin);
    SET RetValue = LAST_INSERT_ID(), RetMessage = 'Incident added.';
  ELSE
    UPDATE Incidents i
       SET i.IncidentNumber = vNumber, i.IncidentName = vName, i.StartDate = vStart, i.HazardTypeID = vHazard,
           i.FuelTypeID = fnInt(FuelTypeID), i.SizeClassID = fnInt(SizeClassID),
           i.ManagementLevelID = fnInt(ManagementLevelID), i.IRWINID = IFNULL(vIrwin, i.IRWINID)
     WHERE i.IncidentID = vID;
    SET RetValue = 1, RetMessage = 'Incident saved.';
  END IF;
END//

CREATE PROCEDURE Incidents_Delete(IN IncidentID VARCHAR(20), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
BEGIN
  DECLARE vID INT DEFAULT fnInt(IncidentID);
  DECLARE EXIT HANDLER FOR 1451 SET RetValue = -1, RetMessage = 'This incident has experience posted and cannot be deleted.';

  DELETE FROM Incidents WHERE Incidents.IncidentID = vID;
  IF ROW_COUNT() = 0 THEN
    SET RetValue = -1, RetMessage = 'Incident not found.';
  ELSE
    SET RetValue = 1, RetMessage = 'Incident deleted.';
  END IF;
END//

-- IncidentExperience: FETCH the experience on one incident of the persons inside the user's OLAs.
CREATE PROCEDURE IncidentExperience_Fetch(IN IncidentID VARCHAR(20), IN UserID VARCHAR(20))
BEGIN
  DECLARE vIncident INT DEFAULT fnInt(IncidentID);
  DECLARE vUser INT DEFAULT fnInt(UserID);

  SELECT e.ExperienceID, e.PersonID, TRIM(CONCAT(p.LastName, ', ', p.FirstName, ' ', IFNULL(p.MiddleName, ''))) AS FullName,
         p.Tag, p.LastName, p.FirstName, p.MiddleName,
         e.IncidentID, e.ExperienceTypeID, t.CodeAbbrev AS ExperienceTypeAbbr, t.CodeValue AS ExperienceType,
         e.JobID, j.JobCode, h.CodeAbbrev AS HazardType, j.Title,
         CONCAT(j.JobCode, ' ', h.CodeAbbrev, ' - ', j.Title) AS JobHazardTitle,
         e.ExperienceDate, e.OperationalPeriods, e.EvaluationID, v.CodeAbbrev AS EvaluationAbbr, v.CodeValue AS Evaluation,
         e.Quality, e.Comments
    FROM Experiences e
    JOIN Persons p ON p.PersonID = e.PersonID
    JOIN PersonDetails d ON d.PersonID = e.PersonID
    JOIN Jobs j ON j.JobID = e.JobID
    JOIN CodeReference h ON h.CodeID = j.HazardTypeID
    JOIN CodeReference t ON t.CodeID = e.ExperienceTypeID
    LEFT JOIN CodeReference v ON v.CodeID = e.EvaluationID
   WHERE e.IncidentID = vIncident
     AND EXISTS (SELECT 1 FROM UserOlas u
                  WHERE u.UserID = vUser
                    AND u.StateNWCGID IN (1, d.StateNWCGID) AND u.OrgLevel1ID IN (1, d.OrgLevel1ID)
                    AND u.OrgLevel2ID IN (1, d.OrgLevel2ID) AND u.OrgLevel3ID IN (1, d.OrgLevel3ID)
                    AND u.OrgLevel4ID IN (1, d.OrgLevel4ID) AND u.OrgLevel5ID IN (1, d.OrgLevel5ID))
   ORDER BY p.LastName, p.FirstName, e.ExperienceDate;
END//

-- ROSSImportExperienceLog: UPDATE adds one log of a file import; FETCHALL lists logs by date; FETCH reads one log's lists.
CREATE PROCEDURE ROSSImportExperienceLog_Update(IN LogID VARCHAR(20), IN ImportedUserID VARCHAR(20), IN ExperienceList LONGTEXT,
                                                IN CountList LONGTEXT, OUT RetValue INT, OUT RetMessage VARCHAR(4000))
BEGIN
  INSERT INTO ROSSImportExperienceLog (ImportedUserID, ImportedDate, ExperienceList, CountList)
  VALUES (IFNULL(fnInt(ImportedUserID), 0), NOW(), ExperienceList, CountList);
  SET RetValue = LAST_INSERT_ID(), RetMessage = 'Import logged.';
END//

CREATE PROCEDURE ROSSImportExperienceLog_FetchAll(IN startDate VARCHAR(50), IN endDate VARCHAR(50))
BEGIN
  DECLARE vStart DATETIME DEFAULT IFNULL(fnDate(startDate), '1900-01-01');
  DECLARE vEnd DATETIME DEFAULT IFNULL(fnDate(endDate), '9999-12-30') + INTERVAL 1 DAY;

  SELECT l.LogID, l.ImportedDate, l.ImportedUserID, IFNULL(NULLIF(u.Name, ''), u.UserName) AS ImportedBy,
         JSON_VALUE(l.CountList, '$[0].TotalSuccessCount') AS SuccessCount,
         JSON_VALUE(l.CountList, '$[0].TotalFailureCount') AS FailureCount
    FROM ROSSImportExperienceLog l
    LEFT JOIN Users u ON u.UserID = l.ImportedUserID
   WHERE l.ImportedDate >= vStart AND l.ImportedDate < vEnd
   ORDER BY l.ImportedDate DESC;
END//

CREATE PROCEDURE ROSSImportExperienceLog_Fetch(IN LogID VARCHAR(20))
BEGIN
  SELECT l.LogID, l.ImportedDate, l.ImportedUserID, l.ExperienceList, l.CountList
    FROM ROSSImportExperienceLog l WHERE l.LogID = fnInt(LogID);
END//

-- ImportExperienceResults: UPDATE adds one IRWIN experience import result; FETCH lists those of one background run.
CREATE PROCEDURE ImportExperienceResults_Update(IN PersonID VARCHAR(20), IN JobID VARCHAR(20), IN IRWINID VARCHAR(50),
                                                IN IRWINEID VARCHAR(50), IN ImportDate VARCHAR(50), IN Result VARCHAR(4000),
                                                IN Success VARCHAR(20), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
BEGIN
  INSERT INTO ImportExperienceResults (PersonID, JobID, IRWINID, IRWINEID, ImportDate, Result, Success)
  VALUES (IFNULL(fnInt(PersonID), 0), IFNULL(fnInt(JobID), 0), NULLIF(LOWER(TRIM(IRWINID)), ''), NULLIF(LOWER(TRIM(IRWINEID)), ''),
          IFNULL(fnDate(ImportDate), NOW()), Result, IFNULL(fnBool(Success), 0));
  SET RetValue = LAST_INSERT_ID(), RetMessage = '';
END//

CREATE PROCEDURE ImportExperienceResults_Fetch(IN StartDate VARCHAR(50), IN EndDate VARCHAR(50))
BEGIN
  SELECT r.ResultID, r.PersonID, TRIM(CONCAT(p.LastName, ', ', p.FirstName, ' ', IFNULL(p.MiddleName, ''))) AS FullName,
         r.JobID, j.JobCode, j.Title, i.IncidentNumber, i.IncidentName, r.IRWINID, r.IRWINEID,
         r.ImportDate, r.Result, r.Success
    FROM ImportExperienceResults r
    LEFT JOIN Persons p ON p.PersonID = r.PersonID
    LEFT JOIN Jobs j ON j.JobID = r.JobID
    LEFT JOIN Incidents i ON i.IRWINID = r.IRWINID
   WHERE r.ImportDate >= IFNULL(fnDate(StartDate), '1900-01-01')
     AND r.ImportDate <= IFNULL(fnDate(EndDate), NOW())
   ORDER BY r.ImportDate, r.ResultID;
END//

-- EntryExists (RecordExists count) and EntryExistsGetPrimaryKey: the lookups the experience imports make, by a fixed list of table and column names.
CREATE PROCEDURE EntryExists_GetPrimaryKey(IN tableName VARCHAR(100), IN field VARCHAR(100), IN value VARCHAR(200), IN primaryKey VARCHAR(100))
BEGIN
  DECLARE vKey VARCHAR(210) DEFAULT LOWER(CONCAT(tableName, '.', field, '.', IFNULL(primaryKey, '')));
  DECLARE vValue VARCHAR(200) DEFAULT TRIM(IFNULL(value, ''));

  IF vKey = 'persons.clearinghouseid.personid' THEN
    SELECT p.PersonID FROM Persons p WHERE vValue <> '' AND p.ClearinghouseID = vValue ORDER BY p.PersonID LIMIT 1;
  ELSEIF vKey = 'experiences.requestid.experienceid' THEN
    SELECT e.ExperienceID FROM Experiences e WHERE e.RequestID = fnInt(vValue) AND fnInt(vValue) <> 0 ORDER BY e.ExperienceID LIMIT 1;
  ELSEIF vKey = 'experiences.irwinglobalid.experienceid' THEN
    SELECT e.ExperienceID FROM Experiences e WHERE vValue <> '' AND e.IRWINGlobalID = LOWER(vValue) ORDER BY e.ExperienceID LIMIT 1;
  ELSE
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'EntryExists: this table and column are not looked up.';
  END IF;
END//

CREATE PROCEDURE EntryExists_Fetch(IN tableName VARCHAR(100), IN field VARCHAR(100), IN value VARCHAR(200))
BEGIN
  DECLARE vKey VARCHAR(210) DEFAULT LOWER(CONCAT(tableName, '.', field));
  DECLARE vValue VARCHAR(200) DEFAULT TRIM(IFNULL(value, ''));

  IF vKey = 'persons.clearinghouseid' THEN
    SELECT COUNT(*) AS RecordExists FROM Persons p WHERE vValue <> '' AND p.ClearinghouseID = vValue;
  ELSEIF vKey = 'experiences.requestid' THEN
    SELECT COUNT(*) AS RecordExists FROM Experiences e WHERE e.RequestID = fnInt(vValue) AND fnInt(vValue) <> 0;
  ELSEIF vKey = 'experiences.irwinglobalid' THEN
    SELECT COUNT(*) AS RecordExists FROM Experiences e WHERE vValue <> '' AND e.IRWINGlobalID = LOWER(vValue);
  ELSE
    SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'EntryExists: this table and column are not looked up.';
  END IF;
END//

-- ReportFilterPersonsForOrgs: the persons inside the chosen org levels (an empty level is any), for the experience file import.
CREATE PROCEDURE ReportFilterPersonsForOrgs_Fetch(IN ptxtXMLIn LONGTEXT)
BEGIN
  DECLARE v0 INT DEFAULT fnInt(fnXml(ptxtXMLIn, '/Params/StateNWCG'));
  DECLARE v1 INT DEFAULT fnInt(fnXml(ptxtXMLIn, '/Params/OrgLevel1'));
  DECLARE v2 INT DEFAULT fnInt(fnXml(ptxtXMLIn, '/Params/OrgLevel2'));
  DECLARE v3 INT DEFAULT fnInt(fnXml(ptxtXMLIn, '/Params/OrgLevel3'));
  DECLARE v4 INT DEFAULT fnInt(fnXml(ptxtXMLIn, '/Params/OrgLevel4'));
  DECLARE v5 INT DEFAULT fnInt(fnXml(ptxtXMLIn, '/Params/OrgLevel5'));

  SELECT d.PersonID AS PersonId
    FROM PersonDetails d
   WHERE (v0 IS NULL OR d.StateNWCGID = v0) AND (v1 IS NULL OR d.OrgLevel1ID = v1) AND (v2 IS NULL OR d.OrgLevel2ID = v2)
     AND (v3 IS NULL OR d.OrgLevel3ID = v3) AND (v4 IS NULL OR d.OrgLevel4ID = v4) AND (v5 IS NULL OR d.OrgLevel5ID = v5)
   ORDER BY d.PersonID;
END//

DELIMITER ;

-- Two incidents to start with.
INSERT INTO Incidents (IncidentNumber, IncidentName, StartDate, HazardTypeID, FuelTypeID, SizeClassID, ManagementLevelID)
SELECT 'ID-BOF-000123', 'Pine Creek', '2025-07-14', h.CodeID, f.CodeID, NULL, NULL
  FROM CodeReference h JOIN CodeReference f ON f.CodeGroup = 'FuelType' AND f.CodeAbbrev = 'TL'
 WHERE h.CodeGroup = 'HazardType' AND h.CodeAbbrev = 'WF';
INSERT INTO Incidents (IncidentNumber, IncidentName, StartDate, HazardTypeID)
SELECT 'MT-LNF-000456', 'Lolo Peak', '2025-08-02', h.CodeID FROM CodeReference h WHERE h.CodeGroup = 'HazardType' AND h.CodeAbbrev = 'WF';
