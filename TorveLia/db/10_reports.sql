-- Reports: the report definitions, the workforce needs they read, and one FETCH per ReportData class (filters arrive as <Params> XML in ptxtXMLIn).
CREATE TABLE WorkForceNeeds (
  WorkForceNeedID INT AUTO_INCREMENT PRIMARY KEY,
  StateNWCGID     INT NOT NULL,
  OrgLevel1ID     INT NOT NULL,
  OrgLevel2ID     INT NOT NULL,
  OrgLevel3ID     INT NOT NULL,
  OrgLevel4ID     INT NOT NULL,
  OrgLevel5ID     INT NOT NULL,
  JobID           INT NOT NULL,
  TotalNeeds      INT NOT NULL DEFAULT 0,
  Comments        VARCHAR(1000) NULL,
  FOREIGN KEY (JobID) REFERENCES Jobs (JobID),
  FOREIGN KEY (StateNWCGID) REFERENCES Orgs (OrgID),
  FOREIGN KEY (OrgLevel1ID) REFERENCES Orgs (OrgID),
  FOREIGN KEY (OrgLevel2ID) REFERENCES Orgs (OrgID),
  FOREIGN KEY (OrgLevel3ID) REFERENCES Orgs (OrgID),
  FOREIGN KEY (OrgLevel4ID) REFERENCES Orgs (OrgID),
  FOREIGN KEY (OrgLevel5ID) REFERENCES Orgs (OrgID)
);

INSERT INTO Reports (ReportCode, ReportName, ClassName, Description) VALUES
  ('PFE', 'PersonsFitExp.rpt', 'PersonsFitExp', 'Fitness Expiration'),
  ('PMR', 'PersonsMasterRecord.rpt', 'PersonsMasterRecord', 'Person Master Record'),
  ('UPI', 'PersonUpdateInformation.rpt', 'PersonUpdateInformation', 'Person Update Information'),
  ('IQC', 'IncidentQualificationCard.rpt', 'IncidentQualificationCard', 'Incident Qualification Card'),
  ('PWC', 'PersonsCertifications.rpt', 'PersonsCertificationsReport', 'Person''s Certifications'),
  ('PTPREQ', 'PersonsTargetPrerequisites.rpt', 'PersonsTargetPrerequisites', 'Progression to Position Qualifications'),
  ('RTM', 'RequiredTrainingMissing.rpt', 'RequiredTrainingMissingReport', 'Required Training Missing'),
  ('PCQ', 'PersonsCheckQualifications.rpt', 'PersonsCheckQualifications', 'Check Qualifications'),
  ('PI', 'PersonsByIncident.rpt', 'PersonsByIncident', 'Personnel by Incident'),
  ('PNR', 'PersonsNeedingReview.rpt', 'PersonsNeedingReview', 'Persons Needing Review'),
  ('PL', 'PersonnelList.rpt', 'PersonnelList', 'Personnel List'),
  ('FQPL', 'PersonnelFullyQualified.rpt', 'PersonnelFullyQualified', 'Fully Qualified Personnel'),
  ('PQ', 'PersonsQualified.rpt', 'PersonsQualified', 'Persons Qualified'),
  ('PQS', 'PersonsQualifiedSummary.rpt', 'PersonsQualifiedSummary', 'Persons Qualified Summary'),
  ('QEB', 'QualificationsExpireBy.rpt', 'QualificationsExpireBy', 'Qualifications Expiring By'),
  ('PTP', 'PersonsTargetPositions.rpt', 'PersonsTargetPositions', 'Target Positions'),
  ('PTB', 'PersonsTaskBooks.rpt', 'PersonsTaskBooksReport', 'Task Books'),
  ('PTBE', 'PersonsTaskBooksToExpireBy.rpt', 'PersonsTaskBooksToExpireBy', 'Task Books Expiring By'),
  ('OTB', 'OpenTaskBooks.rpt', 'OpenTaskBooksReport', 'Open Task Books'),
  ('TCC', 'TrainingCoursesCompleted.rpt', 'TrainingCoursesCompleted', 'Training Courses Completed'),
  ('TNF', 'TrainingNominationForm.rpt', 'TrainingNominationForm', 'Training Nomination Form'),
  ('TCR', 'TrainingCourseRoster.rpt', 'TrainingCourseRoster', 'Course Roster'),
  ('TCA', 'TrainingCourseAnnouncement.rpt', 'TrainingCourseAnnouncement', 'Course Announcement'),
  ('TCNP', 'TrainingCoursesNeededPosition.rpt', 'TrainingCoursesNeededPosition', 'Courses Needed for Position'),
  ('IH', 'InstructorHistory.rpt', 'InstructorHistoryReport', 'Instructor History'),
  ('TND', 'WorkforceNeeds.rpt', 'WorkforceNeedsReport', 'Workforce Needs'),
  ('TNS', 'WorkforceNeedsAnalysisAreas.rpt', 'WorkforceNeedsAnalysisAreas', 'Workforce Needs by Area'),
  ('TRN', 'TrainingRefreshersNeeded.rpt', 'TrainingRefreshersNeeded', 'Refresher Training Needed'),
  ('PDP', 'RossPersonnelProviderDispatch.rpt', 'RossPersonnelProviderDispatch', 'Personnel by Dispatch and Provider'),
  ('ICH', 'InstructorCourseHistory.rpt', 'InstructorCourseHistoryReport', 'Instructor Course History'),
  ('TCRH', 'TrainingCourseRosterHistory.rpt', 'TrainingCourseRosterHistory', 'Course Roster History'),
  ('TC', 'TrainingCandidates.rpt', 'TrainingCandidates', 'Training Candidates'),
  ('TCNT', 'PersonsNotTakenCourse.rpt', 'PersonsNotTakenCourse', 'Persons Not Taken Course'),
  ('STL', 'ScheduledTrainingList.rpt', 'ScheduledTrainingList', 'Scheduled Training'),
  ('OLA', 'UserOLA.rpt', 'UserOLAReport', 'User OLAs'),
  ('OAS', 'OutsideAgencyStudents.rpt', 'OutsideAgencyStudentsReport', 'Outside Agency Students'),
  ('TCERT', 'TrainingCourseCertificates.rpt', 'TrainingCourseCertificates', 'Training Certificates'),
  ('TCERT1', 'TrainingCourseCertificates1.rpt', 'TrainingCourseCertificates', 'Training Certificates');

-- One row per person with the names, org path and fitness the reports show.
CREATE VIEW vRptPersons AS
SELECT p.PersonID, p.LastName, p.FirstName, p.MiddleName,
       TRIM(CONCAT(p.LastName, ', ', p.FirstName, ' ', IFNULL(p.MiddleName, ''))) AS FullName,
       p.IsRossPerson, d.Email, d.WorkPhone1 AS WorkPhone, d.CellPhone, d.Fax, d.JobTitle, d.ReviewDate,
       d.StateNWCGID, d.OrgLevel1ID, d.OrgLevel2ID, d.OrgLevel3ID, d.OrgLevel4ID, d.OrgLevel5ID,
       CONCAT_WS(' / ', o0.Abbreviation, NULLIF(o1.Abbreviation, '(Placeholder)'), NULLIF(o2.Abbreviation, '(Placeholder)'),
                 NULLIF(o3.Abbreviation, '(Placeholder)'), NULLIF(o4.Abbreviation, '(Placeholder)'),
                 NULLIF(o5.Abbreviation, '(Placeholder)')) AS Orgs,
       d.EmploymentStatusID, es.CodeValue AS EmploymentStatus, d.TeamCrewID, tc.CodeValue AS TeamCrew, d.StationID,
       d.HomeDispatchID, hd.CodeAbbrev AS Dispatch, d.ProviderUnitID, pu.CodeAbbrev AS Provider,
       fl.CodeValue AS FitnessLevel, fl.Sequence AS FitnessSequence, d.ExpirationDate AS FitnessExpirationDate
  FROM Persons p
  JOIN PersonDetails d ON d.PersonID = p.PersonID
  JOIN Orgs o0 ON o0.OrgID = d.StateNWCGID
  JOIN Orgs o1 ON o1.OrgID = d.OrgLevel1ID
  JOIN Orgs o2 ON o2.OrgID = d.OrgLevel2ID
  JOIN Orgs o3 ON o3.OrgID = d.OrgLevel3ID
  JOIN Orgs o4 ON o4.OrgID = d.OrgLevel4ID
  JOIN Orgs o5 ON o5.OrgID = d.OrgLevel5ID
  LEFT JOIN CodeReference es ON es.CodeID = d.EmploymentStatusID
  LEFT JOIN CodeReference tc ON tc.CodeID = d.TeamCrewID
  LEFT JOIN CodeReference hd ON hd.CodeID = d.HomeDispatchID
  LEFT JOIN CodeReference pu ON pu.CodeID = d.ProviderUnitID
  LEFT JOIN CodeReference fl ON fl.CodeID = d.FitnessLevelID;

-- Jobs and courses with their hazard and the fitness sequence the job asks for.
CREATE VIEW vRptJobs AS
SELECT j.JobID, j.JobCode, j.Title, h.CodeValue AS HazardType, h.CodeAbbrev AS HazardAbbr, j.StandardLevelID,
       f.Sequence AS JobFitnessSequence
  FROM Jobs j JOIN CodeReference h ON h.CodeID = j.HazardTypeID LEFT JOIN CodeReference f ON f.CodeID = j.FitnessLevelID;

CREATE VIEW vRptCourses AS
SELECT c.CourseID, c.CourseCode, c.Title, h.CodeValue AS HazardType, h.CodeAbbrev AS HazardAbbr, c.Hours, c.IsRefresher,
       c.RefresherPeriod
  FROM Courses c JOIN CodeReference h ON h.CodeID = c.HazardTypeID;

-- Qualifications with their type (JOB qualified, TRN trainee, SKL skill).
CREATE VIEW vRptQuals AS
SELECT q.QualificationID, q.PersonID, q.JobID, t.CodeAbbrev AS QualTypeAbbr, t.CodeValue AS QualType, q.EffectiveDate,
       q.ExpirationDate, q.PositionPriority, q.Comments
  FROM Qualifications q JOIN CodeReference t ON t.CodeID = q.QualTypeID;

