-- A person's history (wfCertifications): qualifications, training, experience, target positions, task books,
-- target prerequisites, currency upkeep and the person's "quals updated" flag.
DELIMITER //

-- Qualifications: list with fitness/refresher facts (NonRedCard), save (0 adds, returns the new key), delete.
CREATE PROCEDURE Qualifications_Fetch(IN PersonID VARCHAR(20))
BEGIN
  SELECT q.QualificationID, q.PersonID, q.JobID, j.JobCode, h.CodeAbbrev AS HazardType, j.Title, j.CertPeriod,
         q.QualTypeID, t.CodeAbbrev AS QualType, t.CodeValue AS QualTypeName, q.EffectiveDate, q.ExpirationDate,
         q.CertifierID, c.CertifierName, q.PositionPriority, q.DispatchLevelID, d.CodeValue AS DispatchLevel,
         q.IsRossQual, q.RossStatus, q.Comments, q.IRWINGlobalID,
         IFNULL(pf.CodeAbbrev, 'N') AS PersonFitnessCode, pd.ExpirationDate AS FitnessExpirationDate,
         jf.CodeAbbrev AS JobFitnessCode,
         (SELECT DATE_ADD(MAX(tr.CompletedDate), INTERVAL rc.RefresherPeriod MONTH)
            FROM JobPrereqCourses jp JOIN Courses rc ON rc.CourseID = jp.CourseID AND rc.IsRefresher = 1
            JOIN Training tr ON tr.CourseID = rc.CourseID AND tr.PersonID = q.PersonID AND tr.CompletedDate IS NOT NULL
           WHERE jp.JobID = q.JobID GROUP BY rc.CourseID, rc.RefresherPeriod
           ORDER BY DATE_ADD(MAX(tr.CompletedDate), INTERVAL rc.RefresherPeriod MONTH) DESC LIMIT 1) AS RTExpirationDate,
         (SELECT rc.CourseCode FROM JobPrereqCourses jp JOIN Courses rc ON rc.CourseID = jp.CourseID AND rc.IsRefresher = 1
           WHERE jp.JobID = q.JobID ORDER BY rc.CourseCode LIMIT 1) AS RTCourseCode,
         p.IsRossPerson, CAST(q.IRWINGlobalID IS NOT NULL AS SIGNED) AS IsIRWINActive, p.IsIRWINActive AS IsPersonIRWINActive,
         q.CreatedDate, q.CreatedBy, cu.Name AS CreatedByName, q.UpdatedDate, q.UpdatedBy, uu.Name AS UpdatedByName
    FROM Qualifications q
    JOIN Persons p ON p.PersonID = q.PersonID
    JOIN Jobs j ON j.JobID = q.JobID
    JOIN CodeReference h ON h.CodeID = j.HazardTypeID
    JOIN CodeReference t ON t.CodeID = q.QualTypeID
    LEFT JOIN CodeReference jf ON jf.CodeID = j.FitnessLevelID
    LEFT JOIN PersonDetails pd ON pd.PersonID = q.PersonID
    LEFT JOIN CodeReference pf ON pf.CodeID = pd.FitnessLevelID
    LEFT JOIN Certifiers c ON c.CertifierID = q.CertifierID
    LEFT JOIN CodeReference d ON d.CodeID = q.DispatchLevelID
    LEFT JOIN Users cu ON cu.UserID = q.CreatedBy
    LEFT JOIN Users uu ON uu.UserID = q.UpdatedBy
   WHERE q.PersonID = fnInt(PersonID)
   ORDER BY j.JobCode, h.CodeAbbrev;
END//

CREATE PROCEDURE Qualifications_Update(IN QualificationID VARCHAR(20), IN UserID VARCHAR(20), IN PersonID VARCHAR(20),
                                       IN JobID VARCHAR(20), IN QualTypeID VARCHAR(20), IN EffectiveDate VARCHAR(40),
                                       IN ExpirationDate VARCHAR(40), IN CertifierID VARCHAR(20),
                                       IN PositionPriority VARCHAR(20), IN DispatchLevelID VARCHAR(20),
                                       IN IsRossQual VARCHAR(10), IN Comments VARCHAR(4000), IN IRWINGlobalID VARCHAR(40),
                                       OUT RetValue INT, OUT RetMessage VARCHAR(4000))
