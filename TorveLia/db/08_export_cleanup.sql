-- Transfer out (ExportPerson, PMR report data), data export as CSV (ExportData), data clean-up (Cleanup, Dependencies).
DELIMITER //

-- Shared helpers: a quoted CSV field, the ids of an XML list as "5,7", a person's "Last, First Middle".
CREATE FUNCTION fnCsv(p TEXT) RETURNS TEXT DETERMINISTIC
  RETURN CONCAT('"', REPLACE(IFNULL(p, ''), '"', '""'), '"')//
CREATE FUNCTION fnIdList(pXml LONGTEXT, pPath VARCHAR(200)) RETURNS TEXT DETERMINISTIC
  RETURN CASE WHEN pXml IS NULL OR TRIM(pXml) = '' THEN ''
              ELSE REPLACE(TRIM(ExtractValue(pXml, pPath)), ' ', ',') END//
CREATE FUNCTION fnPersonName(pLast VARCHAR(50), pFirst VARCHAR(50), pMiddle VARCHAR(50)) RETURNS VARCHAR(160) DETERMINISTIC
  RETURN CONCAT(pLast, ', ', pFirst, ' ', IFNULL(pMiddle, ''))//
CREATE FUNCTION fnCleanupCheck(pOld INT, pNew INT, pNewFound INT) RETURNS VARCHAR(200) DETERMINISTIC
  RETURN CASE WHEN pOld IS NULL OR pNew IS NULL THEN 'Choose the item and the item to replace it.'
              WHEN pOld = pNew THEN 'An item cannot be merged into itself.'
              WHEN pNewFound = 0 THEN 'The replacement item was not found.' END//

-- Persons that may be transferred out or deleted, filtered by the six org levels (1 = any).
CREATE PROCEDURE EligibleTransferPersons_Fetch(IN StateNWCGID VARCHAR(20), IN OrgLevel1ID VARCHAR(20), IN OrgLevel2ID VARCHAR(20),
                                               IN OrgLevel3ID VARCHAR(20), IN OrgLevel4ID VARCHAR(20), IN OrgLevel5ID VARCHAR(20))
BEGIN
  DECLARE v0 INT DEFAULT IFNULL(fnInt(StateNWCGID), 1);
  DECLARE v1 INT DEFAULT IFNULL(fnInt(OrgLevel1ID), 1);
  DECLARE v2 INT DEFAULT IFNULL(fnInt(OrgLevel2ID), 1);
  DECLARE v3 INT DEFAULT IFNULL(fnInt(OrgLevel3ID), 1);
  DECLARE v4 INT DEFAULT IFNULL(fnInt(OrgLevel4ID), 1);
  DECLARE v5 INT DEFAULT IFNULL(fnInt(OrgLevel5ID), 1);
  SELECT p.PersonID, p.LastName, p.FirstName, p.MiddleName, p.Tag, p.IsRossPerson, p.ClearinghouseID,
         fnPersonName(p.LastName, p.FirstName, p.MiddleName) AS FullName,
         CONCAT(o0.Abbreviation, ';', o1.Abbreviation, ';', o2.Abbreviation, ';', o3.Abbreviation, ';',
                o4.Abbreviation, ';', o5.Abbreviation, ';') AS OrgPath
    FROM Persons p
    JOIN PersonDetails d ON d.PersonID = p.PersonID
    JOIN Orgs o0 ON o0.OrgID = d.StateNWCGID
    JOIN Orgs o1 ON o1.OrgID = d.OrgLevel1ID
    JOIN Orgs o2 ON o2.OrgID = d.OrgLevel2ID
    JOIN Orgs o3 ON o3.OrgID = d.OrgLevel3ID
    JOIN Orgs o4 ON o4.OrgID = d.OrgLevel4ID
    JOIN Orgs o5 ON o5.OrgID = d.OrgLevel5ID
   WHERE p.MarkedForDeletion = 0
     AND (v0 = 1 OR d.StateNWCGID = v0) AND (v1 = 1 OR d.OrgLevel1ID = v1) AND (v2 = 1 OR d.OrgLevel2ID = v2)
     AND (v3 = 1 OR d.OrgLevel3ID = v3) AND (v4 = 1 OR d.OrgLevel4ID = v4) AND (v5 = 1 OR d.OrgLevel5ID = v5)
   ORDER BY p.LastName, p.FirstName, p.MiddleName;
END//

