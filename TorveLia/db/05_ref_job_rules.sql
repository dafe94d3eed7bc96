-- Job rules: currencies, prerequisite courses and experience of a job; QLA job groups and their jobs.
CREATE TABLE JobCurrencies (
  JobCurrencyID    INT AUTO_INCREMENT PRIMARY KEY,
  MaintainedJobID  INT NOT NULL,
  MaintainingJobID INT NOT NULL,
  StandardLevelID  INT NOT NULL,
  UNIQUE KEY UQ_JobCurrencies (MaintainedJobID, MaintainingJobID),
  FOREIGN KEY (MaintainedJobID) REFERENCES Jobs (JobID),
  FOREIGN KEY (MaintainingJobID) REFERENCES Jobs (JobID),
  FOREIGN KEY (StandardLevelID) REFERENCES CodeReference (CodeID)
);

CREATE TABLE JobPrereqCourses (
  JobPrereqCourseID INT AUTO_INCREMENT PRIMARY KEY,
  JobID             INT NOT NULL,
  CourseID          INT NOT NULL,
  PrereqTypeID      INT NOT NULL,
  StandardLevelID   INT NOT NULL,
  UNIQUE KEY UQ_JobPrereqCourses (JobID, CourseID),
  FOREIGN KEY (JobID) REFERENCES Jobs (JobID),
  FOREIGN KEY (CourseID) REFERENCES Courses (CourseID),
  FOREIGN KEY (PrereqTypeID) REFERENCES CodeReference (CodeID),
  FOREIGN KEY (StandardLevelID) REFERENCES CodeReference (CodeID)
);

CREATE TABLE JobPrereqExperiences (
  JobPrereqExperienceID INT AUTO_INCREMENT PRIMARY KEY,
  JobID                 INT NOT NULL,
  PrereqJobID           INT NOT NULL,
  ExperienceTypeID      INT NOT NULL,
  PrereqGroup           INT NOT NULL,
  StandardLevelID       INT NOT NULL,
  UNIQUE KEY UQ_JobPrereqExperiences (JobID, PrereqGroup, PrereqJobID),
  FOREIGN KEY (JobID) REFERENCES Jobs (JobID),
  FOREIGN KEY (PrereqJobID) REFERENCES Jobs (JobID),
  FOREIGN KEY (ExperienceTypeID) REFERENCES CodeReference (CodeID),
  FOREIGN KEY (StandardLevelID) REFERENCES CodeReference (CodeID)
);

DELIMITER //

-- Job currencies of one maintained job, titled by the maintaining job; save (0 = new, returns the key), delete (1).
CREATE PROCEDURE JobCurrencies_Fetch(IN MaintainedJobID VARCHAR(20))
BEGIN
  SELECT c.JobCurrencyID, c.MaintainedJobID, c.MaintainingJobID, j.JobCode, h.CodeAbbrev AS HazardAbbr, j.Title,
         c.StandardLevelID, s.CodeAbbrev AS StandardAbbr, s.CodeValue AS StandardLevel
    FROM JobCurrencies c
    JOIN Jobs j ON j.JobID = c.MaintainingJobID
    JOIN CodeReference h ON h.CodeID = j.HazardTypeID
    JOIN CodeReference s ON s.CodeID = c.StandardLevelID
   WHERE c.MaintainedJobID = fnInt(MaintainedJobID)
   ORDER BY j.JobCode, h.CodeAbbrev;
END//

CREATE PROCEDURE JobCurrencies_Update(IN JobCurrencyID VARCHAR(20), IN MaintainedJobID VARCHAR(20),
                                      IN MaintainingJobID VARCHAR(20), IN StandardLevelID VARCHAR(20),
                                      OUT RetValue INT, OUT RetMessage VARCHAR(4000))
