-- Course catalog, course equivalencies and jobs: tables, list/save/delete procedures and seed rows.
CREATE TABLE Courses (
  CourseID        INT AUTO_INCREMENT PRIMARY KEY,
  CourseCode      VARCHAR(20)  NOT NULL,
  HazardTypeID    INT NOT NULL,
  Title           VARCHAR(200) NOT NULL,
  Hours           DECIMAL(7,2) NULL,
  CourseTypeID    INT NULL,
  IsRefresher     TINYINT(1) NOT NULL DEFAULT 0,
  RefresherPeriod INT NULL,
  ActiveDate      DATETIME NULL,
  InactiveDate    DATETIME NULL,
  StandardLevelID INT NOT NULL,
  UNIQUE KEY UQ_Courses (CourseCode, HazardTypeID),
  FOREIGN KEY (HazardTypeID) REFERENCES CodeReference (CodeID),
  FOREIGN KEY (CourseTypeID) REFERENCES CodeReference (CodeID),
  FOREIGN KEY (StandardLevelID) REFERENCES CodeReference (CodeID)
);

CREATE TABLE CourseEquivalencies (
  CourseEquivalencyID INT AUTO_INCREMENT PRIMARY KEY,
  CourseID            INT NOT NULL,
  EquivalentCourseID  INT NOT NULL,
  StandardLevelID     INT NOT NULL,
  UNIQUE KEY UQ_CourseEquivalencies (CourseID, EquivalentCourseID),
  FOREIGN KEY (CourseID) REFERENCES Courses (CourseID),
  FOREIGN KEY (EquivalentCourseID) REFERENCES Courses (CourseID),
  FOREIGN KEY (StandardLevelID) REFERENCES CodeReference (CodeID)
);

CREATE TABLE Jobs (
  JobID            INT AUTO_INCREMENT PRIMARY KEY,
  JobCode          VARCHAR(20)  NOT NULL,
  HazardTypeID     INT NOT NULL,
  Title            VARCHAR(200) NOT NULL,
  FitnessLevelID   INT NULL,
  CertPeriod       INT NULL,
  FunctionalAreaID INT NULL,
  ActiveDate       DATETIME NULL,
  InactiveDate     DATETIME NULL,
  StandardLevelID  INT NOT NULL,
  GlobalID         CHAR(36) NULL,
  UNIQUE KEY UQ_Jobs (JobCode, HazardTypeID),
  FOREIGN KEY (HazardTypeID) REFERENCES CodeReference (CodeID),
  FOREIGN KEY (FitnessLevelID) REFERENCES CodeReference (CodeID),
  FOREIGN KEY (FunctionalAreaID) REFERENCES CodeReference (CodeID),
  FOREIGN KEY (StandardLevelID) REFERENCES CodeReference (CodeID)
);

DELIMITER //

-- Courses: list, save (CourseID 0 = new, returns the new key), delete (1 = deleted).
CREATE PROCEDURE Courses_Fetch()
BEGIN
  SELECT c.CourseID, c.CourseCode, c.HazardTypeID, h.CodeAbbrev AS HazardAbbr, h.CodeValue AS HazardType,
         c.Title, c.Hours, c.CourseTypeID, t.CodeAbbrev AS CourseAbbr, t.CodeValue AS CourseType,
         c.IsRefresher, c.RefresherPeriod, c.ActiveDate, c.InactiveDate,
         c.StandardLevelID, s.CodeAbbrev AS StandardAbbr, s.CodeValue AS StandardLevel
    FROM Courses c
    JOIN CodeReference h ON h.CodeID = c.HazardTypeID
    LEFT JOIN CodeReference t ON t.CodeID = c.CourseTypeID
    JOIN CodeReference s ON s.CodeID = c.StandardLevelID
   ORDER BY c.CourseCode, h.CodeAbbrev;
END//