-- Transfer file of the persons in <PERSONID><PersonID>n</PersonID>...</PERSONID>: eight sets, each keyed by PersonId.
CREATE PROCEDURE ExportPerson_Fetch(IN ptxtXmlIn TEXT)
BEGIN
  DECLARE vIDs TEXT DEFAULT fnIdList(ptxtXmlIn, '/PERSONID/PersonID');
  SELECT p.PersonID, p.LastName, p.FirstName, p.MiddleName, p.Tag, p.GUID, p.IqsID, p.ClearinghouseID, p.IQCSEmplID,
         o0.Abbreviation AS StateNWCG, o1.Abbreviation AS OrgLevel1, o2.Abbreviation AS OrgLevel2,
         o3.Abbreviation AS OrgLevel3, o4.Abbreviation AS OrgLevel4, o5.Abbreviation AS OrgLevel5,
         hd.CodeAbbrev AS HomeDispatch, pu.CodeAbbrev AS ProviderUnit, hu.CodeAbbrev AS HomeUnit,
         es.CodeAbbrev AS EmploymentStatus, tc.CodeAbbrev AS TeamCrew, j1.CodeAbbrev AS PrimaryJetPort,
         j2.CodeAbbrev AS SecondaryJetPort, s.StationName AS Station, d.ReviewDate, d.JobTitle, d.AntSeparationDate,
         d.HomeAddressLine1, d.HomeCity, d.HomeState, d.HomeZip, d.Email, d.WorkPhone1, d.WorkPhone2, d.CellPhone,
         d.Pager, d.Fax, d.HomePhone, d.BirthMonthDay, d.Sex, d.PersonHeight, d.PersonWeight, d.Allergies,
         d.Medications, d.ClothingSize, d.EmergencyContact, d.AvailabilityComment, d.ManagerContactInfo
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
    LEFT JOIN CodeReference tc ON tc.CodeID = d.TeamCrewID
    LEFT JOIN CodeReference j1 ON j1.CodeID = d.PrimaryJetPortID
    LEFT JOIN CodeReference j2 ON j2.CodeID = d.SecondaryJetPortID
    LEFT JOIN Stations s ON s.StationID = d.StationID
   WHERE FIND_IN_SET(p.PersonID, vIDs)
   ORDER BY p.LastName, p.FirstName;

  SELECT d.PersonID AS PersonId, fl.CodeAbbrev AS FitnessLevel, c.CertifierName AS Certifier, d.EffectiveDate,
         d.ExpirationDate, d.FitnessComments
    FROM PersonDetails d
    LEFT JOIN CodeReference fl ON fl.CodeID = d.FitnessLevelID
    LEFT JOIN Certifiers c ON c.CertifierID = d.CertifierID
   WHERE FIND_IN_SET(d.PersonID, vIDs) AND d.FitnessLevelID IS NOT NULL;

  SELECT q.PersonID AS PersonId, j.JobCode, h.CodeAbbrev AS HazardType, j.Title, qt.CodeAbbrev AS QualType,
         q.EffectiveDate, q.ExpirationDate, c.CertifierName AS Certifier, q.PositionPriority, q.Comments
    FROM Qualifications q
    JOIN Jobs j ON j.JobID = q.JobID
    JOIN CodeReference h ON h.CodeID = j.HazardTypeID
    JOIN CodeReference qt ON qt.CodeID = q.QualTypeID
    LEFT JOIN Certifiers c ON c.CertifierID = q.CertifierID
   WHERE FIND_IN_SET(q.PersonID, vIDs)
   ORDER BY j.JobCode;

  SELECT x.PersonID AS PersonId, j.JobCode, h.CodeAbbrev AS HazardType, et.CodeAbbrev AS ExperienceType,
         i.IncidentNumber, i.IncidentName, i.StartDate AS IncidentStartDate, x.ExperienceDate, x.OperationalPeriods,
         ev.CodeAbbrev AS Evaluation, x.Quality, x.Comments
    FROM Experiences x
    JOIN Jobs j ON j.JobID = x.JobID
    JOIN CodeReference h ON h.CodeID = j.HazardTypeID
    JOIN CodeReference et ON et.CodeID = x.ExperienceTypeID
    JOIN Incidents i ON i.IncidentID = x.IncidentID
    LEFT JOIN CodeReference ev ON ev.CodeID = x.EvaluationID
   WHERE FIND_IN_SET(x.PersonID, vIDs)
   ORDER BY x.ExperienceDate;

  SELECT t.PersonID AS PersonId, t.CourseID, t.PlannedDate, t.CompletedDate, c.CourseCode, h.CodeAbbrev AS CourseHazardType,
         c.Title AS CourseTitle, c.Hours AS CourseHours, ct.CodeAbbrev AS CourseType, c.IsRefresher AS CourseRefresher,
         c.RefresherPeriod AS CourseRefresherPeriod, c.ActiveDate AS CourseActiveDate, c.InactiveDate AS CourseInactiveDate,
         sl.CodeAbbrev AS CourseStandardLevel, t.Priority AS CoursePriority, t.Score, l.FacilityName AS CourseLocation,
         t.Hours, a.AgencyName AS HostAgency, t.Comments
    FROM Training t
    JOIN Courses c ON c.CourseID = t.CourseID
    JOIN CodeReference h ON h.CodeID = c.HazardTypeID
    LEFT JOIN CodeReference ct ON ct.CodeID = c.CourseTypeID
    JOIN CodeReference sl ON sl.CodeID = c.StandardLevelID
    LEFT JOIN TrainingLocations l ON l.LocationID = t.LocationID
    LEFT JOIN Agencies a ON a.AgencyID = t.AgencyID
   WHERE FIND_IN_SET(t.PersonID, vIDs)
   ORDER BY c.CourseCode;

  SELECT b.PersonID AS PersonId, j.JobCode, h.CodeAbbrev AS HazardType, b.InitiatedDate, b.ExpirationDate,
         i.IssuerName AS Issuer, b.CompletedDate, c.CertifierName AS Certifier, b.CertificationDate, b.Comments
    FROM TaskBooks b
    JOIN Jobs j ON j.JobID = b.JobID
    JOIN CodeReference h ON h.CodeID = j.HazardTypeID
    LEFT JOIN Issuers i ON i.IssuerID = b.IssuerID
    LEFT JOIN Certifiers c ON c.CertifierID = b.CertifierID
   WHERE FIND_IN_SET(b.PersonID, vIDs);

  SELECT g.PersonID AS PersonId, j.JobCode, h.CodeAbbrev AS HazardType, g.TargetPriority, g.TargetCreatedDate, g.Comments
    FROM TargetJobs g
    JOIN Jobs j ON j.JobID = g.JobID
    JOIN CodeReference h ON h.CodeID = j.HazardTypeID
   WHERE FIND_IN_SET(g.PersonID, vIDs);

  -- A course of a non-national standard travels as its national equivalents.
  SELECT DISTINCT e.CourseID, q.CourseCode, h.CodeAbbrev AS CourseHazardType, q.Title AS CourseTitle, q.Hours AS CourseHours,
         ct.CodeAbbrev AS CourseType, q.IsRefresher AS CourseRefresher, q.RefresherPeriod AS CourseRefresherPeriod,
         q.ActiveDate AS CourseActiveDate, q.InactiveDate AS CourseInactiveDate, ql.CodeAbbrev AS CourseStandardLevel
    FROM Training t
    JOIN Courses c ON c.CourseID = t.CourseID
    JOIN CodeReference cl ON cl.CodeID = c.StandardLevelID AND cl.CodeAbbrev <> 'National'
    JOIN CourseEquivalencies e ON e.CourseID = c.CourseID
    JOIN Courses q ON q.CourseID = e.EquivalentCourseID
    JOIN CodeReference ql ON ql.CodeID = q.StandardLevelID AND ql.CodeAbbrev = 'National'
    JOIN CodeReference h ON h.CodeID = q.HazardTypeID
    LEFT JOIN CodeReference ct ON ct.CodeID = q.CourseTypeID
   WHERE FIND_IN_SET(t.PersonID, vIDs);
END//