DELIMITER //

-- Filter helpers: an id in a <Tag>id</Tag>... list; a person in the chosen orgs, employment statuses and teams/crews.
CREATE FUNCTION fnInList(pList TEXT, pTag VARCHAR(50), pId INT) RETURNS TINYINT(1) DETERMINISTIC
  RETURN pId IS NOT NULL AND IFNULL(pList, '') <> '' AND ExtractValue(pList, CONCAT('count(/', pTag, '[. = ', pId, '])')) > 0//

CREATE FUNCTION fnRptList(pXml LONGTEXT, pKey VARCHAR(50)) RETURNS TEXT DETERMINISTIC
  RETURN IFNULL(fnXml(pXml, CONCAT('/Params/', pKey)), '')//

CREATE FUNCTION fnRptCode(pXml LONGTEXT, pKey VARCHAR(50), pAllKey VARCHAR(50), pCode INT) RETURNS TINYINT(1) DETERMINISTIC
  RETURN fnRptList(pXml, pKey) = '' OR IFNULL(fnBool(fnXml(pXml, CONCAT('/Params/', pAllKey))), 0) = 1
      OR fnInList(fnRptList(pXml, pKey), pKey, pCode)//

CREATE FUNCTION fnRptOrg(pXml LONGTEXT, pKey VARCHAR(50), pOrgID INT) RETURNS TINYINT(1) DETERMINISTIC
  RETURN IFNULL(fnInt(fnXml(pXml, CONCAT('/Params/', pKey))), pOrgID) = pOrgID//

CREATE FUNCTION fnRptFits(pXml LONGTEXT, pPersonID INT) RETURNS TINYINT(1) NOT DETERMINISTIC READS SQL DATA
  RETURN EXISTS (SELECT 1 FROM PersonDetails d
                  WHERE d.PersonID = pPersonID
                    AND fnRptOrg(pXml, 'StateNWCG', d.StateNWCGID) AND fnRptOrg(pXml, 'OrgLevel1', d.OrgLevel1ID)
                    AND fnRptOrg(pXml, 'OrgLevel2', d.OrgLevel2ID) AND fnRptOrg(pXml, 'OrgLevel3', d.OrgLevel3ID)
                    AND fnRptOrg(pXml, 'OrgLevel4', d.OrgLevel4ID) AND fnRptOrg(pXml, 'OrgLevel5', d.OrgLevel5ID)
                    AND fnRptCode(pXml, 'EmploymentStatus', 'AllStatusSelected', d.EmploymentStatusID)
                    AND fnRptCode(pXml, 'TeamCrew', 'AllTeamCrewSelected', d.TeamCrewID))//

-- Person sets shared by the person reports (PersonID list in the parameters).
CREATE PROCEDURE RptPersonInfo(IN x LONGTEXT)
BEGIN
  SELECT rp.PersonID, rp.FullName, rp.Email, rp.Orgs, rp.JobTitle, rp.WorkPhone, rp.CellPhone, rp.EmploymentStatus, rp.TeamCrew,
         rp.FitnessLevel, rp.FitnessExpirationDate, rp.IsRossPerson,
         fnXml(x, '/Params/Approver') AS Approver, fnXml(x, '/Params/ApproverTitle') AS ApproverTitle,
         fnDate(fnXml(x, '/Params/ApprovalDate')) AS ApprovalDate
    FROM vRptPersons rp WHERE fnInList(fnRptList(x, 'PersonID'), 'PersonID', rp.PersonID) ORDER BY rp.FullName;
END//

CREATE PROCEDURE RptPersonQuals(IN x LONGTEXT)
BEGIN
  SELECT q.QualificationID, q.PersonID, q.JobID, j.JobCode, j.Title, j.HazardType, q.QualType, q.EffectiveDate,
         q.ExpirationDate, q.PositionPriority
    FROM vRptQuals q JOIN vRptJobs j ON j.JobID = q.JobID
   WHERE fnInList(fnRptList(x, 'PersonID'), 'PersonID', q.PersonID) ORDER BY q.PersonID, j.JobCode;
END//

CREATE PROCEDURE RptPersonTargets(IN x LONGTEXT)
BEGIN
  SELECT t.TargetID, t.PersonID, t.JobID, j.JobCode, j.Title, j.HazardType, t.TargetPriority, t.TargetCreatedDate
    FROM TargetJobs t JOIN vRptJobs j ON j.JobID = t.JobID
   WHERE fnInList(fnRptList(x, 'PersonID'), 'PersonID', t.PersonID) ORDER BY t.PersonID, t.TargetPriority, j.JobCode;
END//

CREATE PROCEDURE RptPersonTaskBooks(IN x LONGTEXT)
BEGIN
  SELECT b.TaskBookID, b.PersonID, b.JobID, j.JobCode, j.Title, j.HazardType, b.InitiatedDate, b.ExpirationDate,
         b.CompletedDate, b.CertificationDate
    FROM TaskBooks b JOIN vRptJobs j ON j.JobID = b.JobID
   WHERE fnInList(fnRptList(x, 'PersonID'), 'PersonID', b.PersonID) ORDER BY b.PersonID, j.JobCode;
END//

CREATE PROCEDURE RptPersonTraining(IN x LONGTEXT)
BEGIN
  SELECT c.CourseID, c.CourseCode, c.Title, c.HazardType, t.PlannedDate, t.PersonID AS PersonId, t.Priority AS CoursePriority,
         t.CompletedDate, t.Score, CONCAT_WS(', ', i.LastName, i.FirstName) AS Instructor, l.FacilityName AS CourseLocation,
         t.Hours, a.AgencyName AS HostAgency, t.Comments
    FROM Training t JOIN vRptCourses c ON c.CourseID = t.CourseID
    LEFT JOIN Instructors i ON i.InstructorID = t.InstructorID
    LEFT JOIN TrainingLocations l ON l.LocationID = t.LocationID
    LEFT JOIN Agencies a ON a.AgencyID = t.AgencyID
   WHERE fnInList(fnRptList(x, 'PersonID'), 'PersonID', t.PersonID) ORDER BY t.PersonID, c.CourseCode;
END//

CREATE PROCEDURE RptPersonExperience(IN x LONGTEXT)
BEGIN
  SELECT e.ExperienceID, e.PersonID, e.JobID, j.JobCode, j.Title, i.IncidentNumber, i.IncidentName, e.ExperienceDate,
         et.CodeValue AS ExperienceType, ev.CodeValue AS Evaluation, e.OperationalPeriods
    FROM Experiences e JOIN vRptJobs j ON j.JobID = e.JobID JOIN Incidents i ON i.IncidentID = e.IncidentID
    JOIN CodeReference et ON et.CodeID = e.ExperienceTypeID LEFT JOIN CodeReference ev ON ev.CodeID = e.EvaluationID
   WHERE fnInList(fnRptList(x, 'PersonID'), 'PersonID', e.PersonID) ORDER BY e.PersonID, e.ExperienceDate;
END//

CREATE PROCEDURE PersonsMasterRecord_Fetch(IN ptxtXMLIn LONGTEXT)
BEGIN
  CALL RptPersonInfo(ptxtXMLIn);
  CALL RptPersonQuals(ptxtXMLIn);
  CALL RptPersonTargets(ptxtXMLIn);
  CALL RptPersonTaskBooks(ptxtXMLIn);
  CALL RptPersonTraining(ptxtXMLIn);
  CALL RptPersonExperience(ptxtXMLIn);
  SELECT u.CourseID, u.CourseCode, u.Title, u.HazardType FROM (
    SELECT e.CourseID, q.CourseCode, q.Title, q.HazardType FROM CourseEquivalencies e JOIN vRptCourses q ON q.CourseID = e.EquivalentCourseID
    UNION ALL
    SELECT e.EquivalentCourseID, q.CourseCode, q.Title, q.HazardType FROM CourseEquivalencies e JOIN vRptCourses q ON q.CourseID = e.CourseID) u;
  SELECT f.PersonFileID, f.PersonID, f.FileName, f.FolderID, f.MimeType, f.CreatedDate
    FROM PersonFiles f WHERE fnInList(fnRptList(ptxtXMLIn, 'PersonID'), 'PersonID', f.PersonID) ORDER BY f.PersonID, f.FileName;
END//

CREATE PROCEDURE PersonUpdateInformation_Fetch(IN ptxtXMLIn LONGTEXT)
BEGIN
  CALL RptPersonInfo(ptxtXMLIn);
  CALL RptPersonTraining(ptxtXMLIn);
  SELECT u.CourseID, u.CourseCode, u.Title, u.HazardType FROM (
    SELECT e.CourseID, q.CourseCode, q.Title, q.HazardType FROM CourseEquivalencies e JOIN vRptCourses q ON q.CourseID = e.EquivalentCourseID
    UNION ALL
    SELECT e.EquivalentCourseID, q.CourseCode, q.Title, q.HazardType FROM CourseEquivalencies e JOIN vRptCourses q ON q.CourseID = e.CourseID) u;
END//

CREATE PROCEDURE PersonsCertificationsReport_Fetch(IN ptxtXMLIn LONGTEXT)
BEGIN
  CALL RptPersonInfo(ptxtXMLIn);
  CALL RptPersonQuals(ptxtXMLIn);
  CALL RptPersonTargets(ptxtXMLIn);
  CALL RptPersonTaskBooks(ptxtXMLIn);
  CALL RptPersonTraining(ptxtXMLIn);
  CALL RptPersonExperience(ptxtXMLIn);
END//