proc: BEGIN
  DECLARE vID INT DEFAULT IFNULL(fnInt(JobCurrencyID), 0);
  IF fnInt(MaintainedJobID) IS NULL OR fnInt(MaintainingJobID) IS NULL OR fnInt(StandardLevelID) IS NULL THEN
    SET RetValue = -1, RetMessage = 'Job, maintaining job and standard level are required.';
    LEAVE proc;
  END IF;
  IF EXISTS (SELECT 1 FROM JobCurrencies c WHERE c.MaintainedJobID = fnInt(MaintainedJobID)
                AND c.MaintainingJobID = fnInt(MaintainingJobID) AND c.JobCurrencyID <> vID) THEN
    SET RetValue = -1, RetMessage = 'That Job Currency already exists.';
    LEAVE proc;
  END IF;
  IF vID = 0 THEN
    INSERT INTO JobCurrencies (MaintainedJobID, MaintainingJobID, StandardLevelID)
    VALUES (fnInt(MaintainedJobID), fnInt(MaintainingJobID), fnInt(StandardLevelID));
    SET RetValue = LAST_INSERT_ID(), RetMessage = '';
  ELSE
    UPDATE JobCurrencies c
       SET c.MaintainedJobID = fnInt(MaintainedJobID), c.MaintainingJobID = fnInt(MaintainingJobID),
           c.StandardLevelID = fnInt(StandardLevelID)
     WHERE c.JobCurrencyID = vID;
    SET RetValue = 1, RetMessage = '';
  END IF;
END//