CREATE PROCEDURE Courses_Update(IN CourseID VARCHAR(20), IN CourseCode VARCHAR(20), IN HazardTypeID VARCHAR(20),
                                IN Title VARCHAR(200), IN Hours VARCHAR(20), IN CourseTypeID VARCHAR(20),
                                IN IsRefresher VARCHAR(10), IN RefresherPeriod VARCHAR(20), IN ActiveDate VARCHAR(30),
                                IN InactiveDate VARCHAR(30), IN StandardLevelID VARCHAR(20),
                                OUT RetValue INT, OUT RetMessage VARCHAR(4000))
proc: BEGIN
  DECLARE vID INT DEFAULT IFNULL(fnInt(CourseID), 0);
  IF TRIM(IFNULL(CourseCode, '')) = '' OR TRIM(IFNULL(Title, '')) = '' OR fnInt(HazardTypeID) IS NULL
     OR fnInt(StandardLevelID) IS NULL THEN
    SET RetValue = -1, RetMessage = 'Course code, hazard, title and standard level are required.';
    LEAVE proc;
  END IF;
  IF EXISTS (SELECT 1 FROM Courses c WHERE c.CourseCode = TRIM(CourseCode) AND c.HazardTypeID = fnInt(HazardTypeID)
                                       AND c.CourseID <> vID) THEN
    SET RetValue = -1, RetMessage = 'A Course with that code and hazard type already exists.';
    LEAVE proc;
  END IF;
  IF vID = 0 THEN
    INSERT INTO Courses (CourseCode, HazardTypeID, Title, Hours, CourseTypeID, IsRefresher, RefresherPeriod,
                         ActiveDate, InactiveDate, StandardLevelID)
    VALUES (TRIM(CourseCode), fnInt(HazardTypeID), TRIM(Title), NULLIF(TRIM(Hours), ''), fnInt(CourseTypeID),
            IFNULL(fnBool(IsRefresher), 0), fnInt(RefresherPeriod), fnDate(ActiveDate), fnDate(InactiveDate),
            fnInt(StandardLevelID));
    SET RetValue = LAST_INSERT_ID(), RetMessage = '';
  ELSE
    UPDATE Courses c
       SET c.CourseCode = TRIM(CourseCode), c.HazardTypeID = fnInt(HazardTypeID), c.Title = TRIM(Title),
           c.Hours = NULLIF(TRIM(Hours), ''), c.CourseTypeID = fnInt(CourseTypeID),
           c.IsRefresher = IFNULL(fnBool(IsRefresher), 0), c.RefresherPeriod = fnInt(RefresherPeriod),
           c.ActiveDate = fnDate(ActiveDate), c.InactiveDate = fnDate(InactiveDate),
           c.StandardLevelID = fnInt(StandardLevelID)
     WHERE c.CourseID = vID;
    SET RetValue = 1, RetMessage = '';
  END IF;
END//