-- Incident Qualification Card: targets, skills, trainee and qualified positions; [5] expired qualifications.
CREATE PROCEDURE IncidentQualificationCard_Fetch(IN ptxtXMLIn LONGTEXT)
BEGIN
  DECLARE vP TEXT DEFAULT fnRptList(ptxtXMLIn, 'PersonID');
  CALL RptPersonInfo(ptxtXMLIn);
  SELECT t.PersonID, t.JobID, j.JobCode, j.Title, j.HazardType, t.TargetPriority
    FROM TargetJobs t JOIN vRptJobs j ON j.JobID = t.JobID WHERE fnInList(vP, 'PersonID', t.PersonID) ORDER BY t.PersonID, j.JobCode;
  SELECT q.QualificationID, q.PersonID, q.JobID, j.JobCode, j.Title, j.HazardType, j.StandardLevelID AS QualificationLevelID,
         q.EffectiveDate, q.ExpirationDate
    FROM vRptQuals q JOIN vRptJobs j ON j.JobID = q.JobID WHERE q.QualTypeAbbr = 'SKL' AND fnInList(vP, 'PersonID', q.PersonID)
   ORDER BY q.PersonID, j.JobCode;
  SELECT q.QualificationID, q.PersonID, q.JobID, j.JobCode, j.Title, j.HazardType, j.StandardLevelID AS QualificationLevelID,
         q.EffectiveDate, q.ExpirationDate
    FROM vRptQuals q JOIN vRptJobs j ON j.JobID = q.JobID WHERE q.QualTypeAbbr = 'TRN' AND fnInList(vP, 'PersonID', q.PersonID)
   ORDER BY q.PersonID, j.JobCode;
  SELECT q.QualificationID, q.PersonID, q.JobID, j.JobCode, j.Title, j.HazardType, j.StandardLevelID AS QualificationLevelID,
         q.EffectiveDate, q.ExpirationDate
    FROM vRptQuals q JOIN vRptJobs j ON j.JobID = q.JobID WHERE q.QualTypeAbbr = 'JOB' AND fnInList(vP, 'PersonID', q.PersonID)
   ORDER BY q.PersonID, j.JobCode;
  SELECT q.QualificationID FROM Qualifications q
   WHERE fnInList(vP, 'PersonID', q.PersonID) AND q.ExpirationDate IS NOT NULL AND q.ExpirationDate < CURDATE();
END//

-- Progression to position qualifications: what each target needs and what the person has done.
CREATE PROCEDURE PersonsTargetPrerequisites_Fetch(IN ptxtXMLIn LONGTEXT)
BEGIN
  DECLARE vP TEXT DEFAULT fnRptList(ptxtXMLIn, 'PersonID');
  SELECT t.TargetID, t.PersonID, rp.FullName, t.JobID, j.JobCode, j.Title, j.HazardType, t.TargetPriority
    FROM TargetJobs t JOIN vRptJobs j ON j.JobID = t.JobID JOIN vRptPersons rp ON rp.PersonID = t.PersonID
   WHERE fnInList(vP, 'PersonID', t.PersonID) ORDER BY rp.FullName, j.JobCode;
  SELECT t.TargetID, t.PersonID AS PersonId, t.JobID, c.CourseID AS CourseId, c.CourseCode, c.Title, c.HazardType
    FROM TargetJobs t JOIN JobPrereqCourses pc ON pc.JobID = t.JobID JOIN vRptCourses c ON c.CourseID = pc.CourseID
   WHERE fnInList(vP, 'PersonID', t.PersonID) ORDER BY t.TargetID, c.CourseCode;
  SELECT t.PersonID AS PersonId, t.CourseID AS CourseId, c.CourseCode, t.CompletedDate
    FROM Training t JOIN vRptCourses c ON c.CourseID = t.CourseID
   WHERE fnInList(vP, 'PersonID', t.PersonID) AND t.CompletedDate IS NOT NULL;
  SELECT t.TargetID, t.PersonID, t.JobID AS PositionJobId, pe.PrereqGroup, et.CodeAbbrev AS ExperienceAbbr,
         et.CodeValue AS ExperienceType, j.JobCode, j.HazardType, j.Title, pe.PrereqJobID AS PrereqJobId
    FROM TargetJobs t JOIN JobPrereqExperiences pe ON pe.JobID = t.JobID JOIN vRptJobs j ON j.JobID = pe.PrereqJobID
    JOIN CodeReference et ON et.CodeID = pe.ExperienceTypeID
   WHERE fnInList(vP, 'PersonID', t.PersonID) ORDER BY t.TargetID, t.JobID, pe.PrereqGroup, j.JobCode;
  SELECT t.JobID AS JobId, t.PersonID AS PersonId, pe.PrereqJobID AS PrereqJobId, MAX(e.ExperienceDate) AS ExperienceDate
    FROM TargetJobs t JOIN JobPrereqExperiences pe ON pe.JobID = t.JobID
    JOIN Experiences e ON e.PersonID = t.PersonID AND e.JobID = pe.PrereqJobID
   WHERE fnInList(vP, 'PersonID', t.PersonID) GROUP BY t.JobID, t.PersonID, pe.PrereqJobID;
  SELECT t.JobID AS JobId, t.PersonID AS PersonId, pe.PrereqJobID AS PrereqJobId, b.CompletedDate
    FROM TargetJobs t JOIN JobPrereqExperiences pe ON pe.JobID = t.JobID
    JOIN TaskBooks b ON b.PersonID = t.PersonID AND b.JobID = pe.PrereqJobID AND b.CompletedDate IS NOT NULL
   WHERE fnInList(vP, 'PersonID', t.PersonID);
  SELECT e.CourseID AS CourseId, e.CourseCode, e.CodeAbbrev FROM (
    SELECT e.CourseID, q.CourseCode, q.HazardAbbr AS CodeAbbrev FROM CourseEquivalencies e JOIN vRptCourses q ON q.CourseID = e.EquivalentCourseID
    UNION ALL
    SELECT e.EquivalentCourseID, q.CourseCode, q.HazardAbbr FROM CourseEquivalencies e JOIN vRptCourses q ON q.CourseID = e.CourseID) e;
END//

-- Required training missing: the courses the persons' qualifications and targets require, and what they completed.
CREATE PROCEDURE RequiredTrainingMissingReport_Fetch(IN ptxtXMLIn LONGTEXT)
BEGIN
  DECLARE vP TEXT DEFAULT fnRptList(ptxtXMLIn, 'PersonID');
  SELECT q.PersonID, rp.FullName, q.JobID, j.JobCode, j.Title, j.HazardType, q.QualType
    FROM vRptQuals q JOIN vRptJobs j ON j.JobID = q.JobID JOIN vRptPersons rp ON rp.PersonID = q.PersonID
   WHERE fnInList(vP, 'PersonID', q.PersonID)
  UNION ALL
  SELECT t.PersonID, rp.FullName, t.JobID, j.JobCode, j.Title, j.HazardType, 'Target'
    FROM TargetJobs t JOIN vRptJobs j ON j.JobID = t.JobID JOIN vRptPersons rp ON rp.PersonID = t.PersonID
   WHERE fnInList(vP, 'PersonID', t.PersonID);
  SELECT DISTINCT s.PersonID AS PersonId, s.JobID, c.CourseID AS CourseId, c.CourseCode, c.Title, c.HazardType
    FROM (SELECT PersonID, JobID FROM Qualifications UNION SELECT PersonID, JobID FROM TargetJobs) s
    JOIN JobPrereqCourses pc ON pc.JobID = s.JobID JOIN vRptCourses c ON c.CourseID = pc.CourseID
   WHERE fnInList(vP, 'PersonID', s.PersonID) ORDER BY s.PersonID, c.CourseCode;
  SELECT t.PersonID AS PersonId, t.CourseID AS CourseId, t.CompletedDate
    FROM Training t WHERE fnInList(vP, 'PersonID', t.PersonID) AND t.CompletedDate IS NOT NULL;
  SELECT u.EquivalentCourseId, u.CourseId, u.CourseCode, u.CodeAbbrev FROM (
    SELECT e.EquivalentCourseID AS EquivalentCourseId, e.CourseID AS CourseId, q.CourseCode, q.HazardAbbr AS CodeAbbrev
      FROM CourseEquivalencies e JOIN vRptCourses q ON q.CourseID = e.EquivalentCourseID
    UNION ALL
    SELECT e.CourseID, e.EquivalentCourseID, q.CourseCode, q.HazardAbbr
      FROM CourseEquivalencies e JOIN vRptCourses q ON q.CourseID = e.CourseID) u;
END//

-- Check qualifications: expired fitness, expired qualifications and task books, fitness below the position's.
CREATE PROCEDURE PersonsCheckQualifications_Fetch(IN ptxtXMLIn LONGTEXT)
BEGIN
  DECLARE vP TEXT DEFAULT fnRptList(ptxtXMLIn, 'PersonID');
  CALL RptPersonInfo(ptxtXMLIn);
  SELECT rp.PersonID, rp.FullName, rp.FitnessLevel, rp.FitnessExpirationDate
    FROM vRptPersons rp WHERE fnInList(vP, 'PersonID', rp.PersonID) AND rp.FitnessExpirationDate < CURDATE();
  SELECT q.PersonID, j.JobCode, j.Title, j.HazardType, q.QualType, q.ExpirationDate
    FROM vRptQuals q JOIN vRptJobs j ON j.JobID = q.JobID
   WHERE fnInList(vP, 'PersonID', q.PersonID) AND q.ExpirationDate < CURDATE();
  SELECT b.PersonID, j.JobCode, j.Title, j.HazardType, b.InitiatedDate, b.ExpirationDate
    FROM TaskBooks b JOIN vRptJobs j ON j.JobID = b.JobID
   WHERE fnInList(vP, 'PersonID', b.PersonID) AND b.CompletedDate IS NULL AND b.ExpirationDate < CURDATE();
  SELECT q.PersonID, j.JobCode, j.Title, j.HazardType, rp.FitnessLevel, f.CodeValue AS RequiredFitnessLevel
    FROM vRptQuals q JOIN vRptJobs j ON j.JobID = q.JobID JOIN Jobs jj ON jj.JobID = q.JobID
    JOIN CodeReference f ON f.CodeID = jj.FitnessLevelID JOIN vRptPersons rp ON rp.PersonID = q.PersonID
   WHERE fnInList(vP, 'PersonID', q.PersonID) AND IFNULL(rp.FitnessSequence, 99) > f.Sequence;
END//