CREATE PROCEDURE JobCurrencies_Delete(IN JobCurrencyID VARCHAR(20), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
BEGIN
  DELETE FROM JobCurrencies WHERE JobCurrencies.JobCurrencyID = fnInt(JobCurrencyID);
  SET RetValue = IF(ROW_COUNT() > 0, 1, 0), RetMessage = IF(RetValue = 1, '', 'That Job Currency no longer exists.');
END//

-- Prerequisite experience of one job, titled by the prerequisite job; a job is never its own prerequisite.
CREATE PROCEDURE JobPrereqExperience_Fetch(IN JobID VARCHAR(20))
BEGIN
  SELECT e.JobPrereqExperienceID, e.JobID, e.PrereqJobID, j.JobCode, h.CodeAbbrev AS HazardAbbr, j.Title,
         e.ExperienceTypeID, x.CodeAbbrev AS ExperienceAbbr, x.CodeValue AS ExperienceType, e.PrereqGroup,
         e.StandardLevelID, s.CodeAbbrev AS StandardAbbr, s.CodeValue AS StandardLevel
    FROM JobPrereqExperiences e
    JOIN Jobs j ON j.JobID = e.PrereqJobID
    JOIN CodeReference h ON h.CodeID = j.HazardTypeID
    JOIN CodeReference x ON x.CodeID = e.ExperienceTypeID
    JOIN CodeReference s ON s.CodeID = e.StandardLevelID
   WHERE e.JobID = fnInt(JobID)
   ORDER BY e.PrereqGroup, j.JobCode;
END//

CREATE PROCEDURE JobPrereqExperience_Update(IN JobPrereqExperienceID VARCHAR(20), IN JobID VARCHAR(20),
                                            IN PrereqJobID VARCHAR(20), IN ExperienceTypeID VARCHAR(20),
                                            IN PrereqGroup VARCHAR(20), IN StandardLevelID VARCHAR(20),
                                            OUT RetValue INT, OUT RetMessage VARCHAR(4000))
proc: BEGIN
  DECLARE vID INT DEFAULT IFNULL(fnInt(JobPrereqExperienceID), 0);
  IF fnInt(JobID) IS NULL OR fnInt(PrereqJobID) IS NULL OR fnInt(ExperienceTypeID) IS NULL
     OR fnInt(StandardLevelID) IS NULL THEN
    SET RetValue = -1, RetMessage = 'Job, prerequisite job, experience type and standard level are required.';
    LEAVE proc;
  END IF;
  IF fnInt(PrereqGroup) IS NULL THEN
    SET RetValue = -1, RetMessage = 'Enter the prerequisite group as a whole number.';
    LEAVE proc;
  END IF;
  IF fnInt(JobID) = fnInt(PrereqJobID) THEN
    SET RetValue = -1, RetMessage = 'A Job cannot be its own prerequisite.';
    LEAVE proc;
  END IF;
  IF EXISTS (SELECT 1 FROM JobPrereqExperiences e WHERE e.JobID = fnInt(JobID) AND e.PrereqGroup = fnInt(PrereqGroup)
                AND e.PrereqJobID = fnInt(PrereqJobID) AND e.JobPrereqExperienceID <> vID) THEN
    SET RetValue = -1, RetMessage = 'That prerequisite job is already in this group.';
    LEAVE proc;
  END IF;
  IF vID = 0 THEN
    INSERT INTO JobPrereqExperiences (JobID, PrereqJobID, ExperienceTypeID, PrereqGroup, StandardLevelID)
    VALUES (fnInt(JobID), fnInt(PrereqJobID), fnInt(ExperienceTypeID), fnInt(PrereqGroup), fnInt(StandardLevelID));
    SET RetValue = LAST_INSERT_ID(), RetMessage = '';
  ELSE
    UPDATE JobPrereqExperiences e
       SET e.JobID = fnInt(JobID), e.PrereqJobID = fnInt(PrereqJobID), e.ExperienceTypeID = fnInt(ExperienceTypeID),
           e.PrereqGroup = fnInt(PrereqGroup), e.StandardLevelID = fnInt(StandardLevelID)
     WHERE e.JobPrereqExperienceID = vID;
    SET RetValue = 1, RetMessage = '';
  END IF;
END//

CREATE PROCEDURE JobPrereqExperience_Delete(IN JobPrereqExperienceID VARCHAR(20), OUT RetValue INT,
                                            OUT RetMessage VARCHAR(4000))
BEGIN
  DELETE FROM JobPrereqExperiences WHERE JobPrereqExperiences.JobPrereqExperienceID = fnInt(JobPrereqExperienceID);
  SET RetValue = IF(ROW_COUNT() > 0, 1, 0), RetMessage = IF(RetValue = 1, '', 'That prerequisite no longer exists.');
END//

-- Prerequisite courses of one job, titled by the course.
CREATE PROCEDURE JobPrereqCourse_Fetch(IN JobID VARCHAR(20))
BEGIN
  SELECT p.JobPrereqCourseID, p.JobID, p.CourseID, c.CourseCode, h.CodeAbbrev AS HazardAbbr, c.Title,
         p.PrereqTypeID, t.CodeAbbrev AS PrereqAbbr, t.CodeValue AS PrereqType,
         p.StandardLevelID, s.CodeAbbrev AS StandardAbbr, s.CodeValue AS StandardLevel
    FROM JobPrereqCourses p
    JOIN Courses c ON c.CourseID = p.CourseID
    JOIN CodeReference h ON h.CodeID = c.HazardTypeID
    JOIN CodeReference t ON t.CodeID = p.PrereqTypeID
    JOIN CodeReference s ON s.CodeID = p.StandardLevelID
   WHERE p.JobID = fnInt(JobID)
   ORDER BY c.CourseCode, h.CodeAbbrev;
END//

CREATE PROCEDURE JobPrereqCourse_Update(IN JobPrereqCourseID VARCHAR(20), IN JobID VARCHAR(20), IN CourseID VARCHAR(20),
                                        IN PrereqTypeID VARCHAR(20), IN StandardLevelID VARCHAR(20),
                                        OUT RetValue INT, OUT RetMessage VARCHAR(4000))
proc: BEGIN
  DECLARE vID INT DEFAULT IFNULL(fnInt(JobPrereqCourseID), 0);
  IF fnInt(JobID) IS NULL OR fnInt(CourseID) IS NULL OR fnInt(PrereqTypeID) IS NULL OR fnInt(StandardLevelID) IS NULL THEN
    SET RetValue = -1, RetMessage = 'Job, course, prerequisite type and standard level are required.';
    LEAVE proc;
  END IF;
  IF EXISTS (SELECT 1 FROM JobPrereqCourses p WHERE p.JobID = fnInt(JobID) AND p.CourseID = fnInt(CourseID)
                AND p.JobPrereqCourseID <> vID) THEN
    SET RetValue = -1, RetMessage = 'That course is already a prerequisite of this Job.';
    LEAVE proc;
  END IF;
  IF vID = 0 THEN
    INSERT INTO JobPrereqCourses (JobID, CourseID, PrereqTypeID, StandardLevelID)
    VALUES (fnInt(JobID), fnInt(CourseID), fnInt(PrereqTypeID), fnInt(StandardLevelID));
    SET RetValue = LAST_INSERT_ID(), RetMessage = '';
  ELSE
    UPDATE JobPrereqCourses p
       SET p.JobID = fnInt(JobID), p.CourseID = fnInt(CourseID), p.PrereqTypeID = fnInt(PrereqTypeID),
           p.StandardLevelID = fnInt(StandardLevelID)
     WHERE p.JobPrereqCourseID = vID;
    SET RetValue = 1, RetMessage = '';
  END IF;
END//

CREATE PROCEDURE JobPrereqCourse_Delete(IN JobPrereqCourseID VARCHAR(20), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
BEGIN
  DELETE FROM JobPrereqCourses WHERE JobPrereqCourses.JobPrereqCourseID = fnInt(JobPrereqCourseID);
  SET RetValue = IF(ROW_COUNT() > 0, 1, 0), RetMessage = IF(RetValue = 1, '', 'That prerequisite no longer exists.');
END//

-- The whole rule tables by codes, for the comparison with the national catalog.
CREATE PROCEDURE AllCurrencies_Fetch()
BEGIN
  SELECT d.JobCode AS MaintainedJobCode, dh.CodeAbbrev AS MaintainedHazardCode,
         m.JobCode AS MaintainingJobCode, mh.CodeAbbrev AS MaintainingHazardCode,
         s.CodeAbbrev AS StandardCode, c.JobCurrencyID
    FROM JobCurrencies c
    JOIN Jobs d ON d.JobID = c.MaintainedJobID
    JOIN CodeReference dh ON dh.CodeID = d.HazardTypeID
    JOIN Jobs m ON m.JobID = c.MaintainingJobID
    JOIN CodeReference mh ON mh.CodeID = m.HazardTypeID
    JOIN CodeReference s ON s.CodeID = c.StandardLevelID
   ORDER BY d.JobCode, m.JobCode;
END//

CREATE PROCEDURE AllPrereqCourses_Fetch()
BEGIN
  SELECT j.JobCode, jh.CodeAbbrev AS JobHazardCode, c.CourseCode, ch.CodeAbbrev AS CourseHazardCode,
         t.CodeAbbrev AS PrereqTypeCode, s.CodeAbbrev AS StandardCode, p.JobPrereqCourseID
    FROM JobPrereqCourses p
    JOIN Jobs j ON j.JobID = p.JobID
    JOIN CodeReference jh ON jh.CodeID = j.HazardTypeID
    JOIN Courses c ON c.CourseID = p.CourseID
    JOIN CodeReference ch ON ch.CodeID = c.HazardTypeID
    JOIN CodeReference t ON t.CodeID = p.PrereqTypeID
    JOIN CodeReference s ON s.CodeID = p.StandardLevelID
   ORDER BY j.JobCode, c.CourseCode;
END//

CREATE PROCEDURE AllPrereqExperiences_Fetch()
BEGIN
  SELECT j.JobCode, jh.CodeAbbrev AS HazardCode, e.PrereqGroup, q.JobCode AS PrereqJobCode,
         qh.CodeAbbrev AS PrereqHazardCode, x.CodeAbbrev AS ExperienceTypeCode, s.CodeAbbrev AS StandardCode,
         e.JobPrereqExperienceID
    FROM JobPrereqExperiences e
    JOIN Jobs j ON j.JobID = e.JobID
    JOIN CodeReference jh ON jh.CodeID = j.HazardTypeID
    JOIN Jobs q ON q.JobID = e.PrereqJobID
    JOIN CodeReference qh ON qh.CodeID = q.HazardTypeID
    JOIN CodeReference x ON x.CodeID = e.ExperienceTypeID
    JOIN CodeReference s ON s.CodeID = e.StandardLevelID
   ORDER BY j.JobCode, e.PrereqGroup, q.JobCode;
END//

-- QLA groups: list, the jobs of one group, save name and job set (0 = new, returns the key), delete (1).
CREATE PROCEDURE QLAGroup_Fetch()
BEGIN
  SELECT g.QLAGroupID AS GroupID, g.GroupName FROM QLAGroups g ORDER BY g.GroupName;
END//

CREATE PROCEDURE QLAGroupJobs_Fetch(IN QLAGroupID VARCHAR(20))
BEGIN
  SELECT q.JobID FROM QLAGroupJobs q WHERE q.QLAGroupID = fnInt(QLAGroupID);
END//

CREATE PROCEDURE QLAGroup_Update(IN QLAGroupID VARCHAR(20), IN QLAGroupName VARCHAR(100), IN ptxtXMLIn LONGTEXT,
                                 OUT RetValue INT, OUT RetMessage VARCHAR(4000))
proc: BEGIN
  DECLARE vID INT DEFAULT IFNULL(fnInt(QLAGroupID), 0);
  DECLARE vName VARCHAR(100) DEFAULT TRIM(IFNULL(QLAGroupName, ''));
  DECLARE vCount INT DEFAULT IFNULL(ExtractValue(ptxtXMLIn, 'count(/JOBID/JobID)'), 0);
  DECLARE i INT DEFAULT 1;
  IF vName = '' THEN
    SET RetValue = -1, RetMessage = 'Enter a group name.';
    LEAVE proc;
  END IF;
  IF EXISTS (SELECT 1 FROM QLAGroups g WHERE g.GroupName = vName AND g.QLAGroupID <> vID) THEN
    SET RetValue = -1, RetMessage = 'A QLA group with that name already exists.';
    LEAVE proc;
  END IF;
  IF vID = 0 THEN
    INSERT INTO QLAGroups (GroupName) VALUES (vName);
    SET vID = LAST_INSERT_ID(), RetValue = vID;
  ELSE
    UPDATE QLAGroups g SET g.GroupName = vName WHERE g.QLAGroupID = vID;
    SET RetValue = 1;
  END IF;
  DELETE FROM QLAGroupJobs WHERE QLAGroupJobs.QLAGroupID = vID;
  WHILE i <= vCount DO
    INSERT IGNORE INTO QLAGroupJobs (QLAGroupID, JobID)
    SELECT vID, j.JobID FROM Jobs j WHERE j.JobID = fnInt(ExtractValue(ptxtXMLIn, CONCAT('/JOBID/JobID[', i, ']')));
    SET i = i + 1;
  END WHILE;
  SET RetMessage = '';
END//

CREATE PROCEDURE QLAGroup_Delete(IN QLAGroupID VARCHAR(20), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
BEGIN
  DELETE FROM QLAGroups WHERE QLAGroups.QLAGroupID = fnInt(QLAGroupID);
  SET RetValue = IF(ROW_COUNT() > 0, 1, 0), RetMessage = IF(RetValue = 1, '', 'That QLA group no longer exists.');
END//

DELIMITER ;
