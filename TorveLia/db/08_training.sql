-- Training delivery: instructors, their teaching history, scheduled courses with their instructors and rosters.
DELIMITER //

-- Instructors: FETCH, UPDATE (last name required), DELETE (refused while scheduled or named on training), MAKEINSTRUCTOR, CLEARPERSONID.
CREATE PROCEDURE Instructors_Fetch()
BEGIN
  SELECT i.InstructorID, i.LastName, i.FirstName, i.MiddleInitial, i.AgencyID, a.AgencyName AS Agency,
         i.WorkPhone, i.CellPhone, i.Fax, i.Email, i.InactiveDate, i.PersonID
    FROM Instructors i LEFT JOIN Agencies a ON a.AgencyID = i.AgencyID
   ORDER BY i.LastName, i.FirstName;
END//

CREATE PROCEDURE Instructors_Update(IN InstructorID VARCHAR(20), IN LastName VARCHAR(200), IN FirstName VARCHAR(200),
                                    IN MiddleInitial VARCHAR(50), IN AgencyID VARCHAR(20), IN WorkPhone VARCHAR(50),
                                    IN CellPhone VARCHAR(50), IN Fax VARCHAR(50), IN Email VARCHAR(200),
                                    IN InactiveDate VARCHAR(50), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
BEGIN
  DECLARE vID INT DEFAULT IFNULL(fnInt(InstructorID), 0);
  DECLARE vLast VARCHAR(200) DEFAULT TRIM(IFNULL(LastName, ''));

  IF vLast = '' THEN
    SET RetValue = -1, RetMessage = 'Enter the last name.';
  ELSEIF TRIM(IFNULL(InactiveDate, '')) <> '' AND fnDate(InactiveDate) IS NULL THEN
    SET RetValue = -1, RetMessage = 'The inactive date is not a date (mm/dd/yyyy).';
  ELSEIF vID <> 0 AND NOT EXISTS (SELECT 1 FROM Instructors i WHERE i.InstructorID = vID) THEN
    SET RetValue = -1, RetMessage = 'Instructor not found.';
  ELSEIF vID = 0 THEN
    INSERT INTO Instructors (LastName, FirstName, MiddleInitial, AgencyID, WorkPhone, CellPhone, Fax, Email, InactiveDate)
    VALUES (vLast, NULLIF(FirstName, ''), NULLIF(MiddleInitial, ''), fnInt(AgencyID), NULLIF(WorkPhone, ''),
            NULLIF(CellPhone, ''), NULLIF(Fax, ''), NULLIF(Email, ''), fnDate(InactiveDate));
    SET RetValue = LAST_INSERT_ID(), RetMessage = 'Instructor added.';
  ELSE
    UPDATE Instructors i SET i.LastName = vLast, i.FirstName = NULLIF(FirstName, ''), i.MiddleInitial = NULLIF(MiddleInitial, ''),
           i.AgencyID = fnInt(AgencyID), i.WorkPhone = NULLIF(WorkPhone, ''), i.CellPhone = NULLIF(CellPhone, ''),
           i.Fax = NULLIF(Fax, ''), i.Email = NULLIF(Email, ''), i.InactiveDate = fnDate(InactiveDate)
     WHERE i.InstructorID = vID;
    SET RetValue = 1, RetMessage = 'Instructor saved.';
  END IF;
END//

CREATE PROCEDURE Instructors_Delete(IN InstructorID VARCHAR(20), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
BEGIN
  DECLARE vID INT DEFAULT fnInt(InstructorID);
  DECLARE EXIT HANDLER FOR 1451 SET RetValue = -1, RetMessage = 'This instructor is in use and cannot be deleted.';

  DELETE FROM Instructors WHERE Instructors.InstructorID = vID;
  IF ROW_COUNT() = 0 THEN
    SET RetValue = -1, RetMessage = 'Instructor not found.';
  ELSE
    SET RetValue = 1, RetMessage = 'Instructor deleted.';
  END IF;
END//

CREATE PROCEDURE Instructors_MakeInstructor(IN PersonID VARCHAR(20), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
BEGIN
  DECLARE vID INT DEFAULT fnInt(PersonID);

  IF NOT EXISTS (SELECT 1 FROM Persons p WHERE p.PersonID = vID) THEN
    SET RetValue = -1, RetMessage = 'Person not found.';
  ELSEIF EXISTS (SELECT 1 FROM Instructors i WHERE i.PersonID = vID) THEN
    SET RetValue = -1, RetMessage = 'This person is already an instructor.';
  ELSE
    INSERT INTO Instructors (LastName, FirstName, MiddleInitial, WorkPhone, CellPhone, Fax, Email, PersonID)
    SELECT p.LastName, p.FirstName, LEFT(p.MiddleName, 1), d.WorkPhone1, d.CellPhone, d.Fax, d.Email, p.PersonID
      FROM Persons p LEFT JOIN PersonDetails d ON d.PersonID = p.PersonID
     WHERE p.PersonID = vID;
    SET RetValue = LAST_INSERT_ID(), RetMessage = 'Instructor added.';
  END IF;
END//

CREATE PROCEDURE Instructors_ClearPersonID(IN PersonID VARCHAR(20))
BEGIN
  UPDATE Instructors i SET i.PersonID = NULL WHERE i.PersonID = fnInt(PersonID);
END//

-- InstructorHistory: FETCH (one instructor's courses taught), UPDATE (course and date required), DELETE; CompletedInstructors FETCH.
CREATE PROCEDURE InstructorHistory_Fetch(IN InstructorID VARCHAR(20))
BEGIN
  SELECT h.InstructorHistoryID, h.InstructorID, h.CourseID, c.CourseCode, hz.CodeAbbrev AS HazardAbbr, c.Title,
         CONCAT(c.CourseCode, ' - ', hz.CodeAbbrev, ' - ', c.Title) AS CourseHazardTitle,
         h.DateTaught, h.HoursTaught, h.InstructorLevelID, l.CodeValue AS InstructorLevel, h.Comments
    FROM InstructorHistory h
    JOIN Courses c ON c.CourseID = h.CourseID
    JOIN CodeReference hz ON hz.CodeID = c.HazardTypeID
    LEFT JOIN CodeReference l ON l.CodeID = h.InstructorLevelID
   WHERE h.InstructorID = fnInt(InstructorID)
   ORDER BY h.DateTaught DESC;
END//

CREATE PROCEDURE InstructorHistory_Update(IN InstructorHistoryID VARCHAR(20), IN InstructorID VARCHAR(20), IN CourseID VARCHAR(20),
                                          IN DateTaught VARCHAR(50), IN HoursTaught VARCHAR(50), IN InstructorLevelID VARCHAR(20),
                                          IN Comments VARCHAR(4000), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
BEGIN
  DECLARE vID INT DEFAULT IFNULL(fnInt(InstructorHistoryID), 0);

  IF NOT EXISTS (SELECT 1 FROM Instructors i WHERE i.InstructorID = fnInt(InstructorID)) THEN
    SET RetValue = -1, RetMessage = 'Choose an instructor.';
  ELSEIF NOT EXISTS (SELECT 1 FROM Courses c WHERE c.CourseID = fnInt(CourseID)) THEN
    SET RetValue = -1, RetMessage = 'Choose a course.';
  ELSEIF fnDate(DateTaught) IS NULL THEN
    SET RetValue = -1, RetMessage = 'The date taught is not a date (mm/dd/yyyy).';
  ELSEIF vID <> 0 AND NOT EXISTS (SELECT 1 FROM InstructorHistory h WHERE h.InstructorHistoryID = vID) THEN
    SET RetValue = -1, RetMessage = 'History entry not found.';
  ELSEIF vID = 0 THEN
    INSERT INTO InstructorHistory (InstructorID, CourseID, DateTaught, HoursTaught, InstructorLevelID, Comments)
    VALUES (fnInt(InstructorID), fnInt(CourseID), fnDate(DateTaught), NULLIF(TRIM(HoursTaught), ''),
            fnInt(InstructorLevelID), NULLIF(Comments, ''));
    SET RetValue = LAST_INSERT_ID(), RetMessage = 'History entry added.';
  ELSE
    UPDATE InstructorHistory h SET h.InstructorID = fnInt(InstructorID), h.CourseID = fnInt(CourseID),
           h.DateTaught = fnDate(DateTaught), h.HoursTaught = NULLIF(TRIM(HoursTaught), ''),
           h.InstructorLevelID = fnInt(InstructorLevelID), h.Comments = NULLIF(Comments, '')
     WHERE h.InstructorHistoryID = vID;
    SET RetValue = 1, RetMessage = 'History entry saved.';
  END IF;
END//

CREATE PROCEDURE InstructorHistory_Delete(IN InstructorHistoryID VARCHAR(20), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
BEGIN
  DELETE FROM InstructorHistory WHERE InstructorHistory.InstructorHistoryID = fnInt(InstructorHistoryID);
  IF ROW_COUNT() = 0 THEN
    SET RetValue = -1, RetMessage = 'History entry not found.';
  ELSE
    SET RetValue = 1, RetMessage = 'History entry deleted.';
  END IF;
END//

CREATE PROCEDURE CompletedInstructors_Fetch(IN ScheduledCourseID VARCHAR(20))
BEGIN
  SELECT s.InstructorID, CONCAT(i.LastName, ', ', IFNULL(i.FirstName, ''), ' ', IFNULL(i.MiddleInitial, '')) AS FullName,
         s.InstructorLevelID, s.IsCoordinator
    FROM ScheduledInstructors s JOIN Instructors i ON i.InstructorID = s.InstructorID
   WHERE s.ScheduledCourseID = fnInt(ScheduledCourseID)
   ORDER BY i.LastName, i.FirstName;
END//

-- ScheduledCourses: FETCH (from HideBeforeDate on, with the lead instructor and the roster count), UPDATE (end not before start), DELETE.
CREATE PROCEDURE ScheduledCourses_Fetch(IN HideBeforeDate VARCHAR(50))
BEGIN
  SELECT sc.ScheduledCourseID, sc.CourseID, c.CourseCode, hz.CodeAbbrev AS HazardAbbr, c.Title, sc.SessionNumber,
         sc.StartDate, sc.EndDate, sc.StartTime, sc.EndTime, sc.LocationID, l.FacilityName,
         li.InstructorID, CONCAT(li.LastName, ', ', IFNULL(li.FirstName, '')) AS InstructorName,
         sc.AgencyID, a.AgencyName AS Agency, sc.Hours, sc.Tuition, sc.Priority, sc.Comments, sc.NominationDueDate,
         sc.TotalTrainingCosts, sc.Size,
         (SELECT COUNT(*) FROM Training t WHERE t.ScheduledCourseID = sc.ScheduledCourseID)
           + (SELECT COUNT(*) FROM OutsideStudents o WHERE o.ScheduledCourseID = sc.ScheduledCourseID) AS StudentCount
    FROM ScheduledCourses sc
    JOIN Courses c ON c.CourseID = sc.CourseID
    JOIN CodeReference hz ON hz.CodeID = c.HazardTypeID
    JOIN TrainingLocations l ON l.LocationID = sc.LocationID
    LEFT JOIN Agencies a ON a.AgencyID = sc.AgencyID
    LEFT JOIN Instructors li ON li.InstructorID =
         (SELECT s.InstructorID FROM ScheduledInstructors s LEFT JOIN CodeReference lv ON lv.CodeID = s.InstructorLevelID
           WHERE s.ScheduledCourseID = sc.ScheduledCourseID
           ORDER BY IFNULL(lv.Sequence, 99), s.IsCoordinator DESC, s.ScheduledInstructorID LIMIT 1)
   WHERE fnDate(HideBeforeDate) IS NULL OR sc.StartDate >= fnDate(HideBeforeDate)
   ORDER BY sc.StartDate, c.CourseCode;
END//

CREATE PROCEDURE ScheduledCourses_Update(IN ScheduledCourseID VARCHAR(20), IN CourseID VARCHAR(20), IN SessionNumber VARCHAR(100),
                                         IN StartDate VARCHAR(50), IN EndDate VARCHAR(50), IN LocationID VARCHAR(20),
                                         IN Size VARCHAR(20), IN AgencyID VARCHAR(20), IN StartTime VARCHAR(50),
                                         IN EndTime VARCHAR(50), IN Hours VARCHAR(50), IN Tuition VARCHAR(50),
                                         IN Priority VARCHAR(20), IN Comments VARCHAR(4000), IN NominationDueDate VARCHAR(50),
                                         IN TotalTrainingCosts VARCHAR(50), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
BEGIN
  DECLARE vID INT DEFAULT IFNULL(fnInt(ScheduledCourseID), 0);
  DECLARE vStart DATETIME DEFAULT fnDate(StartDate);
  DECLARE vEnd DATETIME DEFAULT fnDate(EndDate);

  IF NOT EXISTS (SELECT 1 FROM Courses c WHERE c.CourseID = fnInt(CourseID)) THEN
    SET RetValue = -1, RetMessage = 'Choose a course.';
  ELSEIF vStart IS NULL OR vEnd IS NULL THEN
    SET RetValue = -1, RetMessage = 'Enter the start and end dates (mm/dd/yyyy).';
  ELSEIF vEnd < vStart THEN
    SET RetValue = -1, RetMessage = 'The end date is before the start date.';
  ELSEIF NOT EXISTS (SELECT 1 FROM TrainingLocations l WHERE l.LocationID = fnInt(LocationID)) THEN
    SET RetValue = -1, RetMessage = 'Choose a location.';
  ELSEIF TRIM(IFNULL(NominationDueDate, '')) <> '' AND fnDate(NominationDueDate) IS NULL THEN
    SET RetValue = -1, RetMessage = 'The nomination due date is not a date (mm/dd/yyyy).';
  ELSEIF vID <> 0 AND NOT EXISTS (SELECT 1 FROM ScheduledCourses sc WHERE sc.ScheduledCourseID = vID) THEN
    SET RetValue = -1, RetMessage = 'Scheduled course not found.';
  ELSEIF vID = 0 THEN
    INSERT INTO ScheduledCourses (CourseID, SessionNumber, StartDate, EndDate, StartTime, EndTime, LocationID, Size, AgencyID,
                                  Hours, Tuition, Priority, Comments, NominationDueDate, TotalTrainingCosts)
    VALUES (fnInt(CourseID), NULLIF(SessionNumber, ''), vStart, vEnd, NULLIF(StartTime, ''), NULLIF(EndTime, ''),
            fnInt(LocationID), fnInt(Size), fnInt(AgencyID), NULLIF(TRIM(Hours), ''), NULLIF(TRIM(Tuition), ''),
            fnInt(Priority), NULLIF(Comments, ''), fnDate(NominationDueDate), NULLIF(TRIM(TotalTrainingCosts), ''));
    SET RetValue = LAST_INSERT_ID(), RetMessage = 'Scheduled course added.';
  ELSE
    UPDATE ScheduledCourses sc SET sc.CourseID = fnInt(CourseID), sc.SessionNumber = NULLIF(SessionNumber, ''),
           sc.StartDate = vStart, sc.EndDate = vEnd, sc.StartTime = NULLIF(StartTime, ''), sc.EndTime = NULLIF(EndTime, ''),
           sc.LocationID = fnInt(LocationID), sc.Size = fnInt(Size), sc.AgencyID = fnInt(AgencyID),
           sc.Hours = NULLIF(TRIM(Hours), ''), sc.Tuition = NULLIF(TRIM(Tuition), ''), sc.Priority = fnInt(Priority),
           sc.Comments = NULLIF(Comments, ''), sc.NominationDueDate = fnDate(NominationDueDate),
           sc.TotalTrainingCosts = NULLIF(TRIM(TotalTrainingCosts), '')
     WHERE sc.ScheduledCourseID = vID;
    SET RetValue = 1, RetMessage = 'Scheduled course saved.';
  END IF;
END//

CREATE PROCEDURE ScheduledCourses_Delete(IN ScheduledCourseID VARCHAR(20), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
BEGIN
  DELETE FROM ScheduledCourses WHERE ScheduledCourses.ScheduledCourseID = fnInt(ScheduledCourseID);
  IF ROW_COUNT() = 0 THEN
    SET RetValue = -1, RetMessage = 'Scheduled course not found.';
  ELSE
    SET RetValue = 1, RetMessage = 'Scheduled course deleted.';
  END IF;
END//

-- ScheduledInstructors: FETCH (one course's instructors with their contact details), UPDATE (an instructor once per course), DELETE.
CREATE PROCEDURE ScheduledInstructors_Fetch(IN ScheduledCourseID VARCHAR(20))
BEGIN
  SELECT s.ScheduledInstructorID, s.ScheduledCourseID, s.InstructorID,
         CONCAT(i.LastName, ', ', IFNULL(i.FirstName, ''), ' ', IFNULL(i.MiddleInitial, '')) AS FullName,
         s.IsCoordinator, s.InstructorLevelID, l.CodeValue AS InstructorLevel, a.AgencyName AS Agency,
         i.WorkPhone, i.CellPhone, i.Fax, i.Email
    FROM ScheduledInstructors s
    JOIN Instructors i ON i.InstructorID = s.InstructorID
    LEFT JOIN CodeReference l ON l.CodeID = s.InstructorLevelID
    LEFT JOIN Agencies a ON a.AgencyID = i.AgencyID
   WHERE s.ScheduledCourseID = fnInt(ScheduledCourseID)
   ORDER BY IFNULL(l.Sequence, 99), i.LastName;
END//

CREATE PROCEDURE ScheduledInstructors_Update(IN ScheduledInstructorID VARCHAR(20), IN ScheduledCourseID VARCHAR(20),
                                             IN InstructorID VARCHAR(20), IN IsCoordinator VARCHAR(10),
                                             IN InstructorLevelID VARCHAR(20), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
BEGIN
  DECLARE vID INT DEFAULT IFNULL(fnInt(ScheduledInstructorID), 0);
  DECLARE vCourse INT DEFAULT fnInt(ScheduledCourseID);
  DECLARE vInstr INT DEFAULT fnInt(InstructorID);

  IF NOT EXISTS (SELECT 1 FROM ScheduledCourses sc WHERE sc.ScheduledCourseID = vCourse) THEN
    SET RetValue = -1, RetMessage = 'Scheduled course not found.';
  ELSEIF NOT EXISTS (SELECT 1 FROM Instructors i WHERE i.InstructorID = vInstr) THEN
    SET RetValue = -1, RetMessage = 'Choose an instructor.';
  ELSEIF EXISTS (SELECT 1 FROM ScheduledInstructors s WHERE s.ScheduledCourseID = vCourse AND s.InstructorID = vInstr
                    AND s.ScheduledInstructorID <> vID) THEN
    SET RetValue = -1, RetMessage = 'This instructor is already on the course.';
  ELSEIF vID = 0 THEN
    INSERT INTO ScheduledInstructors (ScheduledCourseID, InstructorID, IsCoordinator, InstructorLevelID)
    VALUES (vCourse, vInstr, IFNULL(fnBool(IsCoordinator), 0), fnInt(InstructorLevelID));
    SET RetValue = LAST_INSERT_ID(), RetMessage = 'Instructor added to the course.';
  ELSE
    UPDATE ScheduledInstructors s SET s.InstructorID = vInstr, s.IsCoordinator = IFNULL(fnBool(IsCoordinator), 0),
           s.InstructorLevelID = fnInt(InstructorLevelID)
     WHERE s.ScheduledInstructorID = vID;
    SET RetValue = 1, RetMessage = 'Course instructor saved.';
  END IF;
END//

CREATE PROCEDURE ScheduledInstructors_Delete(IN ScheduledInstructorID VARCHAR(20), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
BEGIN
  DELETE FROM ScheduledInstructors WHERE ScheduledInstructors.ScheduledInstructorID = fnInt(ScheduledInstructorID);
  IF ROW_COUNT() = 0 THEN
    SET RetValue = -1, RetMessage = 'Course instructor not found.';
  ELSE
    SET RetValue = 1, RetMessage = 'Course instructor removed.';
  END IF;
END//

-- ExportScheduledCourses: one iCalendar VEVENT a course starting between the two dates.
CREATE PROCEDURE ExportScheduledCourses_Fetch(IN startDate VARCHAR(50), IN endDate VARCHAR(50))
BEGIN
  SELECT CONCAT('BEGIN:VEVENT\r\n',
                'UID:ScheduledCourse-', sc.ScheduledCourseID, '@torvelia\r\n',
                'DTSTAMP:', DATE_FORMAT(UTC_TIMESTAMP(), '%Y%m%dT%H%i%sZ'), '\r\n',
                'DTSTART;VALUE=DATE:', DATE_FORMAT(sc.StartDate, '%Y%m%d'), '\r\n',
                'DTEND;VALUE=DATE:', DATE_FORMAT(sc.EndDate + INTERVAL 1 DAY, '%Y%m%d'), '\r\n',
                'SUMMARY:', fnIcsText(CONCAT(c.CourseCode, ' ', c.Title, IFNULL(CONCAT(' ', sc.SessionNumber), ''))), '\r\n',
                'LOCATION:', fnIcsText(CONCAT(l.FacilityName, IFNULL(CONCAT(', ', l.Address), ''))), '\r\n',
                'DESCRIPTION:', fnIcsText(CONCAT_WS(' ', IFNULL(CONCAT(sc.StartTime, ' - ', sc.EndTime), sc.StartTime),
                                                    IFNULL(CONCAT(TRIM(TRAILING '.' FROM TRIM(TRAILING '0' FROM sc.Hours)), ' hours'), NULL),
                                                    sc.Comments)), '\r\n',
                'END:VEVENT\r\n') AS Course
    FROM ScheduledCourses sc
    JOIN Courses c ON c.CourseID = sc.CourseID
    JOIN TrainingLocations l ON l.LocationID = sc.LocationID
   WHERE sc.StartDate >= fnDate(startDate) AND sc.StartDate < fnDate(endDate) + INTERVAL 1 DAY
   ORDER BY sc.StartDate, c.CourseCode;
END//

CREATE FUNCTION fnIcsText(p TEXT) RETURNS TEXT DETERMINISTIC
  RETURN REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(IFNULL(p, ''), '\\', '\\\\'), ';', '\\;'), ',', '\\,'), '\r', ''), '\n', '\\n')//

-- Rosters: LikelyStudents (planned or on this roster, outside students as TrainingID -2), PossibleStudents (a target job needs
-- the course), ClassRosterForOLA (another session's roster to copy), ScheduledStudents; six org levels, 1 or NULL = any.
CREATE FUNCTION fnOrgMatch(pID INT, pFilter VARCHAR(20)) RETURNS TINYINT(1) DETERMINISTIC
  RETURN IFNULL(fnInt(pFilter), 1) = 1 OR pID = fnInt(pFilter)//

CREATE PROCEDURE LikelyStudents_Fetch(IN ScheduledCourseID VARCHAR(20), IN StateNWCGID VARCHAR(20), IN OrgLevel1ID VARCHAR(20),
                                      IN OrgLevel2ID VARCHAR(20), IN OrgLevel3ID VARCHAR(20), IN OrgLevel4ID VARCHAR(20),
                                      IN OrgLevel5ID VARCHAR(20))
BEGIN
  DECLARE vSC INT DEFAULT fnInt(ScheduledCourseID);
  SELECT t.TrainingID, t.PersonID, sc.ScheduledCourseID, t.ScheduledCourseID AS ScheduledTrainingID, t.PlannedDate, t.Priority,
         t.Comments, t.InstructorID, t.Hours, t.AgencyID, t.Score, t.CompletedDate, t.LocationID,
         TRIM(CONCAT(p.LastName, ', ', p.FirstName, ' ', IFNULL(p.MiddleName, ''))) AS FullName, p.Tag,
         CONCAT(o0.Abbreviation, ';', o1.Abbreviation, ';', o2.Abbreviation, ';', o3.Abbreviation, ';', o4.Abbreviation, ';',
                o5.Abbreviation, ';') AS OrgPath, d.Email, d.JobTitle
    FROM ScheduledCourses sc
    JOIN Training t ON t.CourseID = sc.CourseID
                   AND (t.ScheduledCourseID = sc.ScheduledCourseID OR (t.ScheduledCourseID IS NULL AND t.CompletedDate IS NULL))
    JOIN Persons p ON p.PersonID = t.PersonID
    JOIN PersonDetails d ON d.PersonID = p.PersonID
    JOIN Orgs o0 ON o0.OrgID = d.StateNWCGID
    JOIN Orgs o1 ON o1.OrgID = d.OrgLevel1ID
    JOIN Orgs o2 ON o2.OrgID = d.OrgLevel2ID
    JOIN Orgs o3 ON o3.OrgID = d.OrgLevel3ID
    JOIN Orgs o4 ON o4.OrgID = d.OrgLevel4ID
    JOIN Orgs o5 ON o5.OrgID = d.OrgLevel5ID
   WHERE sc.ScheduledCourseID = vSC
     AND fnOrgMatch(d.StateNWCGID, StateNWCGID) AND fnOrgMatch(d.OrgLevel1ID, OrgLevel1ID) AND fnOrgMatch(d.OrgLevel2ID, OrgLevel2ID)
     AND fnOrgMatch(d.OrgLevel3ID, OrgLevel3ID) AND fnOrgMatch(d.OrgLevel4ID, OrgLevel4ID) AND fnOrgMatch(d.OrgLevel5ID, OrgLevel5ID)
  UNION ALL
  SELECT -2, o.OutsideStudentID, o.ScheduledCourseID, o.ScheduledCourseID, o.PlannedDate, o.Priority, o.Comments, o.InstructorID,
         NULL, o.AgencyID, o.Score, o.CompletedDate, o.LocationID,
         TRIM(CONCAT(o.LastName, ', ', IFNULL(o.FirstName, ''), ' ', IFNULL(o.MiddleName, ''))), NULL,
         CONCAT('(Outside) ', IFNULL(a.AgencyName, '')), o.Email, o.JobTitle
    FROM OutsideStudents o LEFT JOIN Agencies a ON a.AgencyID = o.AgencyID
   WHERE o.ScheduledCourseID = vSC
   ORDER BY FullName;
END//

CREATE PROCEDURE PossibleStudents_Fetch(IN ScheduledCourseID VARCHAR(20), IN StateNWCGID VARCHAR(20), IN OrgLevel1ID VARCHAR(20),
                                        IN OrgLevel2ID VARCHAR(20), IN OrgLevel3ID VARCHAR(20), IN OrgLevel4ID VARCHAR(20),
                                        IN OrgLevel5ID VARCHAR(20))
BEGIN
  SELECT p.PersonID, TRIM(CONCAT(p.LastName, ', ', p.FirstName, ' ', IFNULL(p.MiddleName, ''))) AS FullName, p.Tag,
         CONCAT(o0.Abbreviation, ';', o1.Abbreviation, ';', o2.Abbreviation, ';', o3.Abbreviation, ';', o4.Abbreviation, ';',
                o5.Abbreviation, ';') AS OrgPath,
         MIN(tj.TargetPriority) AS Priority, GROUP_CONCAT(DISTINCT j.JobCode ORDER BY j.JobCode SEPARATOR ', ') AS TargetJobs
    FROM ScheduledCourses sc
    JOIN JobPrereqCourses jp ON jp.CourseID = sc.CourseID
    JOIN TargetJobs tj ON tj.JobID = jp.JobID
    JOIN Jobs j ON j.JobID = tj.JobID
    JOIN Persons p ON p.PersonID = tj.PersonID
    JOIN PersonDetails d ON d.PersonID = p.PersonID
    JOIN Orgs o0 ON o0.OrgID = d.StateNWCGID
    JOIN Orgs o1 ON o1.OrgID = d.OrgLevel1ID
    JOIN Orgs o2 ON o2.OrgID = d.OrgLevel2ID
    JOIN Orgs o3 ON o3.OrgID = d.OrgLevel3ID
    JOIN Orgs o4 ON o4.OrgID = d.OrgLevel4ID
    JOIN Orgs o5 ON o5.OrgID = d.OrgLevel5ID
   WHERE sc.ScheduledCourseID = fnInt(ScheduledCourseID)
     AND NOT EXISTS (SELECT 1 FROM Training t WHERE t.PersonID = p.PersonID AND t.CourseID = sc.CourseID
                        AND (t.CompletedDate IS NOT NULL OR t.ScheduledCourseID IS NULL OR t.ScheduledCourseID = sc.ScheduledCourseID))
     AND fnOrgMatch(d.StateNWCGID, StateNWCGID) AND fnOrgMatch(d.OrgLevel1ID, OrgLevel1ID) AND fnOrgMatch(d.OrgLevel2ID, OrgLevel2ID)
     AND fnOrgMatch(d.OrgLevel3ID, OrgLevel3ID) AND fnOrgMatch(d.OrgLevel4ID, OrgLevel4ID) AND fnOrgMatch(d.OrgLevel5ID, OrgLevel5ID)
   GROUP BY p.PersonID, p.LastName, p.FirstName, p.MiddleName, p.Tag, o0.Abbreviation, o1.Abbreviation, o2.Abbreviation,
            o3.Abbreviation, o4.Abbreviation, o5.Abbreviation
   ORDER BY FullName;
END//

CREATE PROCEDURE ClassRosterForOLA_Fetch(IN ScheduledCourseID VARCHAR(20), IN StateNWCGID VARCHAR(20), IN OrgLevel1ID VARCHAR(20),
                                         IN OrgLevel2ID VARCHAR(20), IN OrgLevel3ID VARCHAR(20), IN OrgLevel4ID VARCHAR(20),
                                         IN OrgLevel5ID VARCHAR(20))
BEGIN
  DECLARE vSC INT DEFAULT fnInt(ScheduledCourseID);
  SELECT t.TrainingID, t.PersonID, TRIM(CONCAT(p.LastName, ', ', p.FirstName, ' ', IFNULL(p.MiddleName, ''))) AS FullName, p.Tag,
         CONCAT(o0.Abbreviation, ';', o1.Abbreviation, ';', o2.Abbreviation, ';', o3.Abbreviation, ';', o4.Abbreviation, ';',
                o5.Abbreviation, ';') AS OrgPath, t.PlannedDate, t.CompletedDate, t.Score
    FROM Training t
    JOIN Persons p ON p.PersonID = t.PersonID
    JOIN PersonDetails d ON d.PersonID = p.PersonID
    JOIN Orgs o0 ON o0.OrgID = d.StateNWCGID
    JOIN Orgs o1 ON o1.OrgID = d.OrgLevel1ID
    JOIN Orgs o2 ON o2.OrgID = d.OrgLevel2ID
    JOIN Orgs o3 ON o3.OrgID = d.OrgLevel3ID
    JOIN Orgs o4 ON o4.OrgID = d.OrgLevel4ID
    JOIN Orgs o5 ON o5.OrgID = d.OrgLevel5ID
   WHERE t.ScheduledCourseID = vSC
     AND fnOrgMatch(d.StateNWCGID, StateNWCGID) AND fnOrgMatch(d.OrgLevel1ID, OrgLevel1ID) AND fnOrgMatch(d.OrgLevel2ID, OrgLevel2ID)
     AND fnOrgMatch(d.OrgLevel3ID, OrgLevel3ID) AND fnOrgMatch(d.OrgLevel4ID, OrgLevel4ID) AND fnOrgMatch(d.OrgLevel5ID, OrgLevel5ID)
  UNION ALL
  SELECT -2, o.OutsideStudentID, TRIM(CONCAT(o.LastName, ', ', IFNULL(o.FirstName, ''), ' ', IFNULL(o.MiddleName, ''))), NULL,
         CONCAT('(Outside) ', IFNULL(a.AgencyName, '')), o.PlannedDate, o.CompletedDate, o.Score
    FROM OutsideStudents o LEFT JOIN Agencies a ON a.AgencyID = o.AgencyID
   WHERE o.ScheduledCourseID = vSC
   ORDER BY FullName;
END//

CREATE PROCEDURE ScheduledStudents_Fetch(IN ScheduledCourseID VARCHAR(20))
BEGIN
  DECLARE vSC INT DEFAULT fnInt(ScheduledCourseID);
  SELECT t.TrainingID, t.PersonID, p.LastName, p.FirstName, p.MiddleName, p.Tag,
         CONCAT(o0.Abbreviation, ';', o1.Abbreviation, ';', o2.Abbreviation, ';', o3.Abbreviation, ';', o4.Abbreviation, ';',
                o5.Abbreviation, ';') AS OrgPath, t.CompletedDate, t.Score, t.Comments, d.Email, d.WorkPhone1 AS Phone,
         t.AgencyID, d.JobTitle
    FROM Training t
    JOIN Persons p ON p.PersonID = t.PersonID
    JOIN PersonDetails d ON d.PersonID = p.PersonID
    JOIN Orgs o0 ON o0.OrgID = d.StateNWCGID
    JOIN Orgs o1 ON o1.OrgID = d.OrgLevel1ID
    JOIN Orgs o2 ON o2.OrgID = d.OrgLevel2ID
    JOIN Orgs o3 ON o3.OrgID = d.OrgLevel3ID
    JOIN Orgs o4 ON o4.OrgID = d.OrgLevel4ID
    JOIN Orgs o5 ON o5.OrgID = d.OrgLevel5ID
   WHERE t.ScheduledCourseID = vSC
  UNION ALL
  SELECT -2, o.OutsideStudentID, o.LastName, o.FirstName, o.MiddleName, NULL, CONCAT('(Outside) ', IFNULL(a.AgencyName, '')),
         o.CompletedDate, o.Score, o.Comments, o.Email, o.Phone, o.AgencyID, o.JobTitle
    FROM OutsideStudents o LEFT JOIN Agencies a ON a.AgencyID = o.AgencyID
   WHERE o.ScheduledCourseID = vSC
   ORDER BY LastName, FirstName;
END//

-- OutsideStudent: UPDATE (0 adds, last name required; an update keeps what is not sent; UpdateType 'PlannedDate' sets only the
-- planned date), DELETE.
CREATE PROCEDURE OutsideStudent_Update(IN OutsideStudentID VARCHAR(20), IN ScheduledCourseID VARCHAR(20), IN LastName VARCHAR(200),
                                       IN FirstName VARCHAR(200), IN MiddleName VARCHAR(200), IN Email VARCHAR(200),
                                       IN Phone VARCHAR(50), IN JobTitle VARCHAR(200), IN Priority VARCHAR(20),
                                       IN Comments VARCHAR(4000), IN PlannedDate VARCHAR(50), IN CompletedDate VARCHAR(50),
                                       IN Score VARCHAR(50), IN LocationID VARCHAR(20), IN AgencyID VARCHAR(20),
                                       IN InstructorID VARCHAR(20), IN UpdateType VARCHAR(50),
                                       OUT RetValue INT, OUT RetMessage VARCHAR(4000))
BEGIN
  DECLARE vID INT DEFAULT IFNULL(fnInt(OutsideStudentID), 0);
  DECLARE vSC INT DEFAULT fnInt(ScheduledCourseID);

  IF NOT EXISTS (SELECT 1 FROM ScheduledCourses sc WHERE sc.ScheduledCourseID = vSC) THEN
    SET RetValue = -1, RetMessage = 'Scheduled course not found.';
  ELSEIF TRIM(IFNULL(PlannedDate, '')) <> '' AND fnDate(PlannedDate) IS NULL THEN
    SET RetValue = -1, RetMessage = 'The planned date is not a date (mm/dd/yyyy).';
  ELSEIF TRIM(IFNULL(Priority, '')) <> '' AND fnInt(Priority) IS NULL THEN
    SET RetValue = -1, RetMessage = 'The priority is not a number.';
  ELSEIF vID = 0 AND TRIM(IFNULL(LastName, '')) = '' THEN
    SET RetValue = -1, RetMessage = 'Enter the last name.';
  ELSEIF vID <> 0 AND NOT EXISTS (SELECT 1 FROM OutsideStudents o WHERE o.OutsideStudentID = vID) THEN
    SET RetValue = -1, RetMessage = 'Outside student not found.';
  ELSEIF vID = 0 THEN
    INSERT INTO OutsideStudents (ScheduledCourseID, LastName, FirstName, MiddleName, Email, Phone, JobTitle, AgencyID, Priority,
                                 Comments, PlannedDate, CompletedDate, Score, LocationID, InstructorID)
    SELECT vSC, TRIM(LastName), NULLIF(FirstName, ''), NULLIF(MiddleName, ''), NULLIF(Email, ''), NULLIF(Phone, ''),
           NULLIF(JobTitle, ''), fnInt(AgencyID), fnInt(Priority), NULLIF(Comments, ''), IFNULL(fnDate(PlannedDate), sc.StartDate),
           fnDate(CompletedDate), NULLIF(Score, ''), IFNULL(fnInt(LocationID), sc.LocationID), fnInt(InstructorID)
      FROM ScheduledCourses sc WHERE sc.ScheduledCourseID = vSC;
    SET RetValue = LAST_INSERT_ID(), RetMessage = 'Outside student added.';
  ELSEIF UpdateType = 'PlannedDate' THEN
    UPDATE OutsideStudents o SET o.PlannedDate = fnDate(PlannedDate), o.ScheduledCourseID = vSC WHERE o.OutsideStudentID = vID;
    SET RetValue = 1, RetMessage = 'Outside student saved.';
  ELSE
    UPDATE OutsideStudents o
       SET o.LastName = IFNULL(NULLIF(TRIM(LastName), ''), o.LastName), o.FirstName = IFNULL(NULLIF(FirstName, ''), o.FirstName),
           o.MiddleName = IFNULL(NULLIF(MiddleName, ''), o.MiddleName), o.Email = IFNULL(NULLIF(Email, ''), o.Email),
           o.Phone = IFNULL(NULLIF(Phone, ''), o.Phone), o.JobTitle = IFNULL(NULLIF(JobTitle, ''), o.JobTitle),
           o.AgencyID = IFNULL(fnInt(AgencyID), o.AgencyID), o.Priority = IFNULL(fnInt(Priority), o.Priority),
           o.Comments = IFNULL(NULLIF(Comments, ''), o.Comments), o.PlannedDate = IFNULL(fnDate(PlannedDate), o.PlannedDate),
           o.CompletedDate = IFNULL(fnDate(CompletedDate), o.CompletedDate), o.Score = IFNULL(NULLIF(Score, ''), o.Score),
           o.LocationID = IFNULL(fnInt(LocationID), o.LocationID), o.InstructorID = IFNULL(fnInt(InstructorID), o.InstructorID)
     WHERE o.OutsideStudentID = vID;
    SET RetValue = 1, RetMessage = 'Outside student saved.';
  END IF;
END//

CREATE PROCEDURE OutsideStudent_Delete(IN OutsideStudentID VARCHAR(20), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
BEGIN
  DELETE FROM OutsideStudents WHERE OutsideStudents.OutsideStudentID = fnInt(OutsideStudentID);
  IF ROW_COUNT() = 0 THEN
    SET RetValue = -1, RetMessage = 'Outside student not found.';
  ELSE
    SET RetValue = 1, RetMessage = 'Outside student removed.';
  END IF;
END//

-- IqsPersons FETCH (p1's; missing from its ready commit, needed by wf15 and wf53; drop this when p1 adds its own).
CREATE PROCEDURE IqsPersons_Fetch(IN StateNWCGID VARCHAR(20), IN OrgLevel1ID VARCHAR(20), IN OrgLevel2ID VARCHAR(20),
                                  IN OrgLevel3ID VARCHAR(20), IN OrgLevel4ID VARCHAR(20), IN OrgLevel5ID VARCHAR(20))
BEGIN
  SELECT p.PersonID, p.LastName, p.FirstName, p.MiddleName, p.Tag,
         TRIM(CONCAT(p.LastName, ', ', p.FirstName, ' ', IFNULL(p.MiddleName, ''))) AS FullName,
         CONCAT(o0.Abbreviation, ';', o1.Abbreviation, ';', o2.Abbreviation, ';', o3.Abbreviation, ';', o4.Abbreviation, ';',
                o5.Abbreviation, ';') AS OrgPath, tc.CodeValue AS TeamCrew, d.JobTitle, d.Email
    FROM Persons p
    JOIN PersonDetails d ON d.PersonID = p.PersonID
    JOIN Orgs o0 ON o0.OrgID = d.StateNWCGID
    JOIN Orgs o1 ON o1.OrgID = d.OrgLevel1ID
    JOIN Orgs o2 ON o2.OrgID = d.OrgLevel2ID
    JOIN Orgs o3 ON o3.OrgID = d.OrgLevel3ID
    JOIN Orgs o4 ON o4.OrgID = d.OrgLevel4ID
    JOIN Orgs o5 ON o5.OrgID = d.OrgLevel5ID
    LEFT JOIN CodeReference tc ON tc.CodeID = d.TeamCrewID
   WHERE fnOrgMatch(d.StateNWCGID, StateNWCGID) AND fnOrgMatch(d.OrgLevel1ID, OrgLevel1ID) AND fnOrgMatch(d.OrgLevel2ID, OrgLevel2ID)
     AND fnOrgMatch(d.OrgLevel3ID, OrgLevel3ID) AND fnOrgMatch(d.OrgLevel4ID, OrgLevel4ID) AND fnOrgMatch(d.OrgLevel5ID, OrgLevel5ID)
   ORDER BY p.LastName, p.FirstName, p.MiddleName;
END//

DELIMITER ;

INSERT INTO Instructors (LastName, FirstName, MiddleInitial, AgencyID, WorkPhone, Email, InactiveDate) VALUES
  ('Halvorsen', 'Kari', 'M', 1, '4065550110', 'khalvorsen@example.org', NULL),
  ('Dubois', 'Marc', NULL, 2, '2085550177', 'mdubois@example.org', NULL),
  ('Yellowtail', 'Ruth', 'A', NULL, NULL, NULL, '2024-12-31');

INSERT INTO InstructorHistory (InstructorID, CourseID, DateTaught, HoursTaught, InstructorLevelID, Comments)
SELECT 1, 1, '2025-04-14', 32, (SELECT CodeID FROM CodeReference WHERE CodeGroup = 'InstructorLevel' AND CodeAbbrev = 'Lead'), 'Spring academy'
UNION ALL SELECT 2, 2, '2025-05-02', 8, (SELECT CodeID FROM CodeReference WHERE CodeGroup = 'InstructorLevel' AND CodeAbbrev = 'Unit'), NULL;

INSERT INTO ScheduledCourses (CourseID, SessionNumber, StartDate, EndDate, StartTime, EndTime, LocationID, Size, AgencyID, Hours, Comments)
VALUES (1, '2027-01', CURDATE() + INTERVAL 30 DAY, CURDATE() + INTERVAL 33 DAY, '08:00', '17:00', 1, 24, 1, 32, 'Bring boots'),
       (2, NULL, CURDATE() + INTERVAL 60 DAY, CURDATE() + INTERVAL 60 DAY, NULL, NULL, 2, 30, 2, 8, NULL);

INSERT INTO ScheduledInstructors (ScheduledCourseID, InstructorID, IsCoordinator, InstructorLevelID)
VALUES (1, 1, 1, (SELECT CodeID FROM CodeReference WHERE CodeGroup = 'InstructorLevel' AND CodeAbbrev = 'Lead'));