-- Fitness expiring between two dates, by orgs, employment status, team/crew, integration persons.
CREATE PROCEDURE PersonsFitExp_Fetch(IN ptxtXMLIn LONGTEXT)
BEGIN
  DECLARE vStart DATETIME DEFAULT fnDate(fnXml(ptxtXMLIn, '/Params/StartDate'));
  DECLARE vEnd DATETIME DEFAULT fnDate(fnXml(ptxtXMLIn, '/Params/EndDate'));
  DECLARE vRoss INT DEFAULT IFNULL(fnInt(fnXml(ptxtXMLIn, '/Params/RossPersonsOnly')), 0);
  SELECT rp.PersonID, rp.FullName, rp.Email, rp.Orgs, rp.TeamCrew, rp.FitnessLevel, rp.FitnessExpirationDate, rp.IsRossPerson
    FROM vRptPersons rp
   WHERE rp.FitnessExpirationDate >= IFNULL(vStart, '1900-01-01') AND rp.FitnessExpirationDate <= IFNULL(vEnd, '9999-12-31')
     AND (vRoss = 0 OR rp.IsRossPerson = 1) AND fnRptFits(ptxtXMLIn, rp.PersonID)
   ORDER BY rp.FitnessExpirationDate, rp.FullName;
  SELECT vStart AS StartDate, vEnd AS EndDate;
END//

CREATE PROCEDURE PersonsByIncident_Fetch(IN ptxtXMLIn LONGTEXT)
BEGIN
  DECLARE vI TEXT DEFAULT fnRptList(ptxtXMLIn, 'IncidentID');
  SELECT i.IncidentID, i.IncidentNumber, i.IncidentName, i.StartDate, h.CodeValue AS HazardType
    FROM Incidents i JOIN CodeReference h ON h.CodeID = i.HazardTypeID WHERE fnInList(vI, 'IncidentID', i.IncidentID)
   ORDER BY i.StartDate DESC;
  SELECT e.IncidentID, rp.PersonID, rp.FullName, rp.Orgs, j.JobCode, j.Title, et.CodeValue AS ExperienceType, e.ExperienceDate,
         e.OperationalPeriods
    FROM Experiences e JOIN vRptPersons rp ON rp.PersonID = e.PersonID JOIN vRptJobs j ON j.JobID = e.JobID
    JOIN CodeReference et ON et.CodeID = e.ExperienceTypeID
   WHERE fnInList(vI, 'IncidentID', e.IncidentID) ORDER BY e.IncidentID, rp.FullName;
END//

CREATE PROCEDURE PersonsNeedingReview_Fetch(IN ptxtXMLIn LONGTEXT)
BEGIN
  DECLARE vDate DATETIME DEFAULT IFNULL(fnDate(fnXml(ptxtXMLIn, '/Params/ReviewDate')), CURDATE());
  DECLARE vRoss INT DEFAULT IFNULL(fnInt(fnXml(ptxtXMLIn, '/Params/RossPersonsOnly')), 0);
  SELECT rp.PersonID, rp.FullName, rp.Email, rp.Orgs, rp.ReviewDate, rp.IsRossPerson
    FROM vRptPersons rp
   WHERE (rp.ReviewDate IS NULL OR rp.ReviewDate <= vDate) AND (vRoss = 0 OR rp.IsRossPerson = 1) AND fnRptFits(ptxtXMLIn, rp.PersonID)
   ORDER BY rp.FullName;
  SELECT vDate AS ReviewDate;
END//

-- Personnel lists: by orgs or by station; FQPL adds the qualifications and those due a refresher.
CREATE PROCEDURE RptPersonnel(IN x LONGTEXT)
BEGIN
  DECLARE vStation INT DEFAULT fnInt(fnXml(x, '/Params/Station'));
  DECLARE vRoss TINYINT DEFAULT IFNULL(fnBool(fnXml(x, '/Params/RossPersons')), 0);
  SELECT rp.PersonID, rp.FullName, rp.Email, rp.Orgs, rp.JobTitle, rp.WorkPhone, rp.EmploymentStatus, rp.TeamCrew,
         rp.FitnessLevel, rp.FitnessExpirationDate, rp.IsRossPerson
    FROM vRptPersons rp
   WHERE (vRoss = 0 OR rp.IsRossPerson = 1)
     AND (CASE WHEN vStation IS NOT NULL THEN rp.StationID = vStation ELSE fnRptFits(x, rp.PersonID) END)
   ORDER BY rp.FullName;
END//

CREATE PROCEDURE PersonnelList_Fetch(IN ptxtXMLIn LONGTEXT)
BEGIN
  CALL RptPersonnel(ptxtXMLIn);
END//

CREATE PROCEDURE PersonnelFullyQualified_Fetch(IN ptxtXMLIn LONGTEXT)
BEGIN
  CALL RptPersonnel(ptxtXMLIn);
  SELECT q.QualificationID, q.PersonID, j.JobCode, j.Title, j.HazardType, q.QualType, q.ExpirationDate
    FROM vRptQuals q JOIN vRptJobs j ON j.JobID = q.JobID WHERE q.QualTypeAbbr = 'JOB' ORDER BY q.PersonID, j.JobCode;
  SELECT q.QualificationID FROM Qualifications q WHERE q.ExpirationDate IS NOT NULL AND q.ExpirationDate < CURDATE();
END//

-- Persons Qualified: the chosen jobs, the persons qualified, trainee and skilled in them, quals without a current refresher.
CREATE PROCEDURE RptQualifiedPersons(IN x LONGTEXT, IN pType VARCHAR(10))
BEGIN
  SELECT q.JobID, rp.PersonID, rp.FullName, rp.Email, rp.Orgs, rp.IsRossPerson, q.QualificationID,
         q.ExpirationDate AS QualificationExpirationDate, rp.FitnessExpirationDate, rp.FitnessLevel, j.JobFitnessSequence,
         rp.FitnessSequence, q.PositionPriority
    FROM vRptQuals q JOIN vRptPersons rp ON rp.PersonID = q.PersonID JOIN vRptJobs j ON j.JobID = q.JobID
   WHERE q.QualTypeAbbr = pType AND fnInList(fnRptList(x, 'JobId'), 'JobId', q.JobID) AND fnRptFits(x, rp.PersonID)
   ORDER BY j.JobCode, rp.FullName;
END//

CREATE PROCEDURE RptJobsChosen(IN x LONGTEXT)
BEGIN
  SELECT j.JobID, j.JobCode, j.Title, j.HazardType FROM vRptJobs j WHERE fnInList(fnRptList(x, 'JobId'), 'JobId', j.JobID)
   ORDER BY j.JobCode;
END//

CREATE PROCEDURE PersonsQualified_Fetch(IN ptxtXMLIn LONGTEXT)
BEGIN
  CALL RptJobsChosen(ptxtXMLIn);
  CALL RptQualifiedPersons(ptxtXMLIn, 'JOB');
  CALL RptQualifiedPersons(ptxtXMLIn, 'TRN');
  CALL RptQualifiedPersons(ptxtXMLIn, 'SKL');
  SELECT q.QualificationID FROM Qualifications q
   WHERE EXISTS (SELECT 1 FROM Courses c WHERE c.IsRefresher = 1)
     AND NOT EXISTS (SELECT 1 FROM Training t JOIN Courses c ON c.CourseID = t.CourseID
                      WHERE t.PersonID = q.PersonID AND c.IsRefresher = 1
                        AND t.CompletedDate >= CURDATE() - INTERVAL IFNULL(c.RefresherPeriod, 12) MONTH);
  SELECT p.PropertyValue FROM IqsProperties p WHERE p.PropertyName = 'FitnessOverride';
END//

CREATE PROCEDURE PersonsQualifiedSummary_Fetch(IN ptxtXMLIn LONGTEXT)
BEGIN
  CALL PersonsQualified_Fetch(ptxtXMLIn);
END//

CREATE PROCEDURE QualificationsExpireBy_Fetch(IN ptxtXMLIn LONGTEXT)
BEGIN
  DECLARE vStart DATETIME DEFAULT fnDate(fnXml(ptxtXMLIn, '/Params/StartDate'));
  DECLARE vEnd DATETIME DEFAULT fnDate(fnXml(ptxtXMLIn, '/Params/EndDate'));
  CALL RptJobsChosen(ptxtXMLIn);
  SELECT q.JobID, rp.PersonID, rp.FullName, rp.Email, rp.Orgs, rp.IsRossPerson, q.QualType, q.ExpirationDate
    FROM vRptQuals q JOIN vRptPersons rp ON rp.PersonID = q.PersonID
   WHERE fnInList(fnRptList(ptxtXMLIn, 'JobId'), 'JobId', q.JobID) AND fnRptFits(ptxtXMLIn, rp.PersonID)
     AND q.ExpirationDate >= IFNULL(vStart, '1900-01-01') AND q.ExpirationDate <= IFNULL(vEnd, '9999-12-31')
   ORDER BY q.ExpirationDate, rp.FullName;
  SELECT vStart AS StartDate, vEnd AS EndDate;
END//

CREATE PROCEDURE PersonsTargetPositions_Fetch(IN ptxtXMLIn LONGTEXT)
BEGIN
  CALL RptJobsChosen(ptxtXMLIn);
  SELECT t.JobID, rp.PersonID, rp.FullName, rp.Email, rp.Orgs, rp.IsRossPerson, t.TargetPriority
    FROM TargetJobs t JOIN vRptPersons rp ON rp.PersonID = t.PersonID
   WHERE fnInList(fnRptList(ptxtXMLIn, 'JobId'), 'JobId', t.JobID) AND fnRptFits(ptxtXMLIn, rp.PersonID)
   ORDER BY t.TargetPriority, rp.FullName;
END//

-- Task book reports: the persons' task books in the chosen jobs (all, expiring between dates, open) and their targets.
CREATE PROCEDURE RptTaskBookPersons(IN x LONGTEXT, IN pKind VARCHAR(10))
BEGIN
  DECLARE vStart DATETIME DEFAULT fnDate(fnXml(x, '/Params/StartDate'));
  DECLARE vEnd DATETIME DEFAULT fnDate(fnXml(x, '/Params/EndDate'));
  SELECT b.JobID, rp.PersonID AS PersonId, rp.FullName, rp.Email, rp.Orgs, rp.IsRossPerson, b.InitiatedDate, b.ExpirationDate,
         b.CompletedDate, b.CertificationDate
    FROM TaskBooks b JOIN vRptPersons rp ON rp.PersonID = b.PersonID
   WHERE fnInList(fnRptList(x, 'JobId'), 'JobId', b.JobID) AND fnRptFits(x, rp.PersonID)
     AND (pKind = 'ALL' OR (pKind = 'OPEN' AND b.CompletedDate IS NULL)
          OR (pKind = 'EXPIRE' AND b.ExpirationDate >= IFNULL(vStart, '1900-01-01') AND b.ExpirationDate <= IFNULL(vEnd, '9999-12-31')))
   ORDER BY rp.FullName;
