-- Sync with the national catalog: upserts by codes (MODIFY), the sync history, the Remove tab's standard change, dependency lists.
CREATE TABLE SyncHistory (
  ChangeId          INT AUTO_INCREMENT PRIMARY KEY,
  ChangeType        VARCHAR(10)  NOT NULL,
  TableID           CHAR(2)      NOT NULL,
  ItemDescription   VARCHAR(500) NULL,
  UpdateDescription VARCHAR(500) NULL,
  UpdateDate        DATETIME     NOT NULL DEFAULT CURRENT_TIMESTAMP
);

DELIMITER //

-- A code of a code group, by its abbreviation (the catalog's code text).
CREATE FUNCTION fnCode(pGroup VARCHAR(30), pAbbrev VARCHAR(30)) RETURNS INT READS SQL DATA
  RETURN (SELECT c.CodeID FROM CodeReference c WHERE c.CodeGroup = pGroup AND c.CodeAbbrev = TRIM(pAbbrev))//

-- A course or a job by its code and hazard code.
CREATE FUNCTION fnCourseID(pCode VARCHAR(20), pHazard VARCHAR(30)) RETURNS INT READS SQL DATA
  RETURN (SELECT c.CourseID FROM Courses c WHERE c.CourseCode = TRIM(pCode) AND c.HazardTypeID = fnCode('HazardType', pHazard))//

CREATE FUNCTION fnJobID(pCode VARCHAR(20), pHazard VARCHAR(30)) RETURNS INT READS SQL DATA
  RETURN (SELECT j.JobID FROM Jobs j WHERE j.JobCode = TRIM(pCode) AND j.HazardTypeID = fnCode('HazardType', pHazard))//

-- MODIFY: insert the catalog item, or update the local one with the same codes.
CREATE PROCEDURE Courses_Modify(IN CourseCode VARCHAR(20), IN HazardCode VARCHAR(30), IN Title VARCHAR(200),
                                IN Hours VARCHAR(20), IN CourseTypeCode VARCHAR(30), IN IsRefresher VARCHAR(10),
                                IN RefresherPeriod VARCHAR(20), IN ActiveDate VARCHAR(30), IN InactiveDate VARCHAR(30),
                                IN StandardCode VARCHAR(30))
BEGIN
  INSERT INTO Courses (CourseCode, HazardTypeID, Title, Hours, CourseTypeID, IsRefresher, RefresherPeriod,
                       ActiveDate, InactiveDate, StandardLevelID)
  VALUES (TRIM(CourseCode), fnCode('HazardType', HazardCode), TRIM(Title), NULLIF(TRIM(Hours), ''),
          fnCode('CourseType', CourseTypeCode), IFNULL(fnBool(IsRefresher), 0), fnInt(RefresherPeriod),
          fnDate(ActiveDate), fnDate(InactiveDate), fnCode('StandardLevel', StandardCode))
  ON DUPLICATE KEY UPDATE Title = VALUES(Title), Hours = VALUES(Hours), CourseTypeID = VALUES(CourseTypeID),
          IsRefresher = VALUES(IsRefresher), RefresherPeriod = VALUES(RefresherPeriod), ActiveDate = VALUES(ActiveDate),
          InactiveDate = VALUES(InactiveDate), StandardLevelID = VALUES(StandardLevelID);
END//

CREATE PROCEDURE CourseEquivalencies_Modify(IN CourseCode VARCHAR(20), IN HazardCode VARCHAR(30),
                                            IN EquivCourseCode VARCHAR(20), IN EquivHazardCode VARCHAR(30),
                                            IN StandardCode VARCHAR(30))
BEGIN
  INSERT INTO CourseEquivalencies (CourseID, EquivalentCourseID, StandardLevelID)
  VALUES (fnCourseID(CourseCode, HazardCode), fnCourseID(EquivCourseCode, EquivHazardCode), fnCode('StandardLevel', StandardCode))
  ON DUPLICATE KEY UPDATE StandardLevelID = VALUES(StandardLevelID);
END//

CREATE PROCEDURE Jobs_Modify(IN JobCode VARCHAR(20), IN HazardCode VARCHAR(30), IN Title VARCHAR(200),
                             IN FitnessCode VARCHAR(30), IN CertPeriod VARCHAR(20), IN FunctionCode VARCHAR(30),
                             IN ActiveDate VARCHAR(30), IN InactiveDate VARCHAR(30), IN StandardCode VARCHAR(30),
                             OUT RetValue INT, OUT RetMessage VARCHAR(4000))
BEGIN
  INSERT INTO Jobs (JobCode, HazardTypeID, Title, FitnessLevelID, CertPeriod, FunctionalAreaID, ActiveDate,
                    InactiveDate, StandardLevelID)
  VALUES (TRIM(JobCode), fnCode('HazardType', HazardCode), TRIM(Title), fnCode('FitnessLevel', FitnessCode),
          fnInt(CertPeriod), fnCode('FunctionalArea', FunctionCode), fnDate(ActiveDate), fnDate(InactiveDate),
          fnCode('StandardLevel', StandardCode))
  ON DUPLICATE KEY UPDATE Title = VALUES(Title), FitnessLevelID = VALUES(FitnessLevelID), CertPeriod = VALUES(CertPeriod),
          FunctionalAreaID = VALUES(FunctionalAreaID), ActiveDate = VALUES(ActiveDate),
          InactiveDate = VALUES(InactiveDate), StandardLevelID = VALUES(StandardLevelID);
  SET RetValue = 1, RetMessage = '';
END//

CREATE PROCEDURE JobCurrencies_Modify(IN MaintainedJobCode VARCHAR(20), IN MaintainedHazardCode VARCHAR(30),
                                      IN MaintainingJobCode VARCHAR(20), IN MaintainingHazardCode VARCHAR(30),
                                      IN StandardCode VARCHAR(30))
BEGIN
  INSERT INTO JobCurrencies (MaintainedJobID, MaintainingJobID, StandardLevelID)
  VALUES (fnJobID(MaintainedJobCode, MaintainedHazardCode), fnJobID(MaintainingJobCode, MaintainingHazardCode),
          fnCode('StandardLevel', StandardCode))
  ON DUPLICATE KEY UPDATE StandardLevelID = VALUES(StandardLevelID);
END//

CREATE PROCEDURE JobPrereqCourse_Modify(IN JobCode VARCHAR(20), IN JobHazardCode VARCHAR(30), IN CourseCode VARCHAR(20),
                                        IN CourseHazardCode VARCHAR(30), IN PrereqTypeCode VARCHAR(30),
                                        IN StandardCode VARCHAR(30))
BEGIN
  INSERT INTO JobPrereqCourses (JobID, CourseID, PrereqTypeID, StandardLevelID)
  VALUES (fnJobID(JobCode, JobHazardCode), fnCourseID(CourseCode, CourseHazardCode), fnCode('PrereqType', PrereqTypeCode),
          fnCode('StandardLevel', StandardCode))
  ON DUPLICATE KEY UPDATE PrereqTypeID = VALUES(PrereqTypeID), StandardLevelID = VALUES(StandardLevelID);
END//

CREATE PROCEDURE JobPrereqExperience_Modify(IN JobCode VARCHAR(20), IN HazardCode VARCHAR(30), IN PrereqJobCode VARCHAR(20),
                                            IN PrereqHazardCode VARCHAR(30), IN ExperienceTypeCode VARCHAR(30),
                                            IN PrereqGroup VARCHAR(20), IN StandardCode VARCHAR(30))
BEGIN
  INSERT INTO JobPrereqExperiences (JobID, PrereqJobID, ExperienceTypeID, PrereqGroup, StandardLevelID)
  VALUES (fnJobID(JobCode, HazardCode), fnJobID(PrereqJobCode, PrereqHazardCode), fnCode('ExperienceType', ExperienceTypeCode),
          fnInt(PrereqGroup), fnCode('StandardLevel', StandardCode))
  ON DUPLICATE KEY UPDATE ExperienceTypeID = VALUES(ExperienceTypeID), StandardLevelID = VALUES(StandardLevelID);
END//

-- Sync history: newest first on the page; one row per applied, moved or deleted item.
CREATE PROCEDURE SyncHistory_Fetch()
BEGIN
  SELECT h.ChangeId, h.ChangeType, h.TableID, h.ItemDescription, h.UpdateDescription, h.UpdateDate
    FROM SyncHistory h ORDER BY h.UpdateDate DESC, h.ChangeId DESC;
END//

CREATE PROCEDURE SyncHistory_Insert(IN ChangeType VARCHAR(10), IN TableID VARCHAR(2), IN ItemDescription VARCHAR(500),
                                    IN UpdateDescription VARCHAR(500))
BEGIN
  INSERT INTO SyncHistory (ChangeType, TableID, ItemDescription, UpdateDescription)
  VALUES (ChangeType, TableID, ItemDescription, NULLIF(UpdateDescription, ''));
END//

-- Remove tab: give a non-catalog item of the table TableID names another standard level (1 = done).
CREATE PROCEDURE SyncExtra_Update(IN ItemID VARCHAR(20), IN TableID VARCHAR(2), IN ItemDescription VARCHAR(500),
                                  IN StandardLevelID VARCHAR(20), IN UpdateDescription VARCHAR(500),
                                  OUT RetValue INT, OUT RetMessage VARCHAR(4000))
proc: BEGIN
  DECLARE vID INT DEFAULT fnInt(ItemID);
  DECLARE vLevel INT DEFAULT (SELECT c.CodeID FROM CodeReference c
                               WHERE c.CodeGroup = 'StandardLevel' AND c.CodeID = fnInt(StandardLevelID));
  IF vLevel IS NULL THEN
    SET RetValue = -1, RetMessage = CONCAT('Unknown standard level for ', IFNULL(ItemDescription, ''));
    LEAVE proc;
  END IF;
  CASE TableID
    WHEN 'C'  THEN UPDATE Courses t SET t.StandardLevelID = vLevel WHERE t.CourseID = vID;
    WHEN 'CE' THEN UPDATE CourseEquivalencies t SET t.StandardLevelID = vLevel WHERE t.CourseEquivalencyID = vID;
    WHEN 'J'  THEN UPDATE Jobs t SET t.StandardLevelID = vLevel WHERE t.JobID = vID;
    WHEN 'JC' THEN UPDATE JobCurrencies t SET t.StandardLevelID = vLevel WHERE t.JobCurrencyID = vID;
    WHEN 'PC' THEN UPDATE JobPrereqCourses t SET t.StandardLevelID = vLevel WHERE t.JobPrereqCourseID = vID;
    WHEN 'PE' THEN UPDATE JobPrereqExperiences t SET t.StandardLevelID = vLevel WHERE t.JobPrereqExperienceID = vID;
    ELSE BEGIN END;
  END CASE;
  IF ROW_COUNT() < 1 THEN
    SET RetValue = -1, RetMessage = CONCAT('Unable to update ', IFNULL(ItemDescription, ''));
    LEAVE proc;
  END IF;
  INSERT INTO SyncHistory (ChangeType, TableID, ItemDescription, UpdateDescription)
  VALUES ('Alter', TableID, ItemDescription, UpdateDescription);
  SET RetValue = 1, RetMessage = '';
END//

-- Dependencies of a course or a job (one row each); tables that are not there yet are skipped.
CREATE PROCEDURE Dependencies_Courses(IN ItemID VARCHAR(20))
BEGIN
  DECLARE CONTINUE HANDLER FOR 1146, 1054 BEGIN END;
  DROP TEMPORARY TABLE IF EXISTS tmpDependencies;
  CREATE TEMPORARY TABLE tmpDependencies (ItemID INT, Type VARCHAR(50), Description VARCHAR(300), ClearinghouseID VARCHAR(50));
  INSERT INTO tmpDependencies (ItemID, Type, Description)
  SELECT e.CourseEquivalencyID, 'Course Equivalency', CONCAT(c.CourseCode, ' = ', q.CourseCode)
    FROM CourseEquivalencies e JOIN Courses c ON c.CourseID = e.CourseID JOIN Courses q ON q.CourseID = e.EquivalentCourseID
   WHERE fnInt(ItemID) IN (e.CourseID, e.EquivalentCourseID);
  INSERT INTO tmpDependencies (ItemID, Type, Description)
  SELECT p.JobPrereqCourseID, 'Prerequisite Course', j.JobCode
    FROM JobPrereqCourses p JOIN Jobs j ON j.JobID = p.JobID WHERE p.CourseID = fnInt(ItemID);
  INSERT INTO tmpDependencies (ItemID, Type) SELECT t.TrainingID, 'Training' FROM Training t WHERE t.CourseID = fnInt(ItemID);
  INSERT INTO tmpDependencies (ItemID, Type)
  SELECT s.ScheduledCourseID, 'Scheduled Course' FROM ScheduledCourses s WHERE s.CourseID = fnInt(ItemID);
  SELECT d.ItemID, d.Type, d.Description, d.ClearinghouseID FROM tmpDependencies d ORDER BY d.Type, d.ItemID;
  DROP TEMPORARY TABLE tmpDependencies;
END//

CREATE PROCEDURE Dependencies_Jobs(IN ItemID VARCHAR(20))
BEGIN
  DECLARE CONTINUE HANDLER FOR 1146, 1054 BEGIN END;
  DROP TEMPORARY TABLE IF EXISTS tmpDependencies;
  CREATE TEMPORARY TABLE tmpDependencies (ItemID INT, Type VARCHAR(50), Description VARCHAR(300), ClearinghouseID VARCHAR(50));
  INSERT INTO tmpDependencies (ItemID, Type, Description)
  SELECT c.JobCurrencyID, 'Job Currency', CONCAT(d.JobCode, ' by ', m.JobCode)
    FROM JobCurrencies c JOIN Jobs d ON d.JobID = c.MaintainedJobID JOIN Jobs m ON m.JobID = c.MaintainingJobID
   WHERE fnInt(ItemID) IN (c.MaintainedJobID, c.MaintainingJobID);
  INSERT INTO tmpDependencies (ItemID, Type, Description)
  SELECT p.JobPrereqCourseID, 'Prerequisite Course', c.CourseCode
    FROM JobPrereqCourses p JOIN Courses c ON c.CourseID = p.CourseID WHERE p.JobID = fnInt(ItemID);
  INSERT INTO tmpDependencies (ItemID, Type, Description)
  SELECT e.JobPrereqExperienceID, 'Prerequisite Experience', CONCAT(j.JobCode, ' / ', q.JobCode)
    FROM JobPrereqExperiences e JOIN Jobs j ON j.JobID = e.JobID JOIN Jobs q ON q.JobID = e.PrereqJobID
   WHERE fnInt(ItemID) IN (e.JobID, e.PrereqJobID);
  INSERT INTO tmpDependencies (ItemID, Type) SELECT g.QLAGroupID, 'QLA Group' FROM QLAGroupJobs g WHERE g.JobID = fnInt(ItemID);
  INSERT INTO tmpDependencies (ItemID, Type) SELECT q.QualificationID, 'Qualification' FROM Qualifications q WHERE q.JobID = fnInt(ItemID);
  INSERT INTO tmpDependencies (ItemID, Type) SELECT x.ExperienceID, 'Experience' FROM Experiences x WHERE x.JobID = fnInt(ItemID);
  SELECT d.ItemID, d.Type, d.Description, d.ClearinghouseID FROM tmpDependencies d ORDER BY d.Type, d.ItemID;
  DROP TEMPORARY TABLE tmpDependencies;
END//

DELIMITER ;