proc: BEGIN
  DECLARE vID INT DEFAULT IFNULL(fnInt(QualificationID), 0);
  IF fnInt(PersonID) IS NULL OR fnInt(JobID) IS NULL OR fnInt(QualTypeID) IS NULL THEN
    SET RetValue = -1, RetMessage = 'Person, position and qualification type are required.';
    LEAVE proc;
  END IF;
  IF EXISTS (SELECT 1 FROM Qualifications q WHERE q.PersonID = fnInt(PersonID) AND q.JobID = fnInt(JobID)
                AND q.QualificationID <> vID) THEN
    SET RetValue = -1, RetMessage = 'A Qualification for that position already exists for this person.';
    LEAVE proc;
  END IF;
  IF vID = 0 THEN
    INSERT INTO Qualifications (PersonID, JobID, QualTypeID, EffectiveDate, ExpirationDate, CertifierID, PositionPriority,
                                DispatchLevelID, IsRossQual, Comments, IRWINGlobalID, CreatedBy)
    VALUES (fnInt(PersonID), fnInt(JobID), fnInt(QualTypeID), fnDate(EffectiveDate), fnDate(ExpirationDate),
            fnInt(CertifierID), fnInt(PositionPriority), fnInt(DispatchLevelID), IFNULL(fnBool(IsRossQual), 0),
            NULLIF(Comments, ''), NULLIF(IRWINGlobalID, ''), IFNULL(fnInt(UserID), 0));
    SET RetValue = LAST_INSERT_ID(), RetMessage = '';
  ELSEIF NOT EXISTS (SELECT 1 FROM Qualifications q WHERE q.QualificationID = vID) THEN
    SET RetValue = -1, RetMessage = 'That Qualification no longer exists.';
  ELSE
    UPDATE Qualifications q
       SET q.JobID = fnInt(JobID), q.QualTypeID = fnInt(QualTypeID), q.EffectiveDate = fnDate(EffectiveDate),
           q.ExpirationDate = fnDate(ExpirationDate), q.CertifierID = fnInt(CertifierID),
           q.PositionPriority = fnInt(PositionPriority), q.DispatchLevelID = fnInt(DispatchLevelID),
           q.IsRossQual = IFNULL(fnBool(IsRossQual), q.IsRossQual), q.Comments = NULLIF(Comments, ''),
           q.IRWINGlobalID = IFNULL(NULLIF(IRWINGlobalID, ''), q.IRWINGlobalID),
           q.UpdatedDate = NOW(), q.UpdatedBy = fnInt(UserID)
     WHERE q.QualificationID = vID;
    SET RetValue = 1, RetMessage = '';
  END IF;
END//