END//

CREATE PROCEDURE RptTaskBookTargets(IN x LONGTEXT)
BEGIN
  SELECT t.PersonID AS PersonId, j.JobCode, j.HazardAbbr AS HazardType, t.TargetPriority
    FROM TargetJobs t JOIN vRptJobs j ON j.JobID = t.JobID
   WHERE t.PersonID IN (SELECT b.PersonID FROM TaskBooks b WHERE fnInList(fnRptList(x, 'JobId'), 'JobId', b.JobID))
   ORDER BY t.PersonID, t.TargetPriority;
END//

CREATE PROCEDURE PersonsTaskBooksReport_Fetch(IN ptxtXMLIn LONGTEXT)
BEGIN
  CALL RptJobsChosen(ptxtXMLIn);
  CALL RptTaskBookPersons(ptxtXMLIn, 'ALL');
  CALL RptTaskBookTargets(ptxtXMLIn);
END//

CREATE PROCEDURE PersonsTaskBooksToExpireBy_Fetch(IN ptxtXMLIn LONGTEXT)
BEGIN
  CALL RptJobsChosen(ptxtXMLIn);
  CALL RptTaskBookPersons(ptxtXMLIn, 'EXPIRE');
  SELECT fnDate(fnXml(ptxtXMLIn, '/Params/StartDate')) AS StartDate, fnDate(fnXml(ptxtXMLIn, '/Params/EndDate')) AS EndDate;
  CALL RptTaskBookTargets(ptxtXMLIn);
END//

CREATE PROCEDURE OpenTaskBooksReport_Fetch(IN ptxtXMLIn LONGTEXT)
BEGIN
  CALL RptJobsChosen(ptxtXMLIn);
  CALL RptTaskBookPersons(ptxtXMLIn, 'OPEN');
  CALL RptTaskBookTargets(ptxtXMLIn);
END//

-- Training courses completed between dates by the persons of the orgs and by outside students.
CREATE PROCEDURE TrainingCoursesCompleted_Fetch(IN ptxtXMLIn LONGTEXT)
BEGIN
  DECLARE vC TEXT DEFAULT fnRptList(ptxtXMLIn, 'CourseId');
  DECLARE vStart DATETIME DEFAULT IFNULL(fnDate(fnXml(ptxtXMLIn, '/Params/StartDate')), '1900-01-01');
  DECLARE vEnd DATETIME DEFAULT IFNULL(fnDate(fnXml(ptxtXMLIn, '/Params/EndDate')), '9999-12-31');
  SELECT c.CourseID, c.CourseCode, c.Title, c.HazardType FROM vRptCourses c WHERE fnInList(vC, 'CourseId', c.CourseID)
   ORDER BY c.CourseCode;
  SELECT t.CourseID, t.PersonID, rp.FullName, rp.Orgs, t.CompletedDate, t.Score
    FROM Training t JOIN vRptPersons rp ON rp.PersonID = t.PersonID
   WHERE fnInList(vC, 'CourseId', t.CourseID) AND t.CompletedDate BETWEEN vStart AND vEnd AND fnRptFits(ptxtXMLIn, t.PersonID)
  UNION ALL
  SELECT sc.CourseID, o.OutsideStudentID, TRIM(CONCAT(o.LastName, ', ', IFNULL(o.FirstName, ''))), 'Outside Student',
         o.CompletedDate, o.Score
    FROM OutsideStudents o JOIN ScheduledCourses sc ON sc.ScheduledCourseID = o.ScheduledCourseID
   WHERE fnInList(vC, 'CourseId', sc.CourseID) AND o.CompletedDate BETWEEN vStart AND vEnd
   ORDER BY 1, 3;
END//

-- Scheduled course instructors: the coordinator (lead) and the first other instructor.
CREATE PROCEDURE TrainingNominationForm_Fetch(IN ptxtXMLIn LONGTEXT)
BEGIN
  DECLARE vP TEXT DEFAULT fnRptList(ptxtXMLIn, 'PersonID');
  SELECT rp.PersonID AS PersonId, rp.FullName, rp.Email, rp.Orgs, rp.JobTitle, sc.ScheduledCourseID, c.CourseCode, c.Title,
         sc.StartDate, sc.EndDate, l.FacilityName,
         CONCAT(IFNULL(i.FirstName, ''), ' ', IFNULL(i.LastName, ''), ' ') AS InstructorName,
         CONCAT(IFNULL(li.FirstName, ''), ' ', IFNULL(li.LastName, ''), ' ') AS LeadInstructorName,
         i.WorkPhone AS InstructorWorkPhone, li.WorkPhone AS LeadInstructorWorkPhone, i.Email AS InstructorEmail,
         li.Email AS LeadInstructorEmail, i.Fax AS InstructorFax, li.Fax AS LeadInstructorFax
    FROM vRptPersons rp
    JOIN ScheduledCourses sc ON fnInList(fnRptList(ptxtXMLIn, 'ScheduledCourseId'), 'ScheduledCourseId', sc.ScheduledCourseID)
    JOIN vRptCourses c ON c.CourseID = sc.CourseID
    JOIN TrainingLocations l ON l.LocationID = sc.LocationID
    LEFT JOIN Instructors li ON li.InstructorID = (SELECT s.InstructorID FROM ScheduledInstructors s
                                                     WHERE s.ScheduledCourseID = sc.ScheduledCourseID AND s.IsCoordinator = 1 LIMIT 1)
    LEFT JOIN Instructors i ON i.InstructorID = (SELECT s.InstructorID FROM ScheduledInstructors s
                                                    WHERE s.ScheduledCourseID = sc.ScheduledCourseID AND s.IsCoordinator = 0 LIMIT 1)
   WHERE fnInList(vP, 'PersonID', rp.PersonID)
   ORDER BY rp.FullName, sc.StartDate;
  SELECT t.PersonID AS PersonId, c.CourseCode, t.CompletedDate
    FROM Training t JOIN vRptCourses c ON c.CourseID = t.CourseID
   WHERE fnInList(vP, 'PersonID', t.PersonID) AND t.CompletedDate IS NOT NULL ORDER BY t.PersonID, c.CourseCode;
  SELECT q.PersonID AS PersonId, j.JobCode AS QualCode, j.HazardAbbr AS HazardType, q.ExpirationDate
    FROM vRptQuals q JOIN vRptJobs j ON j.JobID = q.JobID WHERE fnInList(vP, 'PersonID', q.PersonID) ORDER BY q.PersonID, j.JobCode;
END//

-- Course rosters: the sessions, and the students (persons and outside students) on them.
CREATE PROCEDURE RptSessions(IN pList TEXT)
BEGIN
  SELECT sc.ScheduledCourseID, sc.CourseID, c.CourseCode, c.Title, c.HazardType, sc.SessionNumber, sc.StartDate, sc.EndDate,
         sc.StartTime, sc.EndTime, l.FacilityName, l.Address, sc.Hours, sc.Comments
    FROM ScheduledCourses sc JOIN vRptCourses c ON c.CourseID = sc.CourseID JOIN TrainingLocations l ON l.LocationID = sc.LocationID
   WHERE fnInList(pList, 'ScheduledCourseId', sc.ScheduledCourseID) ORDER BY sc.StartDate, c.CourseCode;
END//

CREATE PROCEDURE RptSessionStudents(IN pList TEXT)
BEGIN
  SELECT t.ScheduledCourseID, rp.PersonID, rp.FullName, rp.Email, rp.Orgs, t.Priority, t.CompletedDate, t.Score
    FROM Training t JOIN vRptPersons rp ON rp.PersonID = t.PersonID
   WHERE fnInList(pList, 'ScheduledCourseId', t.ScheduledCourseID)
  UNION ALL
  SELECT o.ScheduledCourseID, o.OutsideStudentID, TRIM(CONCAT(o.LastName, ', ', IFNULL(o.FirstName, ''))), o.Email,
         'Outside Student', o.Priority, o.CompletedDate, o.Score
    FROM OutsideStudents o WHERE fnInList(pList, 'ScheduledCourseId', o.ScheduledCourseID)
   ORDER BY 1, 3;
END//

CREATE PROCEDURE TrainingCourseRoster_Fetch(IN ptxtXMLIn LONGTEXT)
BEGIN
  CALL RptSessions(fnRptList(ptxtXMLIn, 'ScheduledCourseId'));
  CALL RptSessionStudents(fnRptList(ptxtXMLIn, 'ScheduledCourseId'));
END//

CREATE PROCEDURE TrainingCourseRosterHistory_Fetch(IN ptxtXMLIn LONGTEXT)
BEGIN
  DECLARE vS TEXT DEFAULT fnRptList(ptxtXMLIn, 'ScheduledCourseId');
  CALL RptSessions(vS);
  SELECT s.ScheduledCourseID, i.InstructorID, TRIM(CONCAT(i.LastName, ', ', IFNULL(i.FirstName, ''))) AS InstructorName,
         lv.CodeValue AS InstructorLevel, s.IsCoordinator, i.WorkPhone, i.Email
    FROM ScheduledInstructors s JOIN Instructors i ON i.InstructorID = s.InstructorID
    LEFT JOIN CodeReference lv ON lv.CodeID = s.InstructorLevelID
   WHERE fnInList(vS, 'ScheduledCourseId', s.ScheduledCourseID) ORDER BY s.ScheduledCourseID, s.IsCoordinator DESC;
  CALL RptSessionStudents(vS);
END//

