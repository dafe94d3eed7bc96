-- Administration and the IRWIN and ROSS integrations: logs, credentials, Hangfire job feeds, support console, ROSS connections.
CREATE TABLE IRWINLog (
  LogID         INT AUTO_INCREMENT PRIMARY KEY,
  OperationDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  IRWINArea     VARCHAR(50) NULL,
  IRWINAction   VARCHAR(50) NULL,
  Url           VARCHAR(500) NULL,
  Payload       LONGTEXT NULL,
  Code          INT NULL,
  GlobalID      VARCHAR(40) NULL,
  UserID        INT NULL,
  Exception     TEXT NULL,
  StackTrace    TEXT NULL,
  IdForLog      INT NULL,
  HFLogID       INT NULL,
  KEY IX_IRWINLog_Date (OperationDate),
  KEY IX_IRWINLog_HFLog (HFLogID)
);

CREATE TABLE RossRequests (
  RequestID      INT AUTO_INCREMENT PRIMARY KEY,
  PersonID       INT NOT NULL,
  RequestTypeID  TINYINT NOT NULL,
  RequestDate    DATETIME(6) NOT NULL,
  DistributionID VARCHAR(100) NULL,
  StatusID       INT NOT NULL DEFAULT 1,
  OutcomeID      SMALLINT NULL,
  RossError      VARCHAR(4000) NULL,
  ResponseID     VARCHAR(100) NULL,
  FOREIGN KEY (PersonID) REFERENCES Persons (PersonID) ON DELETE CASCADE
);

CREATE TABLE ROSSConnections (
  ConnectionID      INT AUTO_INCREMENT PRIMARY KEY,
  Uri               VARCHAR(500) NOT NULL,
  CertificateSerial VARCHAR(100) NOT NULL,
  SecurityProtocol  VARCHAR(10) NOT NULL,
  Sequence          INT NOT NULL,
  IsActive          TINYINT(1) NOT NULL DEFAULT 0
);

-- The ROSS stand-in, with the serial of the client certificate run/standins puts in Mono's machine store.
INSERT INTO ROSSConnections (Uri, CertificateSerial, SecurityProtocol, Sequence, IsActive) VALUES
  ('http://127.0.0.1:8092/ross', '5EED20265EED2026', 'TLS1.2', 1, 1);

-- The IRWIN referer (system id) of every environment is the site's System ID.
UPDATE IRWINEnvironments SET SystemID = (SELECT PropertyValue FROM IqsProperties WHERE PropertyName = 'System ID');

-- A person as IRWIN sees it (the resource profile), with the flags the jobs choose by.
CREATE VIEW vIRWINResources AS
SELECT p.PersonID, p.IRWINGlobalID, p.IsIRWINActive, p.NeedsIRWINUpdate, p.IsQuarantined, p.MarkedForDeletion,
       (s.Abbreviation <> 'ARCHIV' AND p.MarkedForDeletion = 0) AS IsIntegration,
       p.FirstName, p.LastName, p.MiddleName, d.BirthMonthDay, pu.CodeAbbrev AS ProviderUnit, hd.CodeAbbrev AS DispatchUnit,
       hu.CodeAbbrev AS HomeUnit, es.CodeAbbrev AS EmploymentCategoryCode, jp.CodeAbbrev AS PrimaryJetPort, d.Email,
       d.WorkPhone1, d.CellPhone, d.ManagerContactInfo, fl.CodeAbbrev AS FitnessLevel,
       CAST(UNIX_TIMESTAMP(d.ExpirationDate) AS SIGNED) * 1000 AS FitnessExpEpochTime,
       CASE WHEN p.ClearinghouseID REGEXP '^[0-9]+$' THEN p.ClearinghouseID END AS ClearinghouseID,
       d.AvailabilityComment AS Availability
  FROM Persons p
  JOIN PersonDetails d ON d.PersonID = p.PersonID
  JOIN Orgs s ON s.OrgID = d.StateNWCGID
  LEFT JOIN CodeReference pu ON pu.CodeID = d.ProviderUnitID
  LEFT JOIN CodeReference hd ON hd.CodeID = d.HomeDispatchID
  LEFT JOIN CodeReference hu ON hu.CodeID = d.HomeUnitID
  LEFT JOIN CodeReference es ON es.CodeID = d.EmploymentStatusID
  LEFT JOIN CodeReference jp ON jp.CodeID = d.PrimaryJetPortID
  LEFT JOIN CodeReference fl ON fl.CodeID = d.FitnessLevelID;