-- CSV export: set 0 PersonOrg (rows only when ticked), one set per ticked section, then TableName/TableColumns headers.
CREATE PROCEDURE ExportData_Fetch(IN ptxtXMLIn TEXT)
BEGIN
  DECLARE vIDs TEXT DEFAULT fnIdList(fnXml(ptxtXMLIn, '/Params/PersonId'), '//PersonId');
  DECLARE vPersonOrg TINYINT DEFAULT IFNULL(fnBool(fnXml(ptxtXMLIn, '/Params/PersonOrg')), 0);

  SELECT CONCAT_WS(',', p.PersonID, fnCsv(p.LastName), fnCsv(p.FirstName), fnCsv(p.MiddleName), fnCsv(p.Tag),
                   fnCsv(o0.Abbreviation), fnCsv(o1.Abbreviation), fnCsv(o2.Abbreviation), fnCsv(o3.Abbreviation),
                   fnCsv(o4.Abbreviation), fnCsv(o5.Abbreviation), fnCsv(d.JobTitle), fnCsv(d.Email),
                   fnCsv(d.WorkPhone1), fnCsv(d.CellPhone), fnCsv(fl.CodeAbbrev), fnCsv(DATE_FORMAT(d.ExpirationDate, '%m/%d/%Y'))) AS Line
    FROM Persons p
    JOIN PersonDetails d ON d.PersonID = p.PersonID
    JOIN Orgs o0 ON o0.OrgID = d.StateNWCGID
    JOIN Orgs o1 ON o1.OrgID = d.OrgLevel1ID
    JOIN Orgs o2 ON o2.OrgID = d.OrgLevel2ID
    JOIN Orgs o3 ON o3.OrgID = d.OrgLevel3ID
    JOIN Orgs o4 ON o4.OrgID = d.OrgLevel4ID
    JOIN Orgs o5 ON o5.OrgID = d.OrgLevel5ID
    LEFT JOIN CodeReference fl ON fl.CodeID = d.FitnessLevelID
   WHERE vPersonOrg = 1 AND FIND_IN_SET(p.PersonID, vIDs)
   ORDER BY p.LastName, p.FirstName;

  IF fnBool(fnXml(ptxtXMLIn, '/Params/Qualifications')) = 1 THEN
    SELECT CONCAT_WS(',', q.PersonID, fnCsv(j.JobCode), fnCsv(h.CodeAbbrev), fnCsv(j.Title), fnCsv(qt.CodeAbbrev),
                     fnCsv(DATE_FORMAT(q.EffectiveDate, '%m/%d/%Y')), fnCsv(DATE_FORMAT(q.ExpirationDate, '%m/%d/%Y')),
                     fnCsv(c.CertifierName), fnCsv(q.Comments)) AS Line
      FROM Qualifications q
      JOIN Jobs j ON j.JobID = q.JobID
      JOIN CodeReference h ON h.CodeID = j.HazardTypeID
      JOIN CodeReference qt ON qt.CodeID = q.QualTypeID
      LEFT JOIN Certifiers c ON c.CertifierID = q.CertifierID
     WHERE FIND_IN_SET(q.PersonID, vIDs)
     ORDER BY q.PersonID, j.JobCode;
  END IF;

  IF fnBool(fnXml(ptxtXMLIn, '/Params/Experience')) = 1 THEN
    SELECT CONCAT_WS(',', x.PersonID, fnCsv(j.JobCode), fnCsv(h.CodeAbbrev), fnCsv(et.CodeAbbrev), fnCsv(i.IncidentNumber),
                     fnCsv(i.IncidentName), fnCsv(DATE_FORMAT(x.ExperienceDate, '%m/%d/%Y')), fnCsv(ev.CodeAbbrev),
                     fnCsv(x.Quality), fnCsv(x.Comments)) AS Line
      FROM Experiences x
      JOIN Jobs j ON j.JobID = x.JobID
      JOIN CodeReference h ON h.CodeID = j.HazardTypeID
      JOIN CodeReference et ON et.CodeID = x.ExperienceTypeID
      JOIN Incidents i ON i.IncidentID = x.IncidentID
      LEFT JOIN CodeReference ev ON ev.CodeID = x.EvaluationID
     WHERE FIND_IN_SET(x.PersonID, vIDs)
     ORDER BY x.PersonID, x.ExperienceDate;
  END IF;

  IF fnBool(fnXml(ptxtXMLIn, '/Params/Training')) = 1 THEN
    SELECT CONCAT_WS(',', t.PersonID, fnCsv(c.CourseCode), fnCsv(h.CodeAbbrev), fnCsv(c.Title),
                     fnCsv(DATE_FORMAT(t.PlannedDate, '%m/%d/%Y')), fnCsv(DATE_FORMAT(t.CompletedDate, '%m/%d/%Y')),
                     fnCsv(t.Score), fnCsv(t.Hours), fnCsv(l.FacilityName), fnCsv(a.AgencyName), fnCsv(t.Comments)) AS Line
      FROM Training t
      JOIN Courses c ON c.CourseID = t.CourseID
      JOIN CodeReference h ON h.CodeID = c.HazardTypeID
      LEFT JOIN TrainingLocations l ON l.LocationID = t.LocationID
      LEFT JOIN Agencies a ON a.AgencyID = t.AgencyID
     WHERE FIND_IN_SET(t.PersonID, vIDs)
     ORDER BY t.PersonID, c.CourseCode;
  END IF;

  IF fnBool(fnXml(ptxtXMLIn, '/Params/TargetPositions')) = 1 THEN
    SELECT CONCAT_WS(',', g.PersonID, fnCsv(j.JobCode), fnCsv(h.CodeAbbrev), fnCsv(j.Title), fnCsv(g.TargetPriority),
                     fnCsv(DATE_FORMAT(g.TargetCreatedDate, '%m/%d/%Y')), fnCsv(g.Comments)) AS Line
      FROM TargetJobs g
      JOIN Jobs j ON j.JobID = g.JobID
      JOIN CodeReference h ON h.CodeID = j.HazardTypeID
     WHERE FIND_IN_SET(g.PersonID, vIDs)
     ORDER BY g.PersonID, g.TargetPriority;
  END IF;

  IF fnBool(fnXml(ptxtXMLIn, '/Params/TaskBooks')) = 1 THEN
    SELECT CONCAT_WS(',', b.PersonID, fnCsv(j.JobCode), fnCsv(h.CodeAbbrev), fnCsv(j.Title),
                     fnCsv(DATE_FORMAT(b.InitiatedDate, '%m/%d/%Y')), fnCsv(DATE_FORMAT(b.ExpirationDate, '%m/%d/%Y')),
                     fnCsv(i.IssuerName), fnCsv(DATE_FORMAT(b.CompletedDate, '%m/%d/%Y')), fnCsv(c.CertifierName),
                     fnCsv(DATE_FORMAT(b.CertificationDate, '%m/%d/%Y')), fnCsv(b.Comments)) AS Line
      FROM TaskBooks b
      JOIN Jobs j ON j.JobID = b.JobID
      JOIN CodeReference h ON h.CodeID = j.HazardTypeID
      LEFT JOIN Issuers i ON i.IssuerID = b.IssuerID
      LEFT JOIN Certifiers c ON c.CertifierID = b.CertifierID
     WHERE FIND_IN_SET(b.PersonID, vIDs)
     ORDER BY b.PersonID, j.JobCode;
  END IF;

  SELECT 'PersonOrg' AS TableName,
         'PersonID,LastName,FirstName,MiddleName,Tag,StateNWCG,OrgLevel1,OrgLevel2,OrgLevel3,OrgLevel4,OrgLevel5,JobTitle,Email,WorkPhone,CellPhone,FitnessLevel,FitnessExpirationDate' AS TableColumns
  UNION ALL SELECT 'Qualifications', 'PersonID,JobCode,HazardType,Title,QualType,EffectiveDate,ExpirationDate,Certifier,Comments'
  UNION ALL SELECT 'Experience', 'PersonID,JobCode,HazardType,ExperienceType,IncidentNumber,IncidentName,ExperienceDate,Evaluation,Quality,Comments'
  UNION ALL SELECT 'Training', 'PersonID,CourseCode,HazardType,Title,PlannedDate,CompletedDate,Score,Hours,Location,HostAgency,Comments'
  UNION ALL SELECT 'TargetPositions', 'PersonID,JobCode,HazardType,Title,Priority,TargetCreatedDate,Comments'
  UNION ALL SELECT 'TaskBooks', 'PersonID,JobCode,HazardType,Title,InitiatedDate,ExpirationDate,Issuer,CompletedDate,Certifier,CertificationDate,Comments';