CREATE PROCEDURE TrainingCourseAnnouncement_Fetch(IN ptxtXMLIn LONGTEXT)
BEGIN
  SELECT sc.ScheduledCourseID, c.CourseCode, c.Title, c.HazardType, sc.SessionNumber, sc.StartDate, sc.EndDate, sc.StartTime,
         sc.EndTime, l.FacilityName, l.Address, sc.Hours, sc.Tuition, sc.NominationDueDate, sc.Comments,
         TRIM(CONCAT(IFNULL(i.FirstName, ''), ' ', IFNULL(i.LastName, ''))) AS InstructorName, i.WorkPhone AS InstructorWorkPhone
    FROM ScheduledCourses sc JOIN vRptCourses c ON c.CourseID = sc.CourseID JOIN TrainingLocations l ON l.LocationID = sc.LocationID
    LEFT JOIN Instructors i ON i.InstructorID = (SELECT s.InstructorID FROM ScheduledInstructors s
                                                    WHERE s.ScheduledCourseID = sc.ScheduledCourseID ORDER BY s.IsCoordinator DESC LIMIT 1)
   WHERE fnInList(fnRptList(ptxtXMLIn, 'ScheduledCourseId'), 'ScheduledCourseId', sc.ScheduledCourseID)
   ORDER BY sc.StartDate;
END//

-- Courses needed for position: the chosen jobs' required courses and the persons aiming at or training in those jobs.
CREATE PROCEDURE TrainingCoursesNeededPosition_Fetch(IN ptxtXMLIn LONGTEXT)
BEGIN
  DECLARE vJ TEXT DEFAULT fnRptList(ptxtXMLIn, 'JobId');
  CALL RptJobsChosen(ptxtXMLIn);
  SELECT pc.JobID, c.CourseID AS CourseId, c.CourseCode, c.Title, c.HazardType
    FROM JobPrereqCourses pc JOIN vRptCourses c ON c.CourseID = pc.CourseID WHERE fnInList(vJ, 'JobId', pc.JobID)
   ORDER BY pc.JobID, c.CourseCode;
  SELECT DISTINCT rp.PersonID, pc.CourseID, s.JobID, rp.FullName, rp.Orgs, s.PositionPriority, s.TargetPriority
    FROM (SELECT t.PersonID, t.JobID, NULL AS PositionPriority, t.TargetPriority FROM TargetJobs t
          UNION ALL
          SELECT q.PersonID, q.JobID, q.PositionPriority, NULL FROM vRptQuals q WHERE q.QualTypeAbbr = 'TRN') s
    JOIN JobPrereqCourses pc ON pc.JobID = s.JobID JOIN vRptPersons rp ON rp.PersonID = s.PersonID
   WHERE fnInList(vJ, 'JobId', s.JobID) AND fnRptFits(ptxtXMLIn, rp.PersonID)
   ORDER BY rp.FullName;
  SELECT t.PersonID, t.CourseID, IF(c.IsRefresher, 'True', 'False') AS IsRefresher, t.CompletedDate, c.RefresherPeriod
    FROM Training t JOIN Courses c ON c.CourseID = t.CourseID WHERE t.CompletedDate IS NOT NULL;
  SELECT t.PersonID, e.CourseID, IF(c.IsRefresher, 'True', 'False') AS IsRefresher, t.CompletedDate, c.RefresherPeriod
    FROM Training t JOIN Courses c ON c.CourseID = t.CourseID JOIN CourseEquivalencies e ON e.EquivalentCourseID = t.CourseID
   WHERE t.CompletedDate IS NOT NULL
  UNION ALL
  SELECT t.PersonID, e.EquivalentCourseID, IF(c.IsRefresher, 'True', 'False'), t.CompletedDate, c.RefresherPeriod
    FROM Training t JOIN Courses c ON c.CourseID = t.CourseID JOIN CourseEquivalencies e ON e.CourseID = t.CourseID
   WHERE t.CompletedDate IS NOT NULL;
END//

CREATE PROCEDURE InstructorHistoryReport_Fetch(IN ptxtXMLIn LONGTEXT)
BEGIN
  DECLARE vC TEXT DEFAULT fnRptList(ptxtXMLIn, 'CourseId');
  SELECT c.CourseID, c.CourseCode, c.Title, c.HazardType FROM vRptCourses c WHERE fnInList(vC, 'CourseId', c.CourseID)
   ORDER BY c.CourseCode;
  SELECT h.InstructorHistoryID, h.CourseID, h.InstructorID, h.DateTaught, h.HoursTaught, IFNULL(lv.CodeValue, '') AS InstructorLevel
    FROM InstructorHistory h LEFT JOIN CodeReference lv ON lv.CodeID = h.InstructorLevelID
   WHERE fnInList(vC, 'CourseId', h.CourseID) ORDER BY h.CourseID, h.InstructorID, h.DateTaught;
  SELECT i.InstructorID AS InstructorId, TRIM(CONCAT(i.LastName, ', ', IFNULL(i.FirstName, ''))) AS InstructorName,
         i.WorkPhone, i.CellPhone, i.Fax, i.Email
    FROM Instructors i WHERE i.InstructorID IN (SELECT h.InstructorID FROM InstructorHistory h WHERE fnInList(vC, 'CourseId', h.CourseID));
END//

CREATE PROCEDURE InstructorCourseHistoryReport_Fetch(IN ptxtXMLIn LONGTEXT)
BEGIN
  DECLARE vI TEXT DEFAULT fnRptList(ptxtXMLIn, 'InstructorId');
  SELECT i.InstructorID, TRIM(CONCAT(i.LastName, ', ', IFNULL(i.FirstName, ''))) AS InstructorName, i.WorkPhone, i.CellPhone,
         i.Email, a.AgencyName
    FROM Instructors i LEFT JOIN Agencies a ON a.AgencyID = i.AgencyID WHERE fnInList(vI, 'InstructorId', i.InstructorID)
   ORDER BY i.LastName, i.FirstName;
  SELECT h.InstructorID, c.CourseCode, c.Title, c.HazardType, h.DateTaught, h.HoursTaught, lv.CodeValue AS InstructorLevel
    FROM InstructorHistory h JOIN vRptCourses c ON c.CourseID = h.CourseID LEFT JOIN CodeReference lv ON lv.CodeID = h.InstructorLevelID
   WHERE fnInList(vI, 'InstructorId', h.InstructorID)
  UNION ALL
  SELECT s.InstructorID, c.CourseCode, c.Title, c.HazardType, sc.StartDate, sc.Hours, lv.CodeValue
    FROM ScheduledInstructors s JOIN ScheduledCourses sc ON sc.ScheduledCourseID = s.ScheduledCourseID
    JOIN vRptCourses c ON c.CourseID = sc.CourseID LEFT JOIN CodeReference lv ON lv.CodeID = s.InstructorLevelID
   WHERE fnInList(vI, 'InstructorId', s.InstructorID)
   ORDER BY 1, 5;
END//

-- Workforce needs of one org path (the chosen WorkForceNeedIDs arrive under JobId).
CREATE PROCEDURE WorkForceNeeds_Fetch(IN StateNWCGID VARCHAR(20), IN OrgLevel1ID VARCHAR(20), IN OrgLevel2ID VARCHAR(20),
                                      IN OrgLevel3ID VARCHAR(20), IN OrgLevel4ID VARCHAR(20), IN OrgLevel5ID VARCHAR(20))
BEGIN
  SELECT n.WorkForceNeedID, n.JobID, CONCAT(j.JobCode, ' - ', j.HazardAbbr, ' - ', j.Title) AS JobHazardFunctionTitle,
         n.TotalNeeds, n.Comments,
         n.TotalNeeds - (SELECT COUNT(*) FROM vRptQuals q JOIN PersonDetails d ON d.PersonID = q.PersonID
                          WHERE q.JobID = n.JobID AND q.QualTypeAbbr = 'JOB' AND q.PositionPriority = 1
                            AND d.StateNWCGID = n.StateNWCGID AND d.OrgLevel1ID = n.OrgLevel1ID) AS Q1Needs,
         n.TotalNeeds - (SELECT COUNT(*) FROM vRptQuals q JOIN PersonDetails d ON d.PersonID = q.PersonID
                          WHERE q.JobID = n.JobID AND q.QualTypeAbbr = 'JOB'
                            AND d.StateNWCGID = n.StateNWCGID AND d.OrgLevel1ID = n.OrgLevel1ID) AS QNeeds
    FROM WorkForceNeeds n JOIN vRptJobs j ON j.JobID = n.JobID
   WHERE n.StateNWCGID = fnInt(StateNWCGID) AND n.OrgLevel1ID = fnInt(OrgLevel1ID) AND n.OrgLevel2ID = fnInt(OrgLevel2ID)
     AND n.OrgLevel3ID = fnInt(OrgLevel3ID) AND n.OrgLevel4ID = fnInt(OrgLevel4ID) AND n.OrgLevel5ID = fnInt(OrgLevel5ID)
   ORDER BY j.JobCode;
END//

CREATE PROCEDURE WorkForceOrgPaths_Fetch()
BEGIN
  SELECT DISTINCT n.StateNWCGID, n.OrgLevel1ID, n.OrgLevel2ID, n.OrgLevel3ID, n.OrgLevel4ID, n.OrgLevel5ID
    FROM WorkForceNeeds n ORDER BY n.StateNWCGID, n.OrgLevel1ID, n.OrgLevel2ID, n.OrgLevel3ID, n.OrgLevel4ID, n.OrgLevel5ID;
END//

-- Persons of a need's org path counted in its job: qualified, qualified with priority 1, trainee, targeting it.
CREATE PROCEDURE RptNeedPersons(IN x LONGTEXT, IN pKind VARCHAR(10))
BEGIN
  SELECT n.WorkForceNeedID, n.JobID, rp.PersonID, rp.FullName, rp.Orgs, q.PositionPriority
    FROM WorkForceNeeds n
    JOIN vRptQuals q ON q.JobID = n.JobID
    JOIN vRptPersons rp ON rp.PersonID = q.PersonID AND rp.StateNWCGID = n.StateNWCGID AND rp.OrgLevel1ID = n.OrgLevel1ID
   WHERE fnInList(fnRptList(x, 'JobId'), 'JobId', n.WorkForceNeedID)
     AND ((pKind = 'Q' AND q.QualTypeAbbr = 'JOB') OR (pKind = 'T' AND q.QualTypeAbbr = 'TRN')
          OR (pKind = 'P' AND q.QualTypeAbbr = 'JOB' AND q.PositionPriority = 1))
   ORDER BY n.WorkForceNeedID, rp.FullName;