CREATE PROCEDURE Courses_Delete(IN CourseID VARCHAR(20), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
BEGIN
  DECLARE EXIT HANDLER FOR 1451
    SET RetValue = -1, RetMessage = 'That Course is still used (equivalencies, training or prerequisites) and cannot be deleted.';
  DELETE FROM Courses WHERE Courses.CourseID = fnInt(CourseID);
  SET RetValue = IF(ROW_COUNT() > 0, 1, 0), RetMessage = IF(ROW_COUNT() > 0, '', 'That Course no longer exists.');
END//

-- Course equivalencies: list with both sides' codes, save, delete.
CREATE PROCEDURE CourseEquivalencies_Fetch()
BEGIN
  SELECT e.CourseEquivalencyID, e.CourseID, c.CourseCode, h.CodeAbbrev AS HazardCode, c.Title,
         e.EquivalentCourseID, q.CourseCode AS EquivalentCourseCode, qh.CodeAbbrev AS EquivalentHazardCode,
         q.Title AS EquivalentTitle, e.StandardLevelID, s.CodeAbbrev AS StandardCode, s.CodeValue AS StandardLevel
    FROM CourseEquivalencies e
    JOIN Courses c ON c.CourseID = e.CourseID
    JOIN CodeReference h ON h.CodeID = c.HazardTypeID
    JOIN Courses q ON q.CourseID = e.EquivalentCourseID
    JOIN CodeReference qh ON qh.CodeID = q.HazardTypeID
    JOIN CodeReference s ON s.CodeID = e.StandardLevelID
   ORDER BY c.CourseCode, q.CourseCode;
END//

CREATE PROCEDURE CourseEquivalencies_Update(IN CourseEquivalencyID VARCHAR(20), IN CourseID VARCHAR(20),
                                            IN EquivalentCourseID VARCHAR(20), IN StandardLevelID VARCHAR(20),
                                            OUT RetValue INT, OUT RetMessage VARCHAR(4000))
proc: BEGIN
  DECLARE vID INT DEFAULT IFNULL(fnInt(CourseEquivalencyID), 0);
  IF fnInt(CourseID) IS NULL OR fnInt(EquivalentCourseID) IS NULL OR fnInt(StandardLevelID) IS NULL THEN
    SET RetValue = -1, RetMessage = 'Course, equivalent course and standard level are required.';
    LEAVE proc;
  END IF;
  IF fnInt(CourseID) = fnInt(EquivalentCourseID) THEN
    SET RetValue = -1, RetMessage = 'A Course cannot be equivalent to itself.';
    LEAVE proc;
  END IF;
  IF EXISTS (SELECT 1 FROM CourseEquivalencies e WHERE e.CourseID = fnInt(CourseID)
                AND e.EquivalentCourseID = fnInt(EquivalentCourseID) AND e.CourseEquivalencyID <> vID) THEN
    SET RetValue = -1, RetMessage = 'That Course Equivalency already exists.';
    LEAVE proc;
  END IF;
  IF vID = 0 THEN
    INSERT INTO CourseEquivalencies (CourseID, EquivalentCourseID, StandardLevelID)
    VALUES (fnInt(CourseID), fnInt(EquivalentCourseID), fnInt(StandardLevelID));
    SET RetValue = LAST_INSERT_ID(), RetMessage = '';
  ELSE
    UPDATE CourseEquivalencies e
       SET e.CourseID = fnInt(CourseID), e.EquivalentCourseID = fnInt(EquivalentCourseID),
           e.StandardLevelID = fnInt(StandardLevelID)
     WHERE e.CourseEquivalencyID = vID;
    SET RetValue = 1, RetMessage = '';
  END IF;
END//

CREATE PROCEDURE CourseEquivalencies_Delete(IN CourseEquivalencyID VARCHAR(20), OUT RetValue INT,
                                            OUT RetMessage VARCHAR(4000))
BEGIN
  DELETE FROM CourseEquivalencies WHERE CourseEquivalencies.CourseEquivalencyID = fnInt(CourseEquivalencyID);
  SET RetValue = IF(ROW_COUNT() > 0, 1, 0), RetMessage = IF(ROW_COUNT() > 0, '', 'That Course Equivalency no longer exists.');
END//

-- Jobs: list (LowerLevel = in a QLA group), save, delete, and MARKROSS (job code changed: ROSS persons holding it).
CREATE PROCEDURE Jobs_Fetch()
BEGIN
  SELECT j.JobID, j.JobCode, j.HazardTypeID, h.CodeAbbrev AS HazardAbbr, h.CodeValue AS HazardType, j.Title,
         j.FitnessLevelID, f.CodeAbbrev AS FitnessAbbr, f.CodeValue AS FitnessLevel, f.Sequence AS FitnessSequence,
         j.CertPeriod, j.FunctionalAreaID, a.CodeAbbrev AS FunctionalAbbr, a.CodeValue AS FunctionalArea,
         j.ActiveDate, j.InactiveDate, j.StandardLevelID, s.CodeAbbrev AS StandardAbbr, s.CodeValue AS StandardLevel,
         CAST(EXISTS (SELECT 1 FROM QLAGroupJobs g WHERE g.JobID = j.JobID) AS SIGNED) AS LowerLevel, j.GlobalID
    FROM Jobs j
    JOIN CodeReference h ON h.CodeID = j.HazardTypeID
    LEFT JOIN CodeReference f ON f.CodeID = j.FitnessLevelID
    LEFT JOIN CodeReference a ON a.CodeID = j.FunctionalAreaID
    JOIN CodeReference s ON s.CodeID = j.StandardLevelID
   ORDER BY j.JobCode, h.CodeAbbrev;
END//

CREATE PROCEDURE Jobs_Update(IN JobID VARCHAR(20), IN JobCode VARCHAR(20), IN HazardTypeID VARCHAR(20),
                             IN Title VARCHAR(200), IN FitnessLevelID VARCHAR(20), IN CertPeriod VARCHAR(20),
                             IN FunctionalAreaID VARCHAR(20), IN ActiveDate VARCHAR(30), IN InactiveDate VARCHAR(30),
                             IN StandardLevelID VARCHAR(20), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
proc: BEGIN
  DECLARE vID INT DEFAULT IFNULL(fnInt(JobID), 0);
  IF TRIM(IFNULL(JobCode, '')) = '' OR TRIM(IFNULL(Title, '')) = '' OR fnInt(HazardTypeID) IS NULL
     OR fnInt(StandardLevelID) IS NULL THEN
    SET RetValue = -1, RetMessage = 'Job code, hazard, title and standard level are required.';
    LEAVE proc;
  END IF;
  IF EXISTS (SELECT 1 FROM Jobs j WHERE j.JobCode = TRIM(JobCode) AND j.HazardTypeID = fnInt(HazardTypeID)
                                    AND j.JobID <> vID) THEN
    SET RetValue = -1, RetMessage = 'A Job with that code and hazard type already exists.';
    LEAVE proc;
  END IF;
  IF vID = 0 THEN
    INSERT INTO Jobs (JobCode, HazardTypeID, Title, FitnessLevelID, CertPeriod, FunctionalAreaID, ActiveDate,
                      InactiveDate, StandardLevelID)
    VALUES (TRIM(JobCode), fnInt(HazardTypeID), TRIM(Title), fnInt(FitnessLevelID), fnInt(CertPeriod),
            fnInt(FunctionalAreaID), fnDate(ActiveDate), fnDate(InactiveDate), fnInt(StandardLevelID));
    SET RetValue = LAST_INSERT_ID(), RetMessage = '';
  ELSE
    UPDATE Jobs j
       SET j.JobCode = TRIM(JobCode), j.HazardTypeID = fnInt(HazardTypeID), j.Title = TRIM(Title),
           j.FitnessLevelID = fnInt(FitnessLevelID), j.CertPeriod = fnInt(CertPeriod),
           j.FunctionalAreaID = fnInt(FunctionalAreaID), j.ActiveDate = fnDate(ActiveDate),
           j.InactiveDate = fnDate(InactiveDate), j.StandardLevelID = fnInt(StandardLevelID)
     WHERE j.JobID = vID;
    SET RetValue = 1, RetMessage = '';
  END IF;
END//

CREATE PROCEDURE Jobs_Delete(IN JobID VARCHAR(20), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
BEGIN
  DECLARE EXIT HANDLER FOR 1451
    SET RetValue = -1, RetMessage = 'That Job is still used (qualifications, currencies or prerequisites) and cannot be deleted.';
  DELETE FROM Jobs WHERE Jobs.JobID = fnInt(JobID);
  SET RetValue = IF(ROW_COUNT() > 0, 1, 0), RetMessage = IF(RetValue = 1, '', 'That Job no longer exists.');
  DELETE FROM QLAGroupJobs WHERE QLAGroupJobs.JobID = fnInt(JobID);
END//

CREATE PROCEDURE Jobs_MarkRoss(IN JobID VARCHAR(20))
BEGIN
  DECLARE CONTINUE HANDLER FOR 1146 BEGIN END;
  UPDATE Persons p
     SET p.NeedsRossUpdate = 1, p.ReplaceRossQuals = 1
   WHERE p.IsRossPerson = 1
     AND p.PersonID IN (SELECT q.PersonID FROM Qualifications q WHERE q.JobID = fnInt(JobID));
END//

DELIMITER ;

INSERT INTO Courses (CourseCode, HazardTypeID, Title, Hours, CourseTypeID, IsRefresher, RefresherPeriod, ActiveDate,
                     StandardLevelID)
SELECT s.CourseCode, h.CodeID, s.Title, s.Hours, t.CodeID, s.IsRefresher, s.RefresherPeriod, '2000-01-01', l.CodeID
  FROM (SELECT 'S-130' AS CourseCode, 'Firefighter Training' AS Title, 32.00 AS Hours, 'C' AS CourseType,
               0 AS IsRefresher, NULL AS RefresherPeriod, 1 AS Seq
        UNION ALL SELECT 'S-190', 'Introduction to Wildland Fire Behavior', 8.00, 'C', 0, NULL, 2
        UNION ALL SELECT 'L-180', 'Human Factors in the Wildland Fire Service', 4.00, 'O', 0, NULL, 3
        UNION ALL SELECT 'S-131', 'Firefighter Type 1', 8.00, 'C', 0, NULL, 4
        UNION ALL SELECT 'S-230', 'Crew Boss (Single Resource)', 24.00, 'C', 0, NULL, 5
        UNION ALL SELECT 'RT-130', 'Annual Fireline Safety Refresher', 8.00, 'R', 1, 12, 6) s
  JOIN CodeReference h ON h.CodeGroup = 'HazardType' AND h.CodeAbbrev = 'WF'
  JOIN CodeReference t ON t.CodeGroup = 'CourseType' AND t.CodeAbbrev = s.CourseType
  JOIN CodeReference l ON l.CodeGroup = 'StandardLevel' AND l.CodeAbbrev = 'National'
 ORDER BY s.Seq;

INSERT INTO CourseEquivalencies (CourseID, EquivalentCourseID, StandardLevelID)
SELECT c.CourseID, q.CourseID, l.CodeID
  FROM Courses c JOIN Courses q ON q.CourseCode = 'S-130'
  JOIN CodeReference l ON l.CodeGroup = 'StandardLevel' AND l.CodeAbbrev = 'National'
 WHERE c.CourseCode = 'S-131';

INSERT INTO Jobs (JobCode, HazardTypeID, Title, FitnessLevelID, CertPeriod, FunctionalAreaID, ActiveDate, StandardLevelID)
SELECT s.JobCode, h.CodeID, s.Title, f.CodeID, s.CertPeriod, a.CodeID, '2000-01-01', l.CodeID
  FROM (SELECT 'FFT2' AS JobCode, 'Firefighter Type 2' AS Title, 'A' AS Fitness, 5 AS CertPeriod, 1 AS Seq
        UNION ALL SELECT 'FFT1', 'Firefighter Type 1', 'A', 5, 2
        UNION ALL SELECT 'CRWB', 'Crew Boss (Single Resource)', 'A', 5, 3
        UNION ALL SELECT 'ENGB', 'Engine Boss (Single Resource)', 'M', 5, 4
        UNION ALL SELECT 'ICT5', 'Incident Commander Type 5', 'L', 3, 5) s
  JOIN CodeReference h ON h.CodeGroup = 'HazardType' AND h.CodeAbbrev = 'WF'
  LEFT JOIN CodeReference f ON f.CodeGroup = 'FitnessLevel' AND f.CodeAbbrev = s.Fitness
  JOIN CodeReference a ON a.CodeGroup = 'FunctionalArea' AND a.CodeAbbrev = 'OPS'
  JOIN CodeReference l ON l.CodeGroup = 'StandardLevel' AND l.CodeAbbrev = 'National'
 ORDER BY s.Seq;