END//

-- Cleanup <category>: every reference to OldID is moved to NewID (-1 and a message when refused or when it would duplicate a record).
CREATE PROCEDURE Cleanup_Orgs(IN OldID VARCHAR(20), IN NewID VARCHAR(20), IN Fieldname VARCHAR(30),
                              OUT RetValue INT, OUT RetMessage VARCHAR(4000))
proc: BEGIN
  DECLARE vOld INT DEFAULT fnInt(OldID);
  DECLARE vNew INT DEFAULT fnInt(NewID);
  DECLARE vLevel INT DEFAULT CASE Fieldname WHEN 'StateNWCGID' THEN 0 WHEN 'OrgLevel1ID' THEN 1 WHEN 'OrgLevel2ID' THEN 2
                                            WHEN 'OrgLevel3ID' THEN 3 WHEN 'OrgLevel4ID' THEN 4 WHEN 'OrgLevel5ID' THEN 5 END;
  DECLARE EXIT HANDLER FOR SQLEXCEPTION BEGIN ROLLBACK; SET RetValue = -1, RetMessage = 'The organization could not be replaced.'; END;
  SET RetMessage = fnCleanupCheck(vOld, vNew, (SELECT COUNT(*) FROM Orgs o WHERE o.OrgID = vNew AND o.OrgLevel = vLevel));
  IF vLevel IS NULL THEN SET RetMessage = 'Unknown organization level.'; END IF;
  IF RetMessage IS NOT NULL THEN SET RetValue = -1; LEAVE proc; END IF;
  START TRANSACTION;
  UPDATE PersonDetails d
     SET d.StateNWCGID = IF(vLevel = 0 AND d.StateNWCGID = vOld, vNew, d.StateNWCGID),
         d.OrgLevel1ID = IF(vLevel = 1 AND d.OrgLevel1ID = vOld, vNew, d.OrgLevel1ID),
         d.OrgLevel2ID = IF(vLevel = 2 AND d.OrgLevel2ID = vOld, vNew, d.OrgLevel2ID),
         d.OrgLevel3ID = IF(vLevel = 3 AND d.OrgLevel3ID = vOld, vNew, d.OrgLevel3ID),
         d.OrgLevel4ID = IF(vLevel = 4 AND d.OrgLevel4ID = vOld, vNew, d.OrgLevel4ID),
         d.OrgLevel5ID = IF(vLevel = 5 AND d.OrgLevel5ID = vOld, vNew, d.OrgLevel5ID)
   WHERE vOld IN (d.StateNWCGID, d.OrgLevel1ID, d.OrgLevel2ID, d.OrgLevel3ID, d.OrgLevel4ID, d.OrgLevel5ID);
  UPDATE UserOlas u
     SET u.StateNWCGID = IF(vLevel = 0 AND u.StateNWCGID = vOld, vNew, u.StateNWCGID),
         u.OrgLevel1ID = IF(vLevel = 1 AND u.OrgLevel1ID = vOld, vNew, u.OrgLevel1ID),
         u.OrgLevel2ID = IF(vLevel = 2 AND u.OrgLevel2ID = vOld, vNew, u.OrgLevel2ID),
         u.OrgLevel3ID = IF(vLevel = 3 AND u.OrgLevel3ID = vOld, vNew, u.OrgLevel3ID),
         u.OrgLevel4ID = IF(vLevel = 4 AND u.OrgLevel4ID = vOld, vNew, u.OrgLevel4ID),
         u.OrgLevel5ID = IF(vLevel = 5 AND u.OrgLevel5ID = vOld, vNew, u.OrgLevel5ID)
   WHERE vOld IN (u.StateNWCGID, u.OrgLevel1ID, u.OrgLevel2ID, u.OrgLevel3ID, u.OrgLevel4ID, u.OrgLevel5ID);
  COMMIT;
  SET RetValue = 1, RetMessage = '';
END//