END//

CREATE PROCEDURE WorkforceNeedsReport_Fetch(IN ptxtXMLIn LONGTEXT)
BEGIN
  DECLARE vN TEXT DEFAULT fnRptList(ptxtXMLIn, 'JobId');
  SELECT o0.Abbreviation AS StateNWCG, o1.Abbreviation AS OrgLevel1, o2.Abbreviation AS OrgLevel2, o3.Abbreviation AS OrgLevel3,
         o4.Abbreviation AS OrgLevel4, o5.Abbreviation AS OrgLevel5
    FROM (SELECT IFNULL(fnInt(fnXml(ptxtXMLIn, '/Params/StateNWCG')), 1) AS s, IFNULL(fnInt(fnXml(ptxtXMLIn, '/Params/OrgLevel1')), 1) AS l1,
                 IFNULL(fnInt(fnXml(ptxtXMLIn, '/Params/OrgLevel2')), 1) AS l2, IFNULL(fnInt(fnXml(ptxtXMLIn, '/Params/OrgLevel3')), 1) AS l3,
                 IFNULL(fnInt(fnXml(ptxtXMLIn, '/Params/OrgLevel4')), 1) AS l4, IFNULL(fnInt(fnXml(ptxtXMLIn, '/Params/OrgLevel5')), 1) AS l5) k
    JOIN Orgs o0 ON o0.OrgID = k.s JOIN Orgs o1 ON o1.OrgID = k.l1 JOIN Orgs o2 ON o2.OrgID = k.l2
    JOIN Orgs o3 ON o3.OrgID = k.l3 JOIN Orgs o4 ON o4.OrgID = k.l4 JOIN Orgs o5 ON o5.OrgID = k.l5;
  SELECT s.*, GREATEST(s.TotalNeeds - s.Qualified, 0) AS AdditionalNeeded,
         GREATEST(s.TotalNeeds - s.Qualified - s.TraineeQualified, 0) AS MaxNeeded
    FROM (SELECT n.WorkForceNeedID, n.JobID, j.JobCode, j.Title, j.HazardType, n.TotalNeeds, n.Comments,
                 CAST((SELECT COUNT(*) FROM vRptQuals q JOIN PersonDetails d ON d.PersonID = q.PersonID
                        WHERE q.JobID = n.JobID AND q.QualTypeAbbr = 'JOB' AND d.StateNWCGID = n.StateNWCGID
                          AND d.OrgLevel1ID = n.OrgLevel1ID) AS INT) AS Qualified,
                 CAST((SELECT COUNT(*) FROM vRptQuals q JOIN PersonDetails d ON d.PersonID = q.PersonID
                        WHERE q.JobID = n.JobID AND q.QualTypeAbbr = 'JOB' AND q.PositionPriority = 1
                          AND d.StateNWCGID = n.StateNWCGID AND d.OrgLevel1ID = n.OrgLevel1ID) AS INT) AS Qualified1Priority,
                 CAST((SELECT COUNT(*) FROM vRptQuals q JOIN PersonDetails d ON d.PersonID = q.PersonID
                        WHERE q.JobID = n.JobID AND q.QualTypeAbbr = 'TRN' AND d.StateNWCGID = n.StateNWCGID
                          AND d.OrgLevel1ID = n.OrgLevel1ID) AS INT) AS TraineeQualified,
                 CAST((SELECT COUNT(*) FROM TargetJobs t JOIN PersonDetails d ON d.PersonID = t.PersonID
                        WHERE t.JobID = n.JobID AND d.StateNWCGID = n.StateNWCGID AND d.OrgLevel1ID = n.OrgLevel1ID) AS INT) AS PositionTarget,
                 CAST((SELECT COUNT(*) FROM TargetJobs t JOIN PersonDetails d ON d.PersonID = t.PersonID
                        WHERE t.JobID = n.JobID AND t.TargetPriority = 1 AND d.StateNWCGID = n.StateNWCGID
                          AND d.OrgLevel1ID = n.OrgLevel1ID) AS INT) AS PositionTarget1Priority
            FROM WorkForceNeeds n JOIN vRptJobs j ON j.JobID = n.JobID WHERE fnInList(vN, 'JobId', n.WorkForceNeedID)) s
   ORDER BY s.JobCode;
  CALL RptNeedPersons(ptxtXMLIn, 'Q');
  CALL RptNeedPersons(ptxtXMLIn, 'T');
  CALL RptNeedPersons(ptxtXMLIn, 'P');
END//

CREATE PROCEDURE WorkforceNeedsAnalysisAreas_Fetch(IN ptxtXMLIn LONGTEXT)
BEGIN
  DECLARE vN TEXT DEFAULT fnRptList(ptxtXMLIn, 'JobId');
  SELECT DISTINCT n.StateNWCGID, o0.Abbreviation AS StateNWCG, n.OrgLevel1ID, o1.Abbreviation AS OrgLevel1, n.OrgLevel2ID,
         o2.Abbreviation AS OrgLevel2
    FROM WorkForceNeeds n JOIN Orgs o0 ON o0.OrgID = n.StateNWCGID JOIN Orgs o1 ON o1.OrgID = n.OrgLevel1ID
    JOIN Orgs o2 ON o2.OrgID = n.OrgLevel2ID
   WHERE fnInList(vN, 'JobId', n.WorkForceNeedID);
  SELECT n.WorkForceNeedID, n.StateNWCGID, n.OrgLevel1ID, n.OrgLevel2ID, n.JobID, j.JobCode, j.Title, j.HazardType, n.TotalNeeds, n.Comments
    FROM WorkForceNeeds n JOIN vRptJobs j ON j.JobID = n.JobID WHERE fnInList(vN, 'JobId', n.WorkForceNeedID) ORDER BY j.JobCode;
END//

-- Refresher training: the refresher courses, the persons of the orgs, and who completed them (or an equivalent) since the date less the period.
CREATE PROCEDURE RefresherCourses_Fetch()
BEGIN
  SELECT c.CourseID AS CourseId, c.CourseCode, c.Title, c.HazardType, c.HazardAbbr, c.RefresherPeriod FROM vRptCourses c WHERE c.IsRefresher = 1
   ORDER BY c.CourseCode;
END//

CREATE PROCEDURE TrainingRefreshersNeeded_Fetch(IN ptxtXMLIn LONGTEXT)
BEGIN
  DECLARE vC TEXT DEFAULT fnRptList(ptxtXMLIn, 'CourseId');
  DECLARE vDate DATETIME DEFAULT IFNULL(fnDate(fnXml(ptxtXMLIn, '/Params/RefresherDate')), CURDATE());
  SELECT c.CourseID, c.CourseCode, c.Title, c.HazardType, c.RefresherPeriod FROM vRptCourses c WHERE fnInList(vC, 'CourseId', c.CourseID)
   ORDER BY c.CourseCode;
  SELECT CONCAT(rp.PersonID, '-', c.CourseID) AS CoursePerson, rp.PersonID, c.CourseID, rp.FullName, rp.Email, rp.Orgs, rp.IsRossPerson,
         (SELECT MAX(t.CompletedDate) FROM Training t WHERE t.PersonID = rp.PersonID AND t.CourseID = c.CourseID) AS LastCompletedDate
    FROM vRptPersons rp JOIN vRptCourses c ON fnInList(vC, 'CourseId', c.CourseID)
   WHERE fnRptFits(ptxtXMLIn, rp.PersonID) ORDER BY c.CourseCode, rp.FullName;
  SELECT DISTINCT t.PersonID, t.CourseID FROM Training t JOIN Courses c ON c.CourseID = t.CourseID
   WHERE fnInList(vC, 'CourseId', t.CourseID) AND t.CompletedDate > vDate - INTERVAL IFNULL(c.RefresherPeriod, 12) MONTH;
  SELECT DISTINCT t.PersonID, e.CourseID FROM Training t JOIN CourseEquivalencies e ON e.EquivalentCourseID = t.CourseID
    JOIN Courses c ON c.CourseID = e.CourseID
   WHERE fnInList(vC, 'CourseId', e.CourseID) AND t.CompletedDate > vDate - INTERVAL IFNULL(c.RefresherPeriod, 12) MONTH;
  SELECT vDate AS RefresherDate;
END//

CREATE PROCEDURE RossPersonnelProviderDispatch_Fetch(IN ptxtXMLIn LONGTEXT)
BEGIN
  DECLARE vProvider INT DEFAULT fnInt(fnXml(ptxtXMLIn, '/Params/Provider'));
  DECLARE vDispatch INT DEFAULT fnInt(fnXml(ptxtXMLIn, '/Params/Dispatch'));
  SELECT rp.PersonID, rp.FullName, rp.Orgs, rp.Dispatch, rp.Provider, rp.TeamCrew, rp.IsRossPerson, rp.Email, rp.WorkPhone
    FROM vRptPersons rp
   WHERE (vProvider IS NULL OR rp.ProviderUnitID = vProvider) AND (vDispatch IS NULL OR rp.HomeDispatchID = vDispatch)
     AND fnRptFits(ptxtXMLIn, rp.PersonID)
   ORDER BY rp.Dispatch, rp.Provider, rp.FullName;
END//

CREATE PROCEDURE HistoricalScheduledCourses_Fetch(IN CourseID VARCHAR(20))
BEGIN
  SELECT sc.ScheduledCourseID AS ScheduledCourseId, sc.CourseID, c.CourseCode, c.Title, sc.SessionNumber, sc.StartDate, sc.EndDate,
         l.FacilityName
    FROM ScheduledCourses sc JOIN Courses c ON c.CourseID = sc.CourseID JOIN TrainingLocations l ON l.LocationID = sc.LocationID
   WHERE sc.CourseID = fnInt(CourseID) ORDER BY sc.EndDate DESC;
END//