-- A qualification as an IRWIN capability.
CREATE VIEW vIRWINCapabilities AS
SELECT q.QualificationID, q.PersonID, q.JobID, j.JobCode AS PositionCode,
       (q.ExpirationDate IS NOT NULL AND q.ExpirationDate < NOW()) AS IsExpired, q.IsRossQual,
       p.IRWINGlobalID AS PersonGlobalID, j.GlobalID AS JobGlobalID, q.IRWINGlobalID AS QualGlobalID,
       q.PositionPriority, NULL AS Capacity, dl.CodeAbbrev AS DispatchLevel,
       CAST(UNIX_TIMESTAMP(q.ExpirationDate) AS SIGNED) * 1000 AS QualExpEpochTime, NULL AS IncidentTypeEndorsement,
       q.IRWINUpdatedDate, q.UpdatedDate, q.CreatedDate, p.ReplaceIRWINQuals, r.IsIntegration
  FROM Qualifications q
  JOIN Jobs j ON j.JobID = q.JobID
  JOIN Persons p ON p.PersonID = q.PersonID
  JOIN vIRWINResources r ON r.PersonID = q.PersonID
  LEFT JOIN CodeReference dl ON dl.CodeID = q.DispatchLevelID;

DELIMITER //

-- A GUID as stored: lower case, without braces; NULL when empty.
CREATE FUNCTION fnGuid(p VARCHAR(100)) RETURNS CHAR(36) DETERMINISTIC
  RETURN NULLIF(LOWER(REPLACE(REPLACE(TRIM(p), '{', ''), '}', '')), '')//

-- About: database size and server, person counts.
CREATE PROCEDURE DatabaseDetails_Fetch()
BEGIN
  SELECT CONCAT(ROUND(SUM(t.DATA_LENGTH + t.INDEX_LENGTH) / 1048576, 2), ' MB') AS database_size
    FROM information_schema.TABLES t WHERE t.TABLE_SCHEMA = DATABASE();
  SELECT COUNT(*) AS TableCount FROM information_schema.TABLES t WHERE t.TABLE_SCHEMA = DATABASE();
  SELECT VERSION() AS ProductVersion, @@version_comment AS Edition;
END//

CREATE PROCEDURE PersonsCount_Fetch()
BEGIN
  SELECT COUNT(*) AS TotalCount FROM PersonDetails d JOIN Orgs s ON s.OrgID = d.StateNWCGID WHERE s.Abbreviation <> 'ARCHIV';
END//

CREATE PROCEDURE RossPersonsCount_Fetch()
BEGIN
  SELECT COUNT(*) AS TotalCount FROM Persons p WHERE p.IsRossPerson = 1;
END//

-- IRWIN credentials (encrypted by the site) and the default contact sent with persons.
CREATE PROCEDURE IRWINCredentials_Update(IN EnvironmentID VARCHAR(20), IN Username LONGBLOB, IN Password LONGBLOB, IN CertificateKey LONGBLOB)
BEGIN
  INSERT INTO IRWINCredentials (EnvironmentID, Username, Password, CertificateKey)
  VALUES (fnInt(EnvironmentID), Username, Password, CertificateKey)
  ON DUPLICATE KEY UPDATE Username = VALUES(Username), Password = VALUES(Password), CertificateKey = VALUES(CertificateKey);
END//

CREATE PROCEDURE DefaultOrgContactInformation_Fetch()
BEGIN
  SELECT MAX(CASE WHEN PropertyName = 'IRWIN Contact Name' THEN PropertyValue END) AS ContactName,
         MAX(CASE WHEN PropertyName = 'IRWIN Contact Phone' THEN PropertyValue END) AS ContactPhone,
         MAX(CASE WHEN PropertyName = 'IRWIN Contact Email' THEN PropertyValue END) AS ContactEmail
    FROM IqsProperties WHERE PropertyName LIKE 'IRWIN Contact %';
END//

CREATE PROCEDURE DefaultOrgContactInformation_Update(IN ContactName VARCHAR(200), IN ContactPhone VARCHAR(50), IN ContactEmail VARCHAR(200),
                                                     OUT RetValue INT, OUT RetMessage VARCHAR(4000))
BEGIN
  INSERT INTO IqsProperties (PropertyName, PropertyValue) VALUES
    ('IRWIN Contact Name', TRIM(ContactName)), ('IRWIN Contact Phone', TRIM(ContactPhone)), ('IRWIN Contact Email', TRIM(ContactEmail))
  ON DUPLICATE KEY UPDATE PropertyValue = VALUES(PropertyValue);
  SET RetValue = 1, RetMessage = '';
END//