CREATE PROCEDURE Qualifications_Delete(IN QualificationID VARCHAR(20), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
BEGIN
  DELETE FROM Qualifications WHERE Qualifications.QualificationID = fnInt(QualificationID);
  SET RetValue = IF(ROW_COUNT() > 0, 1, 0), RetMessage = IF(RetValue = 1, '', 'That Qualification no longer exists.');
END//

-- Training: list, save (a person, course and planned date once), delete.
CREATE PROCEDURE Training_Fetch(IN PersonID VARCHAR(20))
BEGIN
  SELECT t.TrainingID, t.PersonID, t.CourseID, c.CourseCode, h.CodeAbbrev AS HazardType, c.Title, c.IsRefresher,
         t.PlannedDate, t.CompletedDate, t.Priority, t.Score, t.InstructorID,
         TRIM(CONCAT_WS(', ', i.LastName, i.FirstName)) AS InstructorName, t.LocationID, l.FacilityName,
         t.Hours, t.AgencyID, a.AgencyName, t.Comments, t.ScheduledCourseID,
         t.CreatedDate, t.CreatedBy, cu.Name AS CreatedByName, t.UpdatedDate, t.UpdatedBy, uu.Name AS UpdatedByName
    FROM Training t
    JOIN Courses c ON c.CourseID = t.CourseID
    JOIN CodeReference h ON h.CodeID = c.HazardTypeID
    LEFT JOIN Instructors i ON i.InstructorID = t.InstructorID
    LEFT JOIN TrainingLocations l ON l.LocationID = t.LocationID
    LEFT JOIN Agencies a ON a.AgencyID = t.AgencyID
    LEFT JOIN Users cu ON cu.UserID = t.CreatedBy
    LEFT JOIN Users uu ON uu.UserID = t.UpdatedBy
   WHERE t.PersonID = fnInt(PersonID)
   ORDER BY c.CourseCode, t.PlannedDate;
END//

CREATE PROCEDURE Training_Update(IN TrainingID VARCHAR(20), IN UserID VARCHAR(20), IN PersonID VARCHAR(20),
                                 IN CourseID VARCHAR(20), IN ScheduledCourseID VARCHAR(20), IN PlannedDate VARCHAR(40),
                                 IN Priority VARCHAR(20), IN CompletedDate VARCHAR(40), IN Score VARCHAR(20),
                                 IN InstructorID VARCHAR(20), IN LocationID VARCHAR(20), IN Location VARCHAR(100),
                                 IN Hours VARCHAR(20), IN AgencyID VARCHAR(20), IN Comments VARCHAR(4000),
                                 OUT RetValue INT, OUT RetMessage VARCHAR(4000))
proc: BEGIN
  DECLARE vID INT DEFAULT IFNULL(fnInt(TrainingID), 0);
  IF fnInt(PersonID) IS NULL OR fnInt(CourseID) IS NULL THEN
    SET RetValue = -1, RetMessage = 'Person and course are required.';
    LEAVE proc;
  END IF;
  IF fnDate(PlannedDate) IS NULL AND fnDate(CompletedDate) IS NULL THEN
    SET RetValue = -1, RetMessage = 'Enter a planned or a completed date.';
    LEAVE proc;
  END IF;
  IF EXISTS (SELECT 1 FROM Training t WHERE t.PersonID = fnInt(PersonID) AND t.CourseID = fnInt(CourseID)
                AND t.PlannedDate <=> fnDate(PlannedDate) AND t.CompletedDate <=> fnDate(CompletedDate)
                AND t.TrainingID <> vID) THEN
    SET RetValue = -1, RetMessage = 'A Training record for that course and date already exists for this person.';
    LEAVE proc;
  END IF;
  IF vID = 0 THEN
    INSERT INTO Training (PersonID, CourseID, ScheduledCourseID, PlannedDate, Priority, CompletedDate, Score, InstructorID,
                          LocationID, Location, Hours, AgencyID, Comments, CreatedBy)
    VALUES (fnInt(PersonID), fnInt(CourseID), fnInt(ScheduledCourseID), fnDate(PlannedDate), fnInt(Priority),
            fnDate(CompletedDate), NULLIF(Score, ''), fnInt(InstructorID), fnInt(LocationID), NULLIF(Location, ''), NULLIF(TRIM(Hours), ''),
            fnInt(AgencyID), NULLIF(Comments, ''), IFNULL(fnInt(UserID), 0));
    SET RetValue = LAST_INSERT_ID(), RetMessage = '';
  ELSEIF NOT EXISTS (SELECT 1 FROM Training t WHERE t.TrainingID = vID) THEN
    SET RetValue = -1, RetMessage = 'That Training record no longer exists.';
  ELSE
    UPDATE Training t
       SET t.CourseID = fnInt(CourseID), t.ScheduledCourseID = fnInt(ScheduledCourseID), t.PlannedDate = fnDate(PlannedDate),
           t.Priority = fnInt(Priority), t.CompletedDate = fnDate(CompletedDate), t.Score = NULLIF(Score, ''),
           t.InstructorID = fnInt(InstructorID), t.LocationID = fnInt(LocationID), t.Location = NULLIF(Location, ''),
           t.Hours = NULLIF(TRIM(Hours), ''),
           t.AgencyID = fnInt(AgencyID), t.Comments = NULLIF(Comments, ''), t.UpdatedDate = NOW(), t.UpdatedBy = fnInt(UserID)
     WHERE t.TrainingID = vID;
    SET RetValue = 1, RetMessage = '';
  END IF;
END//

CREATE PROCEDURE Training_Delete(IN TrainingID VARCHAR(20), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
BEGIN
  DELETE FROM Training WHERE Training.TrainingID = fnInt(TrainingID);
  SET RetValue = IF(ROW_COUNT() > 0, 1, 0), RetMessage = IF(RetValue = 1, '', 'That Training record no longer exists.');
END//

-- Experiences: list, save (returns the new key, which MaintainQuals reads), delete.
CREATE PROCEDURE Experiences_Fetch(IN PersonID VARCHAR(20))
BEGIN
  SELECT x.ExperienceID, x.PersonID, x.ExperienceTypeID, et.CodeAbbrev AS ExperienceAbbr, et.CodeValue AS ExperienceType,
         x.JobID, j.JobCode, h.CodeAbbrev AS HazardType, j.Title, x.IncidentID, i.IncidentNumber, i.IncidentName,
         i.StartDate, x.ExperienceDate, x.OperationalPeriods, x.EvaluationID, ev.CodeAbbrev AS EvaluationAbbr,
         ev.CodeValue AS Evaluation, x.Quality, x.Comments, x.RequestID, x.IRWINGlobalID,
         x.CreatedDate, x.CreatedBy, cu.Name AS CreatedByName, x.UpdatedDate, x.UpdatedBy, uu.Name AS UpdatedByName
    FROM Experiences x
    JOIN CodeReference et ON et.CodeID = x.ExperienceTypeID
    JOIN Jobs j ON j.JobID = x.JobID
    JOIN CodeReference h ON h.CodeID = j.HazardTypeID
    JOIN Incidents i ON i.IncidentID = x.IncidentID
    LEFT JOIN CodeReference ev ON ev.CodeID = x.EvaluationID
    LEFT JOIN Users cu ON cu.UserID = x.CreatedBy
    LEFT JOIN Users uu ON uu.UserID = x.UpdatedBy
   WHERE x.PersonID = fnInt(PersonID)
   ORDER BY x.ExperienceDate DESC;
END//

CREATE PROCEDURE Experiences_Update(IN ExperienceID VARCHAR(20), IN UserID VARCHAR(20), IN PersonID VARCHAR(20),
                                    IN ExperienceTypeID VARCHAR(20), IN JobID VARCHAR(20), IN IncidentID VARCHAR(20),
                                    IN ExperienceDate VARCHAR(40), IN OperationalPeriods VARCHAR(20),
                                    IN EvaluationID VARCHAR(20), IN Quality VARCHAR(100), IN Comments VARCHAR(4000),
                                    IN RequestID VARCHAR(20), IN IRWINGlobalID VARCHAR(40),
                                    OUT RetValue INT, OUT RetMessage VARCHAR(4000))
proc: BEGIN
  DECLARE vID INT DEFAULT IFNULL(fnInt(ExperienceID), 0);
  DECLARE vEval INT DEFAULT IF(fnInt(EvaluationID) > 0, fnInt(EvaluationID), NULL);
  IF fnInt(PersonID) IS NULL OR fnInt(ExperienceTypeID) IS NULL OR fnInt(JobID) IS NULL OR fnInt(IncidentID) IS NULL
     OR fnDate(ExperienceDate) IS NULL THEN
    SET RetValue = -1, RetMessage = 'Experience type, position, incident and date are required.';
    LEAVE proc;
  END IF;
  IF vID = 0 THEN
    INSERT INTO Experiences (PersonID, ExperienceTypeID, JobID, IncidentID, ExperienceDate, OperationalPeriods, EvaluationID,
                             Quality, Comments, RequestID, IRWINGlobalID, CreatedBy)
    VALUES (fnInt(PersonID), fnInt(ExperienceTypeID), fnInt(JobID), fnInt(IncidentID), fnDate(ExperienceDate),
            fnInt(OperationalPeriods), vEval, NULLIF(Quality, ''), NULLIF(Comments, ''), fnInt(RequestID),
            NULLIF(IRWINGlobalID, ''), IFNULL(fnInt(UserID), 0));
    SET RetValue = LAST_INSERT_ID(), RetMessage = '';
  ELSEIF NOT EXISTS (SELECT 1 FROM Experiences x WHERE x.ExperienceID = vID) THEN
    SET RetValue = -1, RetMessage = 'That Experience record no longer exists.';
  ELSE
    UPDATE Experiences x
       SET x.ExperienceTypeID = fnInt(ExperienceTypeID), x.JobID = fnInt(JobID), x.IncidentID = fnInt(IncidentID),
           x.ExperienceDate = fnDate(ExperienceDate), x.OperationalPeriods = fnInt(OperationalPeriods),
           x.EvaluationID = vEval, x.Quality = NULLIF(Quality, ''), x.Comments = NULLIF(Comments, ''),
           x.RequestID = IFNULL(fnInt(RequestID), x.RequestID), x.IRWINGlobalID = IFNULL(NULLIF(IRWINGlobalID, ''), x.IRWINGlobalID),
           x.UpdatedDate = NOW(), x.UpdatedBy = fnInt(UserID)
     WHERE x.ExperienceID = vID;
    SET RetValue = 1, RetMessage = '';
  END IF;
END//

CREATE PROCEDURE Experiences_Delete(IN ExperienceID VARCHAR(20), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
BEGIN
  DELETE FROM Experiences WHERE Experiences.ExperienceID = fnInt(ExperienceID);
  SET RetValue = IF(ROW_COUNT() > 0, 1, 0), RetMessage = IF(RetValue = 1, '', 'That Experience record no longer exists.');
END//

-- Currency upkeep after an experience: the person's quals in the experience's job and the jobs it maintains; new expiry.
CREATE PROCEDURE MaintainQuals_Fetch(IN ExperienceID VARCHAR(20))
BEGIN
  SELECT q.QualificationID, q.JobID, j.JobCode, t.CodeAbbrev AS QualType, x.ExperienceDate, q.ExpirationDate,
         IFNULL(j.CertPeriod, 0) AS CertPeriod
    FROM Experiences x
    JOIN Qualifications q ON q.PersonID = x.PersonID
    JOIN Jobs j ON j.JobID = q.JobID
    JOIN CodeReference t ON t.CodeID = q.QualTypeID
   WHERE x.ExperienceID = fnInt(ExperienceID) AND q.ExpirationDate IS NOT NULL
     AND (q.JobID = x.JobID OR q.JobID IN (SELECT c.MaintainedJobID FROM JobCurrencies c WHERE c.MaintainingJobID = x.JobID))
   ORDER BY (q.JobID = x.JobID) DESC, j.JobCode;
END//

CREATE PROCEDURE MaintainQuals_Update(IN QualificationID VARCHAR(20), IN ExpirationDate VARCHAR(40),
                                      OUT RetValue INT, OUT RetMessage VARCHAR(4000))
BEGIN
  IF fnDate(ExpirationDate) IS NULL THEN
    SET RetValue = -1, RetMessage = 'No expiration date.';
  ELSE
    UPDATE Qualifications q SET q.ExpirationDate = fnDate(ExpirationDate), q.UpdatedDate = NOW()
     WHERE q.QualificationID = fnInt(QualificationID);
    SET RetValue = IF(ROW_COUNT() > 0, 1, -1), RetMessage = IF(RetValue = 1, '', 'That Qualification no longer exists.');
  END IF;
END//

-- The person's quals changed: stamp the date and flag the integration copies for replacement.
CREATE PROCEDURE UpdatePersonUpdated_Update(IN PersonID VARCHAR(20), IN ReplaceRossQuals VARCHAR(10))
BEGIN
  UPDATE Persons p
     SET p.QualsUpdatedDate = NOW(),
         p.ReplaceRossQuals = IF(p.IsRossPerson = 1 AND fnBool(ReplaceRossQuals) = 1, 1, p.ReplaceRossQuals),
         p.NeedsRossUpdate = IF(p.IsRossPerson = 1, 1, p.NeedsRossUpdate)
   WHERE p.PersonID = fnInt(PersonID);
END//

-- Target positions: list, save (one per person and job), delete.
CREATE PROCEDURE TargetJobs_Fetch(IN PersonID VARCHAR(20))
BEGIN
  SELECT g.TargetID, g.PersonID, g.JobID, j.JobCode, h.CodeAbbrev AS HazardType, j.Title, g.TargetPriority,
         g.TargetCreatedDate, g.Comments,
         g.CreatedDate, g.CreatedBy, cu.Name AS CreatedByName, g.UpdatedDate, g.UpdatedBy, uu.Name AS UpdatedByName
    FROM TargetJobs g
    JOIN Jobs j ON j.JobID = g.JobID
    JOIN CodeReference h ON h.CodeID = j.HazardTypeID
    LEFT JOIN Users cu ON cu.UserID = g.CreatedBy
    LEFT JOIN Users uu ON uu.UserID = g.UpdatedBy
   WHERE g.PersonID = fnInt(PersonID)
   ORDER BY j.JobCode;
END//

CREATE PROCEDURE TargetJobs_Update(IN TargetID VARCHAR(20), IN UserID VARCHAR(20), IN PersonID VARCHAR(20), IN JobID VARCHAR(20),
                                   IN TargetPriority VARCHAR(20), IN TargetCreatedDate VARCHAR(40), IN Comments VARCHAR(4000),
                                   OUT RetValue INT, OUT RetMessage VARCHAR(4000))
proc: BEGIN
  DECLARE vID INT DEFAULT IFNULL(fnInt(TargetID), 0);
  IF fnInt(PersonID) IS NULL OR fnInt(JobID) IS NULL THEN
    SET RetValue = -1, RetMessage = 'Person and position are required.';
    LEAVE proc;
  END IF;
  IF EXISTS (SELECT 1 FROM TargetJobs g WHERE g.PersonID = fnInt(PersonID) AND g.JobID = fnInt(JobID) AND g.TargetID <> vID) THEN
    SET RetValue = -1, RetMessage = 'A Target for that position already exists for this person.';
    LEAVE proc;
  END IF;
  IF vID = 0 THEN
    INSERT INTO TargetJobs (PersonID, JobID, TargetPriority, TargetCreatedDate, Comments, CreatedBy)
    VALUES (fnInt(PersonID), fnInt(JobID), fnInt(TargetPriority), IFNULL(fnDate(TargetCreatedDate), CURDATE()),
            NULLIF(Comments, ''), IFNULL(fnInt(UserID), 0));
    SET RetValue = LAST_INSERT_ID(), RetMessage = '';
  ELSEIF NOT EXISTS (SELECT 1 FROM TargetJobs g WHERE g.TargetID = vID) THEN
    SET RetValue = -1, RetMessage = 'That Target no longer exists.';
  ELSE
    UPDATE TargetJobs g
       SET g.JobID = fnInt(JobID), g.TargetPriority = fnInt(TargetPriority),
           g.TargetCreatedDate = IFNULL(fnDate(TargetCreatedDate), g.TargetCreatedDate), g.Comments = NULLIF(Comments, ''),
           g.UpdatedDate = NOW(), g.UpdatedBy = fnInt(UserID)
     WHERE g.TargetID = vID;
    SET RetValue = 1, RetMessage = '';
  END IF;
END//

CREATE PROCEDURE TargetJobs_Delete(IN TargetID VARCHAR(20), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
BEGIN
  DELETE FROM TargetJobs WHERE TargetJobs.TargetID = fnInt(TargetID);
  SET RetValue = IF(ROW_COUNT() > 0, 1, 0), RetMessage = IF(RetValue = 1, '', 'That Target no longer exists.');
END//

-- A target's prerequisites: the job's courses with the person's training in them (or an equivalent), by CourseCode.
CREATE PROCEDURE TargetPrereqTraining_Fetch(IN TargetID VARCHAR(20))
BEGIN
  SELECT tr.TrainingID, c.CourseID, c.CourseCode, h.CodeAbbrev AS HazardAbbr,
         IF(tc.CourseID IS NOT NULL AND tc.CourseID <> c.CourseID, CONCAT(' (', tc.CourseCode, ') '), ' ') AS Equiv,
         c.Title, c.IsRefresher, tr.CompletedDate, tr.PlannedDate, tr.Priority, tr.Comments,
         CONCAT(c.CourseCode, ' - ', h.CodeAbbrev, ' - ', c.Title) AS CourseHazardTitle, pt.CodeAbbrev AS PrereqAbbr
    FROM TargetJobs g
    JOIN JobPrereqCourses jp ON jp.JobID = g.JobID
    JOIN Courses c ON c.CourseID = jp.CourseID
    JOIN CodeReference h ON h.CodeID = c.HazardTypeID
    JOIN CodeReference pt ON pt.CodeID = jp.PrereqTypeID
    LEFT JOIN Training tr ON tr.PersonID = g.PersonID
          AND (tr.CourseID = c.CourseID OR tr.CourseID IN (SELECT e.EquivalentCourseID FROM CourseEquivalencies e
                                                            WHERE e.CourseID = c.CourseID))
    LEFT JOIN Courses tc ON tc.CourseID = tr.CourseID
   WHERE g.TargetID = fnInt(TargetID)
   ORDER BY c.CourseCode, tr.CompletedDate IS NULL, tr.CompletedDate DESC, tr.PlannedDate DESC;
END//

-- A target's experience prerequisites, satisfied by an experience (or a qualification) of that type in that job.
CREATE PROCEDURE TargetPrereqExperience_Fetch(IN TargetID VARCHAR(20))
BEGIN
  SELECT e.JobPrereqExperienceID, e.PrereqJobID, CONCAT(j.JobCode, ' - ', h.CodeAbbrev) AS JobHazard, j.Title,
         e.PrereqGroup, x.CodeAbbrev AS ExperienceAbbr,
         COALESCE((SELECT MAX(pe.ExperienceDate) FROM Experiences pe
                    WHERE pe.PersonID = g.PersonID AND pe.JobID = e.PrereqJobID AND pe.ExperienceTypeID = e.ExperienceTypeID),
                  (SELECT MAX(IFNULL(q.EffectiveDate, q.CreatedDate)) FROM Qualifications q JOIN CodeReference qt ON qt.CodeID = q.QualTypeID
                    WHERE q.PersonID = g.PersonID AND q.JobID = e.PrereqJobID AND qt.CodeAbbrev = x.CodeAbbrev)) AS SatisfiedDate
    FROM TargetJobs g
    JOIN JobPrereqExperiences e ON e.JobID = g.JobID
    JOIN Jobs j ON j.JobID = e.PrereqJobID
    JOIN CodeReference h ON h.CodeID = j.HazardTypeID
    JOIN CodeReference x ON x.CodeID = e.ExperienceTypeID
   WHERE g.TargetID = fnInt(TargetID)
   ORDER BY e.PrereqGroup, j.JobCode;
END//

-- Task books: list, save (one per person and job), delete.
CREATE PROCEDURE TaskBooks_Fetch(IN PersonID VARCHAR(20))
BEGIN
  SELECT b.TaskBookID, b.PersonID, b.JobID, j.JobCode, h.CodeAbbrev AS HazardType, j.Title, b.InitiatedDate,
         b.ExpirationDate, b.IssuerID, s.IssuerName, b.CompletedDate, b.CertifierID, c.CertifierName,
         b.CertificationDate, b.Comments, q.PositionPriority, q.DispatchLevelID, q.IsRossQual,
         b.CreatedDate, b.CreatedBy, cu.Name AS CreatedByName, b.UpdatedDate, b.UpdatedBy, uu.Name AS UpdatedByName
    FROM TaskBooks b
    JOIN Jobs j ON j.JobID = b.JobID
    JOIN CodeReference h ON h.CodeID = j.HazardTypeID
    LEFT JOIN Issuers s ON s.IssuerID = b.IssuerID
    LEFT JOIN Certifiers c ON c.CertifierID = b.CertifierID
    LEFT JOIN Qualifications q ON q.PersonID = b.PersonID AND q.JobID = b.JobID
    LEFT JOIN Users cu ON cu.UserID = b.CreatedBy
    LEFT JOIN Users uu ON uu.UserID = b.UpdatedBy
   WHERE b.PersonID = fnInt(PersonID)
   ORDER BY j.JobCode;
END//

CREATE PROCEDURE TaskBooks_Update(IN TaskBookID VARCHAR(20), IN UserID VARCHAR(20), IN PersonID VARCHAR(20), IN JobID VARCHAR(20),
                                  IN InitiatedDate VARCHAR(40), IN IssuerID VARCHAR(20), IN ExpirationDate VARCHAR(40),
                                  IN CompletedDate VARCHAR(40), IN CertifierID VARCHAR(20), IN CertificationDate VARCHAR(40),
                                  IN Comments VARCHAR(4000), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
proc: BEGIN
  DECLARE vID INT DEFAULT IFNULL(fnInt(TaskBookID), 0);
  IF fnInt(PersonID) IS NULL OR fnInt(JobID) IS NULL OR fnDate(InitiatedDate) IS NULL THEN
    SET RetValue = -1, RetMessage = 'Position and initiated date are required.';
    LEAVE proc;
  END IF;
  IF EXISTS (SELECT 1 FROM TaskBooks b WHERE b.PersonID = fnInt(PersonID) AND b.JobID = fnInt(JobID) AND b.TaskBookID <> vID) THEN
    SET RetValue = -1, RetMessage = 'A Task book for that position already exists for this person.';
    LEAVE proc;
  END IF;
  IF vID = 0 THEN
    INSERT INTO TaskBooks (PersonID, JobID, InitiatedDate, ExpirationDate, IssuerID, CompletedDate, CertifierID,
                           CertificationDate, Comments, CreatedBy)
    VALUES (fnInt(PersonID), fnInt(JobID), fnDate(InitiatedDate), fnDate(ExpirationDate), fnInt(IssuerID),
            fnDate(CompletedDate), fnInt(CertifierID), fnDate(CertificationDate), NULLIF(Comments, ''), IFNULL(fnInt(UserID), 0));
    SET RetValue = LAST_INSERT_ID(), RetMessage = '';
  ELSEIF NOT EXISTS (SELECT 1 FROM TaskBooks b WHERE b.TaskBookID = vID) THEN
    SET RetValue = -1, RetMessage = 'That Task book no longer exists.';
  ELSE
    UPDATE TaskBooks b
       SET b.JobID = fnInt(JobID), b.InitiatedDate = fnDate(InitiatedDate), b.ExpirationDate = fnDate(ExpirationDate),
           b.IssuerID = fnInt(IssuerID), b.CompletedDate = fnDate(CompletedDate), b.CertifierID = fnInt(CertifierID),
           b.CertificationDate = fnDate(CertificationDate), b.Comments = NULLIF(Comments, ''),
           b.UpdatedDate = NOW(), b.UpdatedBy = fnInt(UserID)
     WHERE b.TaskBookID = vID;
    SET RetValue = 1, RetMessage = '';
  END IF;
END//

CREATE PROCEDURE TaskBooks_Delete(IN TaskBookID VARCHAR(20), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
BEGIN
  DELETE FROM TaskBooks WHERE TaskBooks.TaskBookID = fnInt(TaskBookID);
  SET RetValue = IF(ROW_COUNT() > 0, 1, 0), RetMessage = IF(RetValue = 1, '', 'That Task book no longer exists.');
END//

DELIMITER ;

-- IRWIN pending requests: the queue table and the DELETE a qualification save calls (the rest of the queue comes with the IRWIN work).
CREATE TABLE IRWINPendingRequests (
  RequestID              INT AUTO_INCREMENT PRIMARY KEY,
  RequestDate            DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  UserID                 INT NULL,
  RequestType            VARCHAR(20) NOT NULL,
  RequestArea            VARCHAR(30) NOT NULL,
  PersonID               INT NULL,
  QualificationID        INT NULL,
  IsQuarantined          TINYINT(1) NOT NULL DEFAULT 0,
  IsValid                TINYINT(1) NOT NULL DEFAULT 1,
  IsError                TINYINT(1) NOT NULL DEFAULT 0,
  ConflictParentIRWINRID VARCHAR(40) NULL,
  LogID                  INT NULL,
  ManagerContactInfo     VARCHAR(500) NULL,
  KEY IX_IRWINPendingRequests_Person (PersonID),
  KEY IX_IRWINPendingRequests_Qual (QualificationID)
);

DELIMITER //
CREATE PROCEDURE IRWINPendingRequest_Delete(IN RequestType VARCHAR(20), IN PersonID VARCHAR(20), IN QualificationID VARCHAR(20),
                                            IN RequestId VARCHAR(20))
BEGIN
  DELETE FROM IRWINPendingRequests
   WHERE (RequestType IS NOT NULL OR PersonID IS NOT NULL OR QualificationID IS NOT NULL OR RequestId IS NOT NULL)
     AND (RequestType IS NULL OR IRWINPendingRequests.RequestType = RequestType)
     AND (fnInt(PersonID) IS NULL OR IRWINPendingRequests.PersonID = fnInt(PersonID))
     AND (fnInt(QualificationID) IS NULL OR IRWINPendingRequests.QualificationID = fnInt(QualificationID))
     AND (fnInt(RequestId) IS NULL OR IRWINPendingRequests.RequestID = fnInt(RequestId));
END//
DELIMITER ;