CREATE PROCEDURE Cleanup_Agencies(IN OldID VARCHAR(20), IN NewID VARCHAR(20), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
proc: BEGIN
  DECLARE vOld INT DEFAULT fnInt(OldID);
  DECLARE vNew INT DEFAULT fnInt(NewID);
  DECLARE EXIT HANDLER FOR SQLEXCEPTION BEGIN ROLLBACK; SET RetValue = -1, RetMessage = 'The agency could not be replaced.'; END;
  SET RetMessage = fnCleanupCheck(vOld, vNew, (SELECT COUNT(*) FROM Agencies a WHERE a.AgencyID = vNew));
  IF RetMessage IS NOT NULL THEN SET RetValue = -1; LEAVE proc; END IF;
  START TRANSACTION;
  UPDATE Instructors SET AgencyID = vNew WHERE AgencyID = vOld;
  UPDATE Training SET AgencyID = vNew WHERE AgencyID = vOld;
  UPDATE ScheduledCourses SET AgencyID = vNew WHERE AgencyID = vOld;
  UPDATE OutsideStudents SET AgencyID = vNew WHERE AgencyID = vOld;
  UPDATE TrainingLocations SET AgencyID = vNew WHERE AgencyID = vOld;
  COMMIT;
  SET RetValue = 1, RetMessage = '';
END//

CREATE PROCEDURE Cleanup_AttachmentFolder(IN OldID VARCHAR(20), IN NewID VARCHAR(20), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
proc: BEGIN
  DECLARE vOld INT DEFAULT fnInt(OldID);
  DECLARE vNew INT DEFAULT fnInt(NewID);
  DECLARE EXIT HANDLER FOR SQLEXCEPTION BEGIN ROLLBACK; SET RetValue = -1, RetMessage = 'The folder could not be replaced.'; END;
  SET RetMessage = fnCleanupCheck(vOld, vNew, (SELECT COUNT(*) FROM AttachmentFolders f WHERE f.FolderID = vNew));
  IF RetMessage IS NOT NULL THEN SET RetValue = -1; LEAVE proc; END IF;
  START TRANSACTION;
  UPDATE PersonFiles SET FolderID = vNew WHERE FolderID = vOld;
  UPDATE AttachmentFolders SET ParentFolderID = vNew WHERE ParentFolderID = vOld AND FolderID <> vNew;
  COMMIT;
  SET RetValue = 1, RetMessage = '';
END//

CREATE PROCEDURE Cleanup_Certifiers(IN OldID VARCHAR(20), IN NewID VARCHAR(20), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
proc: BEGIN
  DECLARE vOld INT DEFAULT fnInt(OldID);
  DECLARE vNew INT DEFAULT fnInt(NewID);
  DECLARE EXIT HANDLER FOR SQLEXCEPTION BEGIN ROLLBACK; SET RetValue = -1, RetMessage = 'The certifier could not be replaced.'; END;
  SET RetMessage = fnCleanupCheck(vOld, vNew, (SELECT COUNT(*) FROM Certifiers c WHERE c.CertifierID = vNew));
  IF RetMessage IS NOT NULL THEN SET RetValue = -1; LEAVE proc; END IF;
  START TRANSACTION;
  UPDATE PersonDetails SET CertifierID = vNew WHERE CertifierID = vOld;
  UPDATE Qualifications SET CertifierID = vNew WHERE CertifierID = vOld;
  UPDATE TaskBooks SET CertifierID = vNew WHERE CertifierID = vOld;
  COMMIT;
  SET RetValue = 1, RetMessage = '';
END//

CREATE PROCEDURE Cleanup_Courses(IN OldID VARCHAR(20), IN NewID VARCHAR(20), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
proc: BEGIN
  DECLARE vOld INT DEFAULT fnInt(OldID);
  DECLARE vNew INT DEFAULT fnInt(NewID);
  DECLARE EXIT HANDLER FOR 1062 BEGIN ROLLBACK; SET RetValue = -1, RetMessage = 'A record already names both courses; correct it first.'; END;
  DECLARE EXIT HANDLER FOR SQLEXCEPTION BEGIN ROLLBACK; SET RetValue = -1, RetMessage = 'The course could not be replaced.'; END;
  SET RetMessage = fnCleanupCheck(vOld, vNew, (SELECT COUNT(*) FROM Courses c WHERE c.CourseID = vNew));
  IF RetMessage IS NOT NULL THEN SET RetValue = -1; LEAVE proc; END IF;
  START TRANSACTION;
  UPDATE Training SET CourseID = vNew WHERE CourseID = vOld;
  UPDATE ScheduledCourses SET CourseID = vNew WHERE CourseID = vOld;
  UPDATE InstructorHistory SET CourseID = vNew WHERE CourseID = vOld;
  UPDATE JobPrereqCourses SET CourseID = vNew WHERE CourseID = vOld;
  DELETE FROM CourseEquivalencies WHERE (CourseID = vOld AND EquivalentCourseID = vNew) OR (CourseID = vNew AND EquivalentCourseID = vOld);
  UPDATE CourseEquivalencies SET CourseID = vNew WHERE CourseID = vOld;
  UPDATE CourseEquivalencies SET EquivalentCourseID = vNew WHERE EquivalentCourseID = vOld;
  COMMIT;
  SET RetValue = 1, RetMessage = '';
END//

CREATE PROCEDURE Cleanup_Dispatch(IN OldID VARCHAR(20), IN NewID VARCHAR(20), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
proc: BEGIN
  DECLARE vOld INT DEFAULT fnInt(OldID);
  DECLARE vNew INT DEFAULT fnInt(NewID);
  SET RetMessage = fnCleanupCheck(vOld, vNew, (SELECT COUNT(*) FROM CodeReference c WHERE c.CodeID = vNew AND c.CodeGroup = 'Dispatch'));
  IF RetMessage IS NOT NULL THEN SET RetValue = -1; LEAVE proc; END IF;
  UPDATE PersonDetails SET HomeDispatchID = vNew WHERE HomeDispatchID = vOld;
  SET RetValue = 1, RetMessage = '';
END//

CREATE PROCEDURE Cleanup_EmploymentStatus(IN OldID VARCHAR(20), IN NewID VARCHAR(20), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
proc: BEGIN
  DECLARE vOld INT DEFAULT fnInt(OldID);
  DECLARE vNew INT DEFAULT fnInt(NewID);
  SET RetMessage = fnCleanupCheck(vOld, vNew, (SELECT COUNT(*) FROM CodeReference c WHERE c.CodeID = vNew AND c.CodeGroup = 'EmploymentStatus'));
  IF RetMessage IS NOT NULL THEN SET RetValue = -1; LEAVE proc; END IF;
  UPDATE PersonDetails SET EmploymentStatusID = vNew WHERE EmploymentStatusID = vOld;
  SET RetValue = 1, RetMessage = '';
END//

CREATE PROCEDURE Cleanup_Incidents(IN OldID VARCHAR(20), IN NewID VARCHAR(20), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
proc: BEGIN
  DECLARE vOld INT DEFAULT fnInt(OldID);
  DECLARE vNew INT DEFAULT fnInt(NewID);
  SET RetMessage = fnCleanupCheck(vOld, vNew, (SELECT COUNT(*) FROM Incidents i WHERE i.IncidentID = vNew));
  IF RetMessage IS NOT NULL THEN SET RetValue = -1; LEAVE proc; END IF;
  UPDATE Experiences SET IncidentID = vNew WHERE IncidentID = vOld;
  SET RetValue = 1, RetMessage = '';
END//

CREATE PROCEDURE Cleanup_Instructors(IN OldID VARCHAR(20), IN NewID VARCHAR(20), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
proc: BEGIN
  DECLARE vOld INT DEFAULT fnInt(OldID);
  DECLARE vNew INT DEFAULT fnInt(NewID);
  DECLARE EXIT HANDLER FOR SQLEXCEPTION BEGIN ROLLBACK; SET RetValue = -1, RetMessage = 'The instructor could not be replaced.'; END;
  SET RetMessage = fnCleanupCheck(vOld, vNew, (SELECT COUNT(*) FROM Instructors i WHERE i.InstructorID = vNew));
  IF RetMessage IS NOT NULL THEN SET RetValue = -1; LEAVE proc; END IF;
  START TRANSACTION;
  DELETE s FROM ScheduledInstructors s
   WHERE s.InstructorID = vOld
     AND EXISTS (SELECT 1 FROM (SELECT * FROM ScheduledInstructors) n WHERE n.ScheduledCourseID = s.ScheduledCourseID AND n.InstructorID = vNew);
  UPDATE ScheduledInstructors SET InstructorID = vNew WHERE InstructorID = vOld;
  UPDATE Training SET InstructorID = vNew WHERE InstructorID = vOld;
  UPDATE InstructorHistory SET InstructorID = vNew WHERE InstructorID = vOld;
  UPDATE OutsideStudents SET InstructorID = vNew WHERE InstructorID = vOld;
  COMMIT;
  SET RetValue = 1, RetMessage = '';
END//

CREATE PROCEDURE Cleanup_Issuers(IN OldID VARCHAR(20), IN NewID VARCHAR(20), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
proc: BEGIN
  DECLARE vOld INT DEFAULT fnInt(OldID);
  DECLARE vNew INT DEFAULT fnInt(NewID);
  SET RetMessage = fnCleanupCheck(vOld, vNew, (SELECT COUNT(*) FROM Issuers i WHERE i.IssuerID = vNew));
  IF RetMessage IS NOT NULL THEN SET RetValue = -1; LEAVE proc; END IF;
  UPDATE TaskBooks SET IssuerID = vNew WHERE IssuerID = vOld;
  SET RetValue = 1, RetMessage = '';
END//

CREATE PROCEDURE Cleanup_JetPort(IN OldID VARCHAR(20), IN NewID VARCHAR(20), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
proc: BEGIN
  DECLARE vOld INT DEFAULT fnInt(OldID);
  DECLARE vNew INT DEFAULT fnInt(NewID);
  SET RetMessage = fnCleanupCheck(vOld, vNew, (SELECT COUNT(*) FROM CodeReference c WHERE c.CodeID = vNew AND c.CodeGroup = 'JetPort'));
  IF RetMessage IS NOT NULL THEN SET RetValue = -1; LEAVE proc; END IF;
  UPDATE PersonDetails SET PrimaryJetPortID = vNew WHERE PrimaryJetPortID = vOld;
  UPDATE PersonDetails SET SecondaryJetPortID = vNew WHERE SecondaryJetPortID = vOld;
  SET RetValue = 1, RetMessage = '';
END//

CREATE PROCEDURE Cleanup_Jobs(IN OldID VARCHAR(20), IN NewID VARCHAR(20), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
proc: BEGIN
  DECLARE vOld INT DEFAULT fnInt(OldID);
  DECLARE vNew INT DEFAULT fnInt(NewID);
  DECLARE EXIT HANDLER FOR 1062 BEGIN ROLLBACK; SET RetValue = -1, RetMessage = 'A person or rule already names both jobs; correct it first.'; END;
  DECLARE EXIT HANDLER FOR SQLEXCEPTION BEGIN ROLLBACK; SET RetValue = -1, RetMessage = 'The job could not be replaced.'; END;
  SET RetMessage = fnCleanupCheck(vOld, vNew, (SELECT COUNT(*) FROM Jobs j WHERE j.JobID = vNew));
  IF RetMessage IS NOT NULL THEN SET RetValue = -1; LEAVE proc; END IF;
  START TRANSACTION;
  UPDATE Qualifications SET JobID = vNew WHERE JobID = vOld;
  UPDATE Experiences SET JobID = vNew WHERE JobID = vOld;
  UPDATE TargetJobs SET JobID = vNew WHERE JobID = vOld;
  UPDATE TaskBooks SET JobID = vNew WHERE JobID = vOld;
  UPDATE JobCurrencies SET MaintainedJobID = vNew WHERE MaintainedJobID = vOld;
  UPDATE JobCurrencies SET MaintainingJobID = vNew WHERE MaintainingJobID = vOld;
  UPDATE JobPrereqCourses SET JobID = vNew WHERE JobID = vOld;
  UPDATE JobPrereqExperiences SET JobID = vNew WHERE JobID = vOld;
  UPDATE JobPrereqExperiences SET PrereqJobID = vNew WHERE PrereqJobID = vOld;
  DELETE g FROM QLAGroupJobs g
   WHERE g.JobID = vOld AND EXISTS (SELECT 1 FROM (SELECT * FROM QLAGroupJobs) n WHERE n.QLAGroupID = g.QLAGroupID AND n.JobID = vNew);
  UPDATE QLAGroupJobs SET JobID = vNew WHERE JobID = vOld;
  COMMIT;
  SET RetValue = 1, RetMessage = '';
END//

CREATE PROCEDURE Cleanup_Provider(IN OldID VARCHAR(20), IN NewID VARCHAR(20), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
proc: BEGIN
  DECLARE vOld INT DEFAULT fnInt(OldID);
  DECLARE vNew INT DEFAULT fnInt(NewID);
  SET RetMessage = fnCleanupCheck(vOld, vNew, (SELECT COUNT(*) FROM CodeReference c WHERE c.CodeID = vNew AND c.CodeGroup = 'Provider'));
  IF RetMessage IS NOT NULL THEN SET RetValue = -1; LEAVE proc; END IF;
  UPDATE PersonDetails SET ProviderUnitID = vNew WHERE ProviderUnitID = vOld;
  SET RetValue = 1, RetMessage = '';
END//

CREATE PROCEDURE Cleanup_Stations(IN OldID VARCHAR(20), IN NewID VARCHAR(20), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
proc: BEGIN
  DECLARE vOld INT DEFAULT fnInt(OldID);
  DECLARE vNew INT DEFAULT fnInt(NewID);
  SET RetMessage = fnCleanupCheck(vOld, vNew, (SELECT COUNT(*) FROM Stations s WHERE s.StationID = vNew));
  IF RetMessage IS NOT NULL THEN SET RetValue = -1; LEAVE proc; END IF;
  UPDATE PersonDetails SET StationID = vNew WHERE StationID = vOld;
  SET RetValue = 1, RetMessage = '';
END//

-- TeamCrew: NewID 0 unassigns.
CREATE PROCEDURE Cleanup_TeamCrew(IN OldID VARCHAR(20), IN NewID VARCHAR(20), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
proc: BEGIN
  DECLARE vOld INT DEFAULT fnInt(OldID);
  DECLARE vNew INT DEFAULT fnInt(NewID);
  SET RetMessage = fnCleanupCheck(vOld, vNew, (SELECT COUNT(*) FROM CodeReference c WHERE c.CodeID = vNew AND c.CodeGroup = 'TeamCrew') + (vNew = 0));
  IF RetMessage IS NOT NULL THEN SET RetValue = -1; LEAVE proc; END IF;
  UPDATE PersonDetails SET TeamCrewID = NULLIF(vNew, 0) WHERE TeamCrewID = vOld;
  SET RetValue = 1, RetMessage = '';
END//

CREATE PROCEDURE Cleanup_TrainingLocations(IN OldID VARCHAR(20), IN NewID VARCHAR(20), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
proc: BEGIN
  DECLARE vOld INT DEFAULT fnInt(OldID);
  DECLARE vNew INT DEFAULT fnInt(NewID);
  DECLARE EXIT HANDLER FOR SQLEXCEPTION BEGIN ROLLBACK; SET RetValue = -1, RetMessage = 'The training location could not be replaced.'; END;
  SET RetMessage = fnCleanupCheck(vOld, vNew, (SELECT COUNT(*) FROM TrainingLocations l WHERE l.LocationID = vNew));
  IF RetMessage IS NOT NULL THEN SET RetValue = -1; LEAVE proc; END IF;
  START TRANSACTION;
  UPDATE ScheduledCourses SET LocationID = vNew WHERE LocationID = vOld;
  UPDATE Training SET LocationID = vNew WHERE LocationID = vOld;
  UPDATE OutsideStudents SET LocationID = vNew WHERE LocationID = vOld;
  COMMIT;
  SET RetValue = 1, RetMessage = '';
END//

-- Dependencies <category>: the records that name the item (ItemID, Type, Description, ClearinghouseID of a person).
CREATE PROCEDURE Dependencies_Orgs(IN ItemID VARCHAR(20), IN Fieldname VARCHAR(30))
BEGIN
  DECLARE vID INT DEFAULT fnInt(ItemID);
  SELECT p.PersonID AS ItemID, 'Person' AS Type, fnPersonName(p.LastName, p.FirstName, p.MiddleName) AS Description, p.ClearinghouseID
    FROM PersonDetails d JOIN Persons p ON p.PersonID = d.PersonID
   WHERE vID = CASE Fieldname WHEN 'StateNWCGID' THEN d.StateNWCGID WHEN 'OrgLevel1ID' THEN d.OrgLevel1ID
                              WHEN 'OrgLevel2ID' THEN d.OrgLevel2ID WHEN 'OrgLevel3ID' THEN d.OrgLevel3ID
                              WHEN 'OrgLevel4ID' THEN d.OrgLevel4ID WHEN 'OrgLevel5ID' THEN d.OrgLevel5ID END
  UNION ALL
  SELECT u.UserOlaID, 'User OLA', s.UserName, NULL
    FROM UserOlas u JOIN Users s ON s.UserID = u.UserID
   WHERE vID = CASE Fieldname WHEN 'StateNWCGID' THEN u.StateNWCGID WHEN 'OrgLevel1ID' THEN u.OrgLevel1ID
                              WHEN 'OrgLevel2ID' THEN u.OrgLevel2ID WHEN 'OrgLevel3ID' THEN u.OrgLevel3ID
                              WHEN 'OrgLevel4ID' THEN u.OrgLevel4ID WHEN 'OrgLevel5ID' THEN u.OrgLevel5ID END
   ORDER BY Type, Description;
END//

CREATE PROCEDURE Dependencies_Agencies(IN ItemID VARCHAR(20))
BEGIN
  DECLARE vID INT DEFAULT fnInt(ItemID);
  SELECT i.InstructorID AS ItemID, 'Instructor' AS Type, CONCAT(i.LastName, ', ', IFNULL(i.FirstName, '')) AS Description,
         CAST(NULL AS CHAR(20)) AS ClearinghouseID
    FROM Instructors i WHERE i.AgencyID = vID
  UNION ALL
  SELECT t.TrainingID, 'Training', CONCAT(fnPersonName(p.LastName, p.FirstName, p.MiddleName), ' - ', c.CourseCode), p.ClearinghouseID
    FROM Training t JOIN Persons p ON p.PersonID = t.PersonID JOIN Courses c ON c.CourseID = t.CourseID WHERE t.AgencyID = vID
  UNION ALL
  SELECT s.ScheduledCourseID, 'Scheduled Course', CONCAT(c.CourseCode, ' ', DATE_FORMAT(s.StartDate, '%m/%d/%Y')), NULL
    FROM ScheduledCourses s JOIN Courses c ON c.CourseID = s.CourseID WHERE s.AgencyID = vID
  UNION ALL
  SELECT o.OutsideStudentID, 'Outside Student', CONCAT(o.LastName, ', ', IFNULL(o.FirstName, '')), NULL
    FROM OutsideStudents o WHERE o.AgencyID = vID
  UNION ALL
  SELECT l.LocationID, 'Training Location', l.FacilityName, NULL FROM TrainingLocations l WHERE l.AgencyID = vID
   ORDER BY Type, Description;
END//

CREATE PROCEDURE Dependencies_AttachmentFolder(IN ItemID VARCHAR(20))
BEGIN
  DECLARE vID INT DEFAULT fnInt(ItemID);
  SELECT f.PersonFileID AS ItemID, 'Attachment' AS Type,
         CONCAT(fnPersonName(p.LastName, p.FirstName, p.MiddleName), ' - ', f.FileName) AS Description, p.ClearinghouseID
    FROM PersonFiles f JOIN Persons p ON p.PersonID = f.PersonID WHERE f.FolderID = vID
  UNION ALL
  SELECT a.FolderID, 'Folder', a.FolderName, NULL FROM AttachmentFolders a WHERE a.ParentFolderID = vID
   ORDER BY Type, Description;
END//

CREATE PROCEDURE Dependencies_Certifiers(IN ItemID VARCHAR(20))
BEGIN
  DECLARE vID INT DEFAULT fnInt(ItemID);
  SELECT p.PersonID AS ItemID, 'Fitness' AS Type, fnPersonName(p.LastName, p.FirstName, p.MiddleName) AS Description, p.ClearinghouseID
    FROM PersonDetails d JOIN Persons p ON p.PersonID = d.PersonID WHERE d.CertifierID = vID
  UNION ALL
  SELECT q.QualificationID, 'Qualification', CONCAT(fnPersonName(p.LastName, p.FirstName, p.MiddleName), ' - ', j.JobCode), p.ClearinghouseID
    FROM Qualifications q JOIN Persons p ON p.PersonID = q.PersonID JOIN Jobs j ON j.JobID = q.JobID WHERE q.CertifierID = vID
  UNION ALL
  SELECT b.TaskBookID, 'Task Book', CONCAT(fnPersonName(p.LastName, p.FirstName, p.MiddleName), ' - ', j.JobCode), p.ClearinghouseID
    FROM TaskBooks b JOIN Persons p ON p.PersonID = b.PersonID JOIN Jobs j ON j.JobID = b.JobID WHERE b.CertifierID = vID
   ORDER BY Type, Description;
END//

-- Persons whose PersonDetails code column names the item (Dispatch, EmploymentStatus, JetPort, Provider, Stations, TeamCrew).
CREATE PROCEDURE Dependencies_PersonCode(IN pID INT, IN pColumn VARCHAR(30))
BEGIN
  SELECT p.PersonID AS ItemID, 'Person' AS Type, fnPersonName(p.LastName, p.FirstName, p.MiddleName) AS Description, p.ClearinghouseID
    FROM PersonDetails d JOIN Persons p ON p.PersonID = d.PersonID
   WHERE pID = CASE pColumn WHEN 'HomeDispatchID' THEN d.HomeDispatchID WHEN 'EmploymentStatusID' THEN d.EmploymentStatusID
                            WHEN 'ProviderUnitID' THEN d.ProviderUnitID WHEN 'StationID' THEN d.StationID
                            WHEN 'TeamCrewID' THEN d.TeamCrewID END
      OR (pColumn = 'JetPort' AND pID IN (d.PrimaryJetPortID, d.SecondaryJetPortID))
   ORDER BY Description;
END//

CREATE PROCEDURE Dependencies_Dispatch(IN ItemID VARCHAR(20))
BEGIN
  CALL Dependencies_PersonCode(fnInt(ItemID), 'HomeDispatchID');
END//

CREATE PROCEDURE Dependencies_EmploymentStatus(IN ItemID VARCHAR(20))
BEGIN
  CALL Dependencies_PersonCode(fnInt(ItemID), 'EmploymentStatusID');
END//

CREATE PROCEDURE Dependencies_JetPort(IN ItemID VARCHAR(20))
BEGIN
  CALL Dependencies_PersonCode(fnInt(ItemID), 'JetPort');
END//

CREATE PROCEDURE Dependencies_Provider(IN ItemID VARCHAR(20))
BEGIN
  CALL Dependencies_PersonCode(fnInt(ItemID), 'ProviderUnitID');
END//

CREATE PROCEDURE Dependencies_Stations(IN ItemID VARCHAR(20))
BEGIN
  CALL Dependencies_PersonCode(fnInt(ItemID), 'StationID');
END//

CREATE PROCEDURE Dependencies_TeamCrew(IN ItemID VARCHAR(20))
BEGIN
  CALL Dependencies_PersonCode(fnInt(ItemID), 'TeamCrewID');
END//

CREATE PROCEDURE Dependencies_Incidents(IN ItemID VARCHAR(20))
BEGIN
  SELECT x.ExperienceID AS ItemID, 'Experience' AS Type,
         CONCAT(fnPersonName(p.LastName, p.FirstName, p.MiddleName), ' - ', j.JobCode) AS Description, p.ClearinghouseID
    FROM Experiences x JOIN Persons p ON p.PersonID = x.PersonID JOIN Jobs j ON j.JobID = x.JobID
   WHERE x.IncidentID = fnInt(ItemID)
   ORDER BY Description;
END//

CREATE PROCEDURE Dependencies_Instructors(IN ItemID VARCHAR(20))
BEGIN
  DECLARE vID INT DEFAULT fnInt(ItemID);
  SELECT t.TrainingID AS ItemID, 'Training' AS Type,
         CONCAT(fnPersonName(p.LastName, p.FirstName, p.MiddleName), ' - ', c.CourseCode) AS Description, p.ClearinghouseID
    FROM Training t JOIN Persons p ON p.PersonID = t.PersonID JOIN Courses c ON c.CourseID = t.CourseID WHERE t.InstructorID = vID
  UNION ALL
  SELECT h.InstructorHistoryID, 'Instructor History', CONCAT(c.CourseCode, ' ', DATE_FORMAT(h.DateTaught, '%m/%d/%Y')), NULL
    FROM InstructorHistory h JOIN Courses c ON c.CourseID = h.CourseID WHERE h.InstructorID = vID
  UNION ALL
  SELECT s.ScheduledInstructorID, 'Scheduled Course', CONCAT(c.CourseCode, ' ', DATE_FORMAT(k.StartDate, '%m/%d/%Y')), NULL
    FROM ScheduledInstructors s JOIN ScheduledCourses k ON k.ScheduledCourseID = s.ScheduledCourseID
    JOIN Courses c ON c.CourseID = k.CourseID WHERE s.InstructorID = vID
  UNION ALL
  SELECT o.OutsideStudentID, 'Outside Student', CONCAT(o.LastName, ', ', IFNULL(o.FirstName, '')), NULL
    FROM OutsideStudents o WHERE o.InstructorID = vID
   ORDER BY Type, Description;
END//

CREATE PROCEDURE Dependencies_Issuers(IN ItemID VARCHAR(20))
BEGIN
  SELECT b.TaskBookID AS ItemID, 'Task Book' AS Type,
         CONCAT(fnPersonName(p.LastName, p.FirstName, p.MiddleName), ' - ', j.JobCode) AS Description, p.ClearinghouseID
    FROM TaskBooks b JOIN Persons p ON p.PersonID = b.PersonID JOIN Jobs j ON j.JobID = b.JobID
   WHERE b.IssuerID = fnInt(ItemID)
   ORDER BY Description;
END//

CREATE PROCEDURE Dependencies_TrainingLocations(IN ItemID VARCHAR(20))
BEGIN
  DECLARE vID INT DEFAULT fnInt(ItemID);
  SELECT s.ScheduledCourseID AS ItemID, 'Scheduled Course' AS Type,
         CONCAT(c.CourseCode, ' ', DATE_FORMAT(s.StartDate, '%m/%d/%Y')) AS Description, CAST(NULL AS CHAR(20)) AS ClearinghouseID
    FROM ScheduledCourses s JOIN Courses c ON c.CourseID = s.CourseID WHERE s.LocationID = vID
  UNION ALL
  SELECT t.TrainingID, 'Training', CONCAT(fnPersonName(p.LastName, p.FirstName, p.MiddleName), ' - ', c.CourseCode), p.ClearinghouseID
    FROM Training t JOIN Persons p ON p.PersonID = t.PersonID JOIN Courses c ON c.CourseID = t.CourseID WHERE t.LocationID = vID
  UNION ALL
  SELECT o.OutsideStudentID, 'Outside Student', CONCAT(o.LastName, ', ', IFNULL(o.FirstName, '')), NULL
    FROM OutsideStudents o WHERE o.LocationID = vID
   ORDER BY Type, Description;
END//

DELIMITER ;