-- IRWIN call log: one row a call (RetValue = the new LogID); the list joins person, user and job.
CREATE PROCEDURE IRWINLog_Update(IN IRWINArea VARCHAR(50), IN IRWINAction VARCHAR(50), IN Url VARCHAR(500), IN Payload LONGTEXT,
                                 IN Code VARCHAR(20), IN GlobalID VARCHAR(50), IN UserID VARCHAR(20), IN Exception TEXT,
                                 IN StackTrace TEXT, IN IdForLog VARCHAR(20), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
BEGIN
  INSERT INTO IRWINLog (IRWINArea, IRWINAction, Url, Payload, Code, GlobalID, UserID, Exception, StackTrace, IdForLog)
  VALUES (IRWINArea, IRWINAction, Url, Payload, fnInt(Code), fnGuid(GlobalID), fnInt(UserID),
          NULLIF(Exception, ''), NULLIF(StackTrace, ''), fnInt(IdForLog));
  SET RetValue = LAST_INSERT_ID(), RetMessage = '';
END//

CREATE PROCEDURE IRWINLog_Fetch(IN StartDate VARCHAR(40), IN EndDate VARCHAR(40), IN ExcludeSuccess VARCHAR(20), IN SearchText VARCHAR(200),
                                IN LogID VARCHAR(20), IN HFLogID VARCHAR(20))
BEGIN
  DECLARE vSearch VARCHAR(202) DEFAULT CONCAT('%', NULLIF(TRIM(SearchText), ''), '%');
  SELECT l.LogID, l.OperationDate, l.Url, l.Url AS URL, l.Payload, l.Exception, l.StackTrace, u.Name AS UserName,
         IFNULL(l.Exception, 'Success') AS Outcome, l.IdForLog, p.PersonID AS PersonId, l.IRWINArea, l.IRWINAction, l.GlobalID,
         CONCAT_WS(', ', p.LastName, p.FirstName) AS PersonName, CONCAT_WS(' - ', j.JobCode, j.Title) AS JobInfo, l.HFLogID
    FROM IRWINLog l
    LEFT JOIN Users u ON u.UserID = l.UserID
    LEFT JOIN Qualifications q ON l.IRWINArea IN ('Capabilities', 'Qualification') AND q.QualificationID = l.IdForLog
    LEFT JOIN Persons p ON p.PersonID = IF(l.IRWINArea IN ('Capabilities', 'Qualification'), q.PersonID, l.IdForLog)
    LEFT JOIN Jobs j ON j.JobID = q.JobID
   WHERE (fnInt(LogID) IS NOT NULL AND l.LogID = fnInt(LogID))
      OR (fnInt(LogID) IS NULL
          AND (fnInt(HFLogID) IS NULL OR l.HFLogID = fnInt(HFLogID))
          AND (fnInt(HFLogID) IS NOT NULL OR (l.OperationDate >= IFNULL(fnDate(StartDate), '2000-01-01')
                                              AND l.OperationDate < IFNULL(fnDate(EndDate), CURDATE() + INTERVAL 1 DAY)))
          AND (IFNULL(fnBool(ExcludeSuccess), 0) = 0 OR l.Exception IS NOT NULL)
          AND (vSearch IS NULL OR l.Url LIKE vSearch OR l.Exception LIKE vSearch OR p.LastName LIKE vSearch OR p.FirstName LIKE vSearch))
   ORDER BY l.OperationDate DESC, l.LogID DESC;
END//

-- IRWIN pending requests (requests IRWIN could not take yet): list and add.
CREATE PROCEDURE IRWINPendingRequest_Fetch(IN StartDate VARCHAR(40), IN EndDate VARCHAR(40), IN SearchText VARCHAR(200), IN RequestID VARCHAR(20))
BEGIN
  DECLARE vSearch VARCHAR(202) DEFAULT CONCAT('%', NULLIF(TRIM(SearchText), ''), '%');
  SELECT r.RequestID, r.RequestDate, u.Name AS UserName, r.RequestArea, r.RequestType, p.PersonID AS PId,
         CONCAT_WS(', ', p.LastName, p.FirstName) AS PersonName,
         CONCAT_WS(' / ', s.Abbreviation, o1.Abbreviation, o2.Abbreviation) AS Orgs, l.Exception AS Outcome,
         CONCAT_WS(' - ', j.JobCode, j.Title) AS JobInfo, r.QualificationID,
         IF(r.IsQuarantined, 'True', 'False') AS IsQuarantined, IF(r.IsValid, 'True', 'False') AS IsValid,
         r.ConflictParentIRWINRID, IF(r.IsError, 'True', 'False') AS IsError, r.LogID
    FROM IRWINPendingRequests r
    LEFT JOIN Users u ON u.UserID = r.UserID
    LEFT JOIN Qualifications q ON q.QualificationID = r.QualificationID
    LEFT JOIN Persons p ON p.PersonID = IFNULL(r.PersonID, q.PersonID)
    LEFT JOIN PersonDetails d ON d.PersonID = p.PersonID
    LEFT JOIN Orgs s ON s.OrgID = d.StateNWCGID
    LEFT JOIN Orgs o1 ON o1.OrgID = d.OrgLevel1ID
    LEFT JOIN Orgs o2 ON o2.OrgID = d.OrgLevel2ID
    LEFT JOIN Jobs j ON j.JobID = q.JobID
    LEFT JOIN IRWINLog l ON l.LogID = r.LogID
   WHERE (fnInt(RequestID) IS NOT NULL AND r.RequestID = fnInt(RequestID))
      OR (fnInt(RequestID) IS NULL
          AND r.RequestDate >= IFNULL(fnDate(StartDate), '2000-01-01') AND r.RequestDate < IFNULL(fnDate(EndDate), CURDATE() + INTERVAL 1 DAY)
          AND (vSearch IS NULL OR p.LastName LIKE vSearch OR p.FirstName LIKE vSearch OR r.RequestArea LIKE vSearch))
   ORDER BY r.RequestDate DESC;
END//

CREATE PROCEDURE IRWINPendingRequest_Update(IN UserID VARCHAR(20), IN RequestType VARCHAR(20), IN RequestArea VARCHAR(30), IN PersonID VARCHAR(20),
                                            IN QualificationID VARCHAR(20), IN IsQuarantined VARCHAR(10), IN IsValid VARCHAR(10),
                                            IN ConflictParentIRWINRID VARCHAR(50), IN IsError VARCHAR(10), IN LogID VARCHAR(20),
                                            IN ManagerContactInfo VARCHAR(500))
BEGIN
  INSERT INTO IRWINPendingRequests (UserID, RequestType, RequestArea, PersonID, QualificationID, IsQuarantined, IsValid, IsError,
                                    ConflictParentIRWINRID, LogID, ManagerContactInfo)
  VALUES (fnInt(UserID), RequestType, RequestArea, fnInt(PersonID), fnInt(QualificationID), IFNULL(fnBool(IsQuarantined), 0),
          IFNULL(fnBool(IsValid), 1), IFNULL(fnBool(IsError), 0), fnGuid(ConflictParentIRWINRID),
          fnInt(LogID), ManagerContactInfo);
END//

-- Hangfire runs: a new run row (or an update of HFLogID), linking the IRWINLog rows of the run.
CREATE PROCEDURE HFLog_Update(IN HFJobName VARCHAR(100), IN IRWINArea VARCHAR(50), IN IRWINAction VARCHAR(50), IN Url VARCHAR(500),
                              IN Payload LONGTEXT, IN HFLogID VARCHAR(20), IN StartDateTime VARCHAR(40), IN EndDateTime VARCHAR(40),
                              IN HFJobID VARCHAR(20), IN TotalRecords VARCHAR(20), IN TotalSuccessRecords VARCHAR(20),
                              IN TotalErrorRecords VARCHAR(20), IN Exception TEXT, IN StackTrace TEXT, IN logIdsXMLIn LONGTEXT,
                              OUT RetValue INT, OUT RetMessage VARCHAR(4000))
BEGIN
  DECLARE vID INT DEFAULT fnInt(HFLogID);
  IF vID IS NULL THEN
    INSERT INTO HFLog (HFJobName, HFJobID, IRWINArea, IRWINAction, Url, Payload, StartDateTime, EndDateTime,
                       TotalRecords, TotalSuccessRecords, TotalErrorRecords, Exception, StackTrace)
    VALUES (IFNULL(HFJobName, ''), fnInt(HFJobID), IRWINArea, IRWINAction, Url, Payload, IFNULL(fnDate(StartDateTime), NOW()),
            fnDate(EndDateTime), IFNULL(fnInt(TotalRecords), 0), IFNULL(fnInt(TotalSuccessRecords), 0), IFNULL(fnInt(TotalErrorRecords), 0),
            NULLIF(Exception, ''), NULLIF(StackTrace, ''));
    SET vID = LAST_INSERT_ID();
  ELSE
    UPDATE HFLog h
       SET h.EndDateTime = IFNULL(fnDate(EndDateTime), h.EndDateTime), h.TotalRecords = IFNULL(fnInt(TotalRecords), h.TotalRecords),
           h.TotalSuccessRecords = IFNULL(fnInt(TotalSuccessRecords), h.TotalSuccessRecords),
           h.TotalErrorRecords = IFNULL(fnInt(TotalErrorRecords), h.TotalErrorRecords),
           h.Exception = IFNULL(NULLIF(Exception, ''), h.Exception), h.StackTrace = IFNULL(NULLIF(StackTrace, ''), h.StackTrace)
     WHERE h.HFLogID = vID;
  END IF;
  IF logIdsXMLIn IS NOT NULL THEN
    UPDATE IRWINLog l SET l.HFLogID = vID
     WHERE FIND_IN_SET(l.LogID, REPLACE(TRIM(ExtractValue(logIdsXMLIn, '//LOGID')), ' ', ',')) > 0;
  END IF;
  SET RetValue = vID, RetMessage = '';
END//

CREATE PROCEDURE HFDashboardAuthorization_Fetch(IN UserName VARCHAR(100))
BEGIN
  SELECT '1' AS RoleFound FROM Users u JOIN Roles r ON r.RoleID = u.RoleID WHERE u.UserName = LOWER(TRIM(UserName)) AND r.RoleName = 'Manager';
END//

-- The persons a Hangfire job sends: new ones to add, changed ones to update, archived or marked ones to retire.
CREATE PROCEDURE HFPersons_Fetch(IN JobName VARCHAR(100))
BEGIN
  DROP TEMPORARY TABLE IF EXISTS tHFPersons;
  CREATE TEMPORARY TABLE tHFPersons (IsIntegration TINYINT(1))
  SELECT r.* FROM vIRWINResources r
   WHERE (JobName = 'AddPersonsToIRWIN' AND r.IRWINGlobalID IS NULL AND r.IsIntegration = 1 AND r.IsQuarantined = 0)
      OR (JobName = 'UpdatePersonsToIRWIN' AND r.IRWINGlobalID IS NOT NULL AND r.NeedsIRWINUpdate = 1)
      OR (JobName = 'DeletePersonsFromIRWIN' AND r.IRWINGlobalID IS NOT NULL AND r.IsIntegration = 0)
   ORDER BY r.PersonID;
  SELECT * FROM tHFPersons;
  DROP TEMPORARY TABLE tHFPersons;
END//

-- The qualifications a Hangfire job sends: valid ones of persons in IRWIN to add, changed ones to update, expired ones to retire.
CREATE PROCEDURE HFQuals_Fetch(IN JobName VARCHAR(100))
BEGIN
  DROP TEMPORARY TABLE IF EXISTS tHFQuals;
  CREATE TEMPORARY TABLE tHFQuals (IsExpired TINYINT(1), IsRossQual TINYINT(1))
  SELECT c.* FROM vIRWINCapabilities c
   WHERE c.PersonGlobalID IS NOT NULL AND c.JobGlobalID IS NOT NULL
     AND ((JobName = 'AddQualificationsToIRWIN' AND c.QualGlobalID IS NULL AND c.IsExpired = 0 AND c.IsIntegration = 1 AND c.IsRossQual = 1)
       OR (JobName = 'UpdateQualificationsToIRWIN' AND c.QualGlobalID IS NOT NULL
           AND (c.ReplaceIRWINQuals = 1 OR IFNULL(c.UpdatedDate, c.CreatedDate) > IFNULL(c.IRWINUpdatedDate, '2000-01-01')))
       OR (JobName = 'DeleteQualificationsFromIRWIN' AND c.QualGlobalID IS NOT NULL AND (c.IsExpired = 1 OR c.IsIntegration = 0)))
   ORDER BY c.PersonID, c.QualificationID;
  SELECT * FROM tHFQuals;
  DROP TEMPORARY TABLE tHFQuals;
END//

CREATE PROCEDURE HFUpdateReplaceFlagExpiredQuals_Update()
BEGIN
  UPDATE Persons p SET p.ReplaceIRWINQuals = 1
   WHERE p.IRWINGlobalID IS NOT NULL
     AND EXISTS (SELECT 1 FROM Qualifications q WHERE q.PersonID = p.PersonID AND q.IRWINGlobalID IS NOT NULL AND q.ExpirationDate < NOW());
END//

-- Job types from IRWIN: the capability type id by job code (HFJobs) or by job (IRWINJob).
CREATE PROCEDURE HFJobs_Update(IN JobCode VARCHAR(20), IN GlobalID VARCHAR(50))
BEGIN
  UPDATE Jobs j SET j.GlobalID = fnGuid(GlobalID) WHERE j.JobCode = TRIM(JobCode);
END//

CREATE PROCEDURE IRWINJob_Update(IN JobId VARCHAR(20), IN GlobalID VARCHAR(50))
BEGIN
  UPDATE Jobs j SET j.GlobalID = fnGuid(GlobalID) WHERE j.JobID = fnInt(JobId);
END//

-- One person or qualification for IRWIN, and what IRWIN made of it.
CREATE PROCEDURE IRWINResource_Fetch(IN PersonID VARCHAR(20), IN UserID VARCHAR(20))
BEGIN
  DROP TEMPORARY TABLE IF EXISTS tIRWINResource;
  CREATE TEMPORARY TABLE tIRWINResource (IsIntegration TINYINT(1)) SELECT r.* FROM vIRWINResources r WHERE r.PersonID = fnInt(PersonID);
  SELECT * FROM tIRWINResource;
  DROP TEMPORARY TABLE tIRWINResource;
END//

CREATE PROCEDURE IRWINResource_Update(IN PersonID VARCHAR(20), IN UpdatedDate VARCHAR(40), IN GlobalID VARCHAR(50), IN IrwinAction VARCHAR(20),
                                      IN isQuarantined VARCHAR(10))
BEGIN
  UPDATE Persons p
     SET p.IRWINGlobalID = IF(IrwinAction = 'Delete', NULL, IFNULL(fnGuid(GlobalID), p.IRWINGlobalID)),
         p.IsIRWINActive = (IrwinAction <> 'Delete'), p.NeedsIRWINUpdate = 0, p.IsQuarantined = IFNULL(fnInt(isQuarantined), 0) <> 0,
         p.IRWINUpdatedDate = IFNULL(fnDate(UpdatedDate), NOW()), p.IRWINAction = IrwinAction
   WHERE p.PersonID = fnInt(PersonID);
END//

CREATE PROCEDURE IRWINQualification_Fetch(IN PersonID VARCHAR(20), IN QualificationID VARCHAR(20))
BEGIN
  DROP TEMPORARY TABLE IF EXISTS tIRWINQual;
  CREATE TEMPORARY TABLE tIRWINQual (IsExpired TINYINT(1), IsRossQual TINYINT(1))
  SELECT c.* FROM vIRWINCapabilities c
   WHERE (fnInt(PersonID) IS NOT NULL OR fnInt(QualificationID) IS NOT NULL)
     AND (fnInt(PersonID) IS NULL OR c.PersonID = fnInt(PersonID))
     AND (fnInt(QualificationID) IS NULL OR c.QualificationID = fnInt(QualificationID))
   ORDER BY c.QualificationID;
  SELECT * FROM tIRWINQual;
  DROP TEMPORARY TABLE tIRWINQual;
END//

CREATE PROCEDURE IRWINQualification_Update(IN QualificationID VARCHAR(20), IN UpdatedDate VARCHAR(40), IN IrwinAction VARCHAR(20), IN GlobalID VARCHAR(50))
BEGIN
  UPDATE Qualifications q
     SET q.IRWINGlobalID = IF(IrwinAction = 'Delete', NULL, IFNULL(fnGuid(GlobalID), q.IRWINGlobalID)),
         q.IRWINUpdatedDate = IFNULL(fnDate(UpdatedDate), NOW()), q.IRWINAction = IrwinAction
   WHERE q.QualificationID = fnInt(QualificationID);
END//

-- Experience import: the persons and IRWIN capabilities to ask for, and the date of each person's last import.
CREATE PROCEDURE IRWINExperiencePersonsToImport_Fetch()
BEGIN
  SELECT p.PersonID, p.IRWINGlobalID, p.LastExperienceImportDate, q.QualificationID, q.IRWINGlobalID AS QualificationIRWINID, q.JobID
    FROM Persons p JOIN Qualifications q ON q.PersonID = p.PersonID
   WHERE p.IRWINGlobalID IS NOT NULL AND q.IRWINGlobalID IS NOT NULL
   ORDER BY p.PersonID, q.QualificationID;
END//

CREATE PROCEDURE IRWINExperiencePersonsToImport_Update(IN PersonID VARCHAR(20), IN ImportDate VARCHAR(40))
BEGIN
  UPDATE Persons p SET p.LastExperienceImportDate = IFNULL(fnDate(ImportDate), NOW()) WHERE p.PersonID = fnInt(PersonID);
END//

-- IRWIN management and conflicts: quarantined persons, a person's conflict row.
CREATE PROCEDURE QuarantinedPersons_Fetch(IN UserID VARCHAR(20))
BEGIN
  SELECT p.PersonID, CONCAT_WS(', ', p.LastName, p.FirstName) AS FullName, p.IRWINGlobalID, p.IRWINUpdatedDate, p.IRWINAction,
         CONCAT_WS(' / ', s.Abbreviation, o1.Abbreviation, o2.Abbreviation) AS Orgs
    FROM Persons p
    JOIN PersonDetails d ON d.PersonID = p.PersonID
    JOIN Orgs s ON s.OrgID = d.StateNWCGID
    JOIN Orgs o1 ON o1.OrgID = d.OrgLevel1ID
    JOIN Orgs o2 ON o2.OrgID = d.OrgLevel2ID
   WHERE p.IsQuarantined = 1
   ORDER BY p.LastName, p.FirstName;
END//

CREATE PROCEDURE PersonConflicts_Fetch(IN PersonId VARCHAR(20))
BEGIN
  SELECT r.PersonID, r.IRWINGlobalID AS IRWINRID, CONCAT_WS(', ', r.LastName, r.FirstName) AS PersonName, r.FirstName, r.LastName,
         r.MiddleName, r.BirthMonthDay, r.DispatchUnit, r.ProviderUnit, r.HomeUnit, IF(r.IsQuarantined, 'True', 'False') AS IsQuarantined
    FROM vIRWINResources r
   WHERE r.IsQuarantined = 1 AND r.IRWINGlobalID IS NOT NULL AND (fnInt(PersonId) IS NULL OR r.PersonID = fnInt(PersonId))
   ORDER BY r.LastName, r.FirstName;
END//

-- Support console: every person, one person's ROSS and IRWIN fields, and their save.
CREATE PROCEDURE AllPersonsDetails_Fetch()
BEGIN
  SELECT p.PersonID, p.LastName, p.FirstName, p.MiddleName, p.Tag FROM Persons p ORDER BY p.LastName, p.FirstName;
END//

CREATE PROCEDURE RossAdminPersonData_Fetch(IN PersonID VARCHAR(20))
BEGIN
  SELECT p.PersonID, p.GUID, p.ClearinghouseID, p.RossFirstName, p.RossMiddleName, p.RossLastName, p.IsRossPerson, p.HasRossRecord,
         p.NeedsRossUpdate, p.ReplaceRossQuals, p.MarkedForDeletion, d.HomeDispatchID, d.ProviderUnitID, d.HomeUnitID,
         p.IRWINGlobalID AS IRWINRID, p.LastExperienceImportDate, p.IsQuarantined, p.NeedsIRWINUpdate, p.ReplaceIRWINQuals, p.IsIRWINActive
    FROM Persons p LEFT JOIN PersonDetails d ON d.PersonID = p.PersonID
   WHERE p.PersonID = fnInt(PersonID);
END//

CREATE PROCEDURE RossAdminPersonData_Update(IN PersonID VARCHAR(20), IN ClearinghouseID VARCHAR(20), IN GUID VARCHAR(50),
                                            IN RossLastName VARCHAR(50), IN RossFirstName VARCHAR(50), IN RossMiddleName VARCHAR(50),
                                            IN IsRossPerson VARCHAR(10), IN HasRossRecord VARCHAR(10), IN NeedsRossUpdate VARCHAR(10),
                                            IN ReplaceRossQuals VARCHAR(10), IN HomeDispatchID VARCHAR(20), IN ProviderUnitID VARCHAR(20),
                                            IN HomeUnitID VARCHAR(20), IN IRWINRID VARCHAR(50), IN LastExperienceImportDate VARCHAR(40),
                                            IN IsQuarantined VARCHAR(10), IN NeedsIRWINUpdate VARCHAR(10), IN ReplaceIRWINQuals VARCHAR(10),
                                            IN IsIRWINActive VARCHAR(10), IN DeleteRossRequests VARCHAR(10), IN MarkedForDeletion VARCHAR(10),
                                            OUT RetValue INT, OUT RetMessage VARCHAR(4000))
BEGIN
  DECLARE vID INT DEFAULT fnInt(PersonID);
  IF NOT EXISTS (SELECT 1 FROM Persons p WHERE p.PersonID = vID) THEN
    SET RetValue = -1, RetMessage = 'The person was not found.';
  ELSE
    UPDATE Persons p
       SET p.ClearinghouseID = NULLIF(TRIM(ClearinghouseID), ''), p.GUID = NULLIF(TRIM(GUID), ''),
           p.RossLastName = NULLIF(TRIM(RossLastName), ''), p.RossFirstName = NULLIF(TRIM(RossFirstName), ''),
           p.RossMiddleName = NULLIF(TRIM(RossMiddleName), ''), p.IsRossPerson = IFNULL(fnBool(IsRossPerson), 0),
           p.HasRossRecord = IFNULL(fnBool(HasRossRecord), 0), p.NeedsRossUpdate = IFNULL(fnBool(NeedsRossUpdate), 0),
           p.ReplaceRossQuals = IFNULL(fnBool(ReplaceRossQuals), 0), p.IRWINGlobalID = fnGuid(IRWINRID),
           p.LastExperienceImportDate = fnDate(LastExperienceImportDate), p.IsQuarantined = IFNULL(fnBool(IsQuarantined), 0),
           p.NeedsIRWINUpdate = IFNULL(fnBool(NeedsIRWINUpdate), 0), p.ReplaceIRWINQuals = IFNULL(fnBool(ReplaceIRWINQuals), 0),
           p.IsIRWINActive = IFNULL(fnBool(IsIRWINActive), 0), p.MarkedForDeletion = IFNULL(fnBool(MarkedForDeletion), 0)
     WHERE p.PersonID = vID;
    UPDATE PersonDetails d
       SET d.HomeDispatchID = fnInt(HomeDispatchID), d.ProviderUnitID = fnInt(ProviderUnitID), d.HomeUnitID = fnInt(HomeUnitID)
     WHERE d.PersonID = vID;
    IF IFNULL(fnBool(DeleteRossRequests), 0) = 1 THEN
      DELETE FROM RossRequests WHERE RossRequests.PersonID = vID;
    END IF;
    SET RetValue = 1, RetMessage = '';
  END IF;
END//

-- ROSS connections (URL and client certificate), in the order they are tried.
CREATE PROCEDURE ROSSConnections_FetchAll()
BEGIN
  SELECT c.ConnectionID, c.CertificateSerial, c.SecurityProtocol, c.Sequence, c.Uri, c.IsActive FROM ROSSConnections c ORDER BY c.Sequence, c.ConnectionID;
END//

CREATE PROCEDURE ROSSConnections_Update(IN connectionId VARCHAR(20), IN rossUri VARCHAR(500), IN certificateSerial VARCHAR(100),
                                        IN securityProtocol VARCHAR(10), IN sequence VARCHAR(20), IN isActive VARCHAR(10),
                                        OUT RetValue VARCHAR(20), OUT RetMessage VARCHAR(4000))
BEGIN
  DECLARE vID INT DEFAULT IFNULL(fnInt(connectionId), 0);
  IF NULLIF(TRIM(rossUri), '') IS NULL OR NULLIF(TRIM(certificateSerial), '') IS NULL OR NULLIF(TRIM(securityProtocol), '') IS NULL
     OR fnInt(sequence) IS NULL THEN
    SET RetValue = '-1', RetMessage = 'The URL, protocol, certificate serial and sequence are required.';
  ELSEIF vID = 0 THEN
    INSERT INTO ROSSConnections (Uri, CertificateSerial, SecurityProtocol, Sequence, IsActive)
    VALUES (TRIM(rossUri), TRIM(certificateSerial), TRIM(securityProtocol), fnInt(sequence), IFNULL(fnBool(isActive), 0));
    SET RetValue = LAST_INSERT_ID(), RetMessage = '';
  ELSE
    UPDATE ROSSConnections c
       SET c.Uri = TRIM(rossUri), c.CertificateSerial = TRIM(certificateSerial), c.SecurityProtocol = TRIM(securityProtocol),
           c.Sequence = fnInt(sequence), c.IsActive = IFNULL(fnBool(isActive), 0)
     WHERE c.ConnectionID = vID;
    SET RetValue = vID, RetMessage = '';
  END IF;
END//

CREATE PROCEDURE ROSSConnections_Delete(IN connectionId VARCHAR(20), OUT RetValue VARCHAR(20), OUT RetMessage VARCHAR(4000))
BEGIN
  DELETE c FROM ROSSConnections c WHERE c.ConnectionID = fnInt(connectionId);
  IF ROW_COUNT() = 1 THEN SET RetValue = '1', RetMessage = ''; ELSE SET RetValue = '0', RetMessage = 'The connection was not found.'; END IF;
END//

CREATE PROCEDURE ROSSConnections_MarkActive(IN connectionId VARCHAR(20))
BEGIN
  UPDATE ROSSConnections c SET c.IsActive = 1 WHERE c.ConnectionID = fnInt(connectionId);
END//

CREATE PROCEDURE ROSSConnections_MarkInactive(IN connectionId VARCHAR(20))
BEGIN
  UPDATE ROSSConnections c SET c.IsActive = 0 WHERE c.ConnectionID = fnInt(connectionId);
END//

DELIMITER ;