-- Training candidates: persons planned for the chosen courses, persons whose targets need them, completions (also equivalent).
CREATE PROCEDURE TrainingCandidates_Fetch(IN ptxtXMLIn LONGTEXT)
BEGIN
  DECLARE vC TEXT DEFAULT fnRptList(ptxtXMLIn, 'CourseId');
  SELECT c.CourseID, c.CourseCode, c.Title, c.HazardType FROM vRptCourses c WHERE fnInList(vC, 'CourseId', c.CourseID) ORDER BY c.CourseCode;
  SELECT t.CourseID, t.PersonID, rp.FullName, rp.Orgs, t.PlannedDate, t.Priority
    FROM Training t JOIN vRptPersons rp ON rp.PersonID = t.PersonID
   WHERE fnInList(vC, 'CourseId', t.CourseID) AND t.CompletedDate IS NULL AND fnRptFits(ptxtXMLIn, rp.PersonID)
   ORDER BY rp.FullName;
  SELECT pc.CourseID, t.PersonID, j.JobCode, j.HazardAbbr AS HazardType, t.TargetPriority
    FROM TargetJobs t JOIN JobPrereqCourses pc ON pc.JobID = t.JobID JOIN vRptJobs j ON j.JobID = t.JobID
   WHERE fnInList(vC, 'CourseId', pc.CourseID);
  SELECT pc.CourseID, rp.PersonID, rp.FullName, rp.Orgs, j.JobCode, j.HazardAbbr AS HazardType, t.TargetPriority
    FROM TargetJobs t JOIN JobPrereqCourses pc ON pc.JobID = t.JobID JOIN vRptJobs j ON j.JobID = t.JobID
    JOIN vRptPersons rp ON rp.PersonID = t.PersonID
   WHERE fnInList(vC, 'CourseId', pc.CourseID) AND fnRptFits(ptxtXMLIn, rp.PersonID)
   ORDER BY pc.CourseID, rp.PersonID, t.TargetPriority;
  SELECT DISTINCT t.CourseID, t.PersonID FROM Training t WHERE fnInList(vC, 'CourseId', t.CourseID) AND t.CompletedDate IS NOT NULL;
  SELECT DISTINCT e.CourseID, t.PersonID FROM Training t JOIN CourseEquivalencies e ON e.EquivalentCourseID = t.CourseID
   WHERE fnInList(vC, 'CourseId', e.CourseID) AND t.CompletedDate IS NOT NULL;
END//

CREATE PROCEDURE PersonsNotTakenCourse_Fetch(IN ptxtXMLIn LONGTEXT)
BEGIN
  DECLARE vC TEXT DEFAULT fnRptList(ptxtXMLIn, 'CourseId');
  SELECT c.CourseID, c.CourseCode, c.Title, c.HazardType FROM vRptCourses c WHERE fnInList(vC, 'CourseId', c.CourseID) ORDER BY c.CourseCode;
  SELECT c.CourseID, rp.PersonID, rp.FullName, rp.Email, rp.Orgs
    FROM vRptPersons rp JOIN vRptCourses c ON fnInList(vC, 'CourseId', c.CourseID)
   WHERE fnRptFits(ptxtXMLIn, rp.PersonID)
     AND NOT EXISTS (SELECT 1 FROM Training t WHERE t.PersonID = rp.PersonID AND t.CourseID = c.CourseID AND t.CompletedDate IS NOT NULL)
   ORDER BY c.CourseCode, rp.FullName;
END//

CREATE PROCEDURE ScheduledTrainingList_Fetch(IN ptxtXMLIn LONGTEXT)
BEGIN
  SELECT sc.ScheduledCourseID, c.CourseCode, c.Title, c.HazardType, sc.SessionNumber, sc.StartDate, sc.EndDate, l.FacilityName,
         sc.Size, (SELECT COUNT(*) FROM Training t WHERE t.ScheduledCourseID = sc.ScheduledCourseID) AS Students
    FROM ScheduledCourses sc JOIN vRptCourses c ON c.CourseID = sc.CourseID JOIN TrainingLocations l ON l.LocationID = sc.LocationID
   WHERE fnInList(fnRptList(ptxtXMLIn, 'CourseId'), 'CourseId', sc.CourseID)
     AND sc.StartDate >= IFNULL(fnDate(fnXml(ptxtXMLIn, '/Params/StartDate')), '1900-01-01')
     AND sc.StartDate <= IFNULL(fnDate(fnXml(ptxtXMLIn, '/Params/EndDate')), '9999-12-31')
   ORDER BY sc.StartDate, c.CourseCode;
END//

CREATE PROCEDURE UserOLAReport_Fetch(IN ptxtXMLIn LONGTEXT)
BEGIN
  DECLARE vHide TINYINT DEFAULT IFNULL(fnBool(fnXml(ptxtXMLIn, '/Params/HideInactive')), 1);
  SELECT u.UserID, u.UserName, u.Name, r.RoleName, u.EmailAddress, u.Locked, u.LastLoginDate
    FROM Users u JOIN Roles r ON r.RoleID = u.RoleID
   WHERE u.Deleted = 0 AND (vHide = 0 OR u.Locked = 0) ORDER BY u.LastName, u.FirstName;
  SELECT a.UserID, a.IsDefault, o0.Abbreviation AS StateNWCG, o1.Abbreviation AS OrgLevel1, o2.Abbreviation AS OrgLevel2,
         o3.Abbreviation AS OrgLevel3, o4.Abbreviation AS OrgLevel4, o5.Abbreviation AS OrgLevel5
    FROM UserOlas a JOIN Users u ON u.UserID = a.UserID
    JOIN Orgs o0 ON o0.OrgID = a.StateNWCGID JOIN Orgs o1 ON o1.OrgID = a.OrgLevel1ID JOIN Orgs o2 ON o2.OrgID = a.OrgLevel2ID
    JOIN Orgs o3 ON o3.OrgID = a.OrgLevel3ID JOIN Orgs o4 ON o4.OrgID = a.OrgLevel4ID JOIN Orgs o5 ON o5.OrgID = a.OrgLevel5ID
   WHERE u.Deleted = 0 AND (vHide = 0 OR u.Locked = 0) ORDER BY a.UserID, a.IsDefault DESC;
END//

CREATE PROCEDURE OutsideAgencyStudentsReport_Fetch(IN ptxtXMLIn LONGTEXT)
BEGIN
  DECLARE vA TEXT DEFAULT fnRptList(ptxtXMLIn, 'AgencyId');
  DECLARE vStart DATETIME DEFAULT IFNULL(fnDate(fnXml(ptxtXMLIn, '/Params/StartDate')), '1900-01-01');
  DECLARE vEnd DATETIME DEFAULT IFNULL(fnDate(fnXml(ptxtXMLIn, '/Params/EndDate')), '9999-12-31');
  SELECT DISTINCT sc.ScheduledCourseID, c.CourseCode, c.Title, sc.StartDate, sc.EndDate, l.FacilityName
    FROM OutsideStudents o JOIN ScheduledCourses sc ON sc.ScheduledCourseID = o.ScheduledCourseID
    JOIN vRptCourses c ON c.CourseID = sc.CourseID JOIN TrainingLocations l ON l.LocationID = sc.LocationID
   WHERE fnInList(vA, 'AgencyId', o.AgencyID) AND sc.StartDate BETWEEN vStart AND vEnd ORDER BY sc.StartDate;
  SELECT DISTINCT a.AgencyID, a.AgencyName, o.ScheduledCourseID
    FROM OutsideStudents o JOIN Agencies a ON a.AgencyID = o.AgencyID JOIN ScheduledCourses sc ON sc.ScheduledCourseID = o.ScheduledCourseID
   WHERE fnInList(vA, 'AgencyId', o.AgencyID) AND sc.StartDate BETWEEN vStart AND vEnd ORDER BY a.AgencyName;
  SELECT o.OutsideStudentID, o.ScheduledCourseID, o.AgencyID, TRIM(CONCAT(o.LastName, ', ', IFNULL(o.FirstName, ''))) AS FullName,
         o.Email, o.Phone, o.JobTitle, o.CompletedDate, o.Score
    FROM OutsideStudents o JOIN ScheduledCourses sc ON sc.ScheduledCourseID = o.ScheduledCourseID
   WHERE fnInList(vA, 'AgencyId', o.AgencyID) AND sc.StartDate BETWEEN vStart AND vEnd ORDER BY o.LastName, o.FirstName;
END//

-- Certificates of one session (its id arrives under CourseId) for the chosen persons and outside students, or all who completed it.
CREATE PROCEDURE TrainingCourseCertificates_Fetch(IN ptxtXMLIn LONGTEXT)
BEGIN
  DECLARE vS TEXT DEFAULT fnRptList(ptxtXMLIn, 'CourseId');
  DECLARE vP TEXT DEFAULT fnRptList(ptxtXMLIn, 'IQSPersonId');
  DECLARE vO TEXT DEFAULT fnRptList(ptxtXMLIn, 'OutsidePersonId');
  SELECT t.PersonID, rp.FullName, c.CourseCode, c.Title, c.HazardType, sc.StartDate, sc.EndDate, t.CompletedDate,
         IFNULL(t.Hours, sc.Hours) AS Hours, l.FacilityName
    FROM Training t JOIN vRptPersons rp ON rp.PersonID = t.PersonID
    JOIN ScheduledCourses sc ON sc.ScheduledCourseID = t.ScheduledCourseID JOIN vRptCourses c ON c.CourseID = sc.CourseID
    JOIN TrainingLocations l ON l.LocationID = sc.LocationID
   WHERE fnInList(vS, 'CourseId', t.ScheduledCourseID) AND (fnInList(vP, 'IQSPersonId', t.PersonID) OR (vP = '' AND vO = ''))
  UNION ALL
  SELECT o.OutsideStudentID, TRIM(CONCAT(o.LastName, ', ', IFNULL(o.FirstName, ''))), c.CourseCode, c.Title, c.HazardType,
         sc.StartDate, sc.EndDate, o.CompletedDate, sc.Hours, l.FacilityName
    FROM OutsideStudents o JOIN ScheduledCourses sc ON sc.ScheduledCourseID = o.ScheduledCourseID
    JOIN vRptCourses c ON c.CourseID = sc.CourseID JOIN TrainingLocations l ON l.LocationID = sc.LocationID
   WHERE fnInList(vS, 'CourseId', o.ScheduledCourseID) AND (fnInList(vO, 'OutsidePersonId', o.OutsideStudentID) OR (vP = '' AND vO = ''))
   ORDER BY 2;
END//

DELIMITER ;
