-- Report pages not in the menu, and sample records the reports show: two persons' qualifications, training, experience, task books, targets, a session with its roster, workforce needs.
INSERT INTO Pages (PageURL, PageName) VALUES
  ('/wfr/wfReportsMain.aspx?RFID=2&RC=UPI', 'Person Update Information'),
  ('/wfr/wfReportsMain.aspx?RFID=2&RC=PTPREQ', 'Progression to Position Qualifications'),
  ('/wfr/wfReportsMain.aspx?RFID=2&RC=RTM', 'Required Training Missing'),
  ('/wfr/wfReportsMain.aspx?RFID=15&RC=ICH', 'Instructor Course History'),
  ('/wfr/wfReportsMain.aspx?RFID=17&RC=TC', 'Training Candidates'),
  ('/wfr/wfReportsMain.aspx?RFID=17&RC=TCNT', 'Persons Not Taken Course'),
  ('/wfr/wfReportsMain.aspx?RFID=18&RC=STL', 'Scheduled Training'),
  ('/wfr/wfReportsMain.aspx?RFID=19&RC=OLA', 'User OLAs');

INSERT INTO RolePagePermissions (RoleID, PageID, PermissionID)
SELECT r.RoleID, p.PageID, m.PermissionID
  FROM Roles r CROSS JOIN Pages p CROSS JOIN Permissions m
 WHERE ((r.RoleName = 'Manager' AND m.PermissionName IN ('View', 'Edit', 'Delete')) OR (r.RoleName = 'User' AND m.PermissionName = 'View'))
   AND p.PageURL IN ('/wfr/wfReportsMain.aspx?RFID=2&RC=UPI', '/wfr/wfReportsMain.aspx?RFID=2&RC=PTPREQ',
                     '/wfr/wfReportsMain.aspx?RFID=2&RC=RTM', '/wfr/wfReportsMain.aspx?RFID=15&RC=ICH',
                     '/wfr/wfReportsMain.aspx?RFID=17&RC=TC', '/wfr/wfReportsMain.aspx?RFID=17&RC=TCNT',
                     '/wfr/wfReportsMain.aspx?RFID=18&RC=STL')
    OR (r.RoleName = 'Manager' AND m.PermissionName IN ('View', 'Edit', 'Delete') AND p.PageURL = '/wfr/wfReportsMain.aspx?RFID=19&RC=OLA');

UPDATE PersonDetails d
   SET d.EmploymentStatusID = fnCode('EmploymentStatus', 'PFT'), d.TeamCrewID = fnCode('TeamCrew', 'E-341'),
       d.HomeDispatchID = fnCode('Dispatch', 'MT-MDC'), d.ProviderUnitID = fnCode('Provider', 'MT-NWS'),
       d.StationID = (SELECT s.StationID FROM Stations s WHERE s.StationName = 'Missoula Station 1'),
       d.ReviewDate = CURDATE() - INTERVAL 30 DAY
 WHERE d.PersonID IN (1, 2);

INSERT IGNORE INTO JobPrereqCourses (JobID, CourseID, PrereqTypeID, StandardLevelID)
VALUES (fnJobID('CRWB', 'WF'), fnCourseID('S-230', 'WF'), fnCode('PrereqType', 'REQ'), fnCode('StandardLevel', 'National')),
       (fnJobID('CRWB', 'WF'), fnCourseID('L-180', 'WF'), fnCode('PrereqType', 'REQ'), fnCode('StandardLevel', 'National')),
       (fnJobID('FFT1', 'WF'), fnCourseID('S-190', 'WF'), fnCode('PrereqType', 'REQ'), fnCode('StandardLevel', 'National'));

INSERT IGNORE INTO JobPrereqExperiences (JobID, PrereqJobID, ExperienceTypeID, PrereqGroup, StandardLevelID)
VALUES (fnJobID('CRWB', 'WF'), fnJobID('FFT1', 'WF'), fnCode('ExperienceType', 'JOB'), 1, fnCode('StandardLevel', 'National'));

INSERT IGNORE INTO Qualifications (PersonID, JobID, QualTypeID, EffectiveDate, ExpirationDate, PositionPriority, CreatedBy)
VALUES (1, fnJobID('FFT2', 'WF'), fnCode('QualificationType', 'JOB'), '2022-05-01', CURDATE() + INTERVAL 2 YEAR, 1, 1),
       (1, fnJobID('FFT1', 'WF'), fnCode('QualificationType', 'JOB'), '2024-05-01', CURDATE() + INTERVAL 3 YEAR, 1, 1),
       (1, fnJobID('CRWB', 'WF'), fnCode('QualificationType', 'TRN'), '2025-06-01', NULL, 2, 1),
       (2, fnJobID('FFT2', 'WF'), fnCode('QualificationType', 'JOB'), '2021-04-01', CURDATE() + INTERVAL 20 DAY, 1, 1),
       (2, fnJobID('ICT5', 'WF'), fnCode('QualificationType', 'SKL'), '2023-04-01', NULL, NULL, 1);

INSERT IGNORE INTO TargetJobs (PersonID, JobID, TargetPriority, TargetCreatedDate, CreatedBy)
VALUES (1, fnJobID('CRWB', 'WF'), 1, '2025-01-10', 1),
       (2, fnJobID('FFT1', 'WF'), 1, '2025-02-10', 1);

INSERT IGNORE INTO TaskBooks (PersonID, JobID, InitiatedDate, ExpirationDate, IssuerID, CompletedDate, CreatedBy)
VALUES (1, fnJobID('CRWB', 'WF'), '2025-06-01', CURDATE() + INTERVAL 40 DAY, 1, NULL, 1),
       (2, fnJobID('FFT1', 'WF'), '2025-03-01', CURDATE() + INTERVAL 2 YEAR, 1, NULL, 1);

INSERT INTO Experiences (PersonID, ExperienceTypeID, JobID, IncidentID, ExperienceDate, OperationalPeriods, EvaluationID, CreatedBy)
SELECT p.PersonID, fnCode('ExperienceType', 'JOB'), fnJobID(p.JobCode, 'WF'), i.IncidentID, i.StartDate + INTERVAL 1 DAY, 6,
       fnCode('ExperienceEvaluation', 'S'), 1
  FROM (SELECT 1 AS PersonID, 'FFT1' AS JobCode UNION ALL SELECT 2, 'FFT2') p
  JOIN Incidents i ON i.IncidentNumber = 'ID-BOF-000123';

INSERT INTO ScheduledCourses (CourseID, SessionNumber, StartDate, EndDate, StartTime, EndTime, LocationID, Size, AgencyID, Hours, Comments)
VALUES (fnCourseID('S-230', 'WF'), 'RPT-1', CURDATE() - INTERVAL 20 DAY, CURDATE() - INTERVAL 18 DAY, '08:00', '17:00',
        (SELECT LocationID FROM TrainingLocations WHERE FacilityName = 'Missoula Training Center'), 20,
        (SELECT AgencyID FROM Agencies WHERE AgencyName = 'Northwestern Land Office'), 24, 'Crew boss session');
SET @rptSession = LAST_INSERT_ID();

INSERT INTO ScheduledInstructors (ScheduledCourseID, InstructorID, IsCoordinator, InstructorLevelID)
SELECT @rptSession, i.InstructorID, i.LastName = 'Halvorsen', fnCode('InstructorLevel', IF(i.LastName = 'Halvorsen', 'Lead', 'Unit'))
  FROM Instructors i WHERE i.LastName IN ('Halvorsen', 'Dubois');

INSERT IGNORE INTO Training (PersonID, CourseID, ScheduledCourseID, PlannedDate, Priority, CompletedDate, Score, InstructorID, LocationID,
                             Hours, AgencyID, CreatedBy)
SELECT t.PersonID, fnCourseID(t.CourseCode, 'WF'), IF(t.CourseCode = 'S-230', @rptSession, NULL), t.PlannedDate, 1, t.CompletedDate,
       t.Score, (SELECT InstructorID FROM Instructors WHERE LastName = 'Halvorsen'),
       (SELECT LocationID FROM TrainingLocations WHERE FacilityName = 'Missoula Training Center'), t.Hours,
       (SELECT AgencyID FROM Agencies WHERE AgencyName = 'Northwestern Land Office'), 1
  FROM (SELECT 1 AS PersonID, 'S-130' AS CourseCode, DATE('2020-03-01') AS PlannedDate, DATE('2020-03-05') AS CompletedDate, '92' AS Score, 32 AS Hours
        UNION ALL SELECT 1, 'S-190', '2020-03-01', '2020-03-06', '88', 8
        UNION ALL SELECT 1, 'RT-130', CURDATE() - INTERVAL 60 DAY, CURDATE() - INTERVAL 60 DAY, 'Pass', 8
        UNION ALL SELECT 1, 'S-230', CURDATE() - INTERVAL 20 DAY, CURDATE() - INTERVAL 18 DAY, '90', 24
        UNION ALL SELECT 2, 'S-130', '2019-04-01', '2019-04-05', '85', 32
        UNION ALL SELECT 2, 'RT-130', '2023-02-01', '2023-02-01', 'Pass', 8
        UNION ALL SELECT 2, 'S-230', CURDATE() - INTERVAL 20 DAY, NULL, NULL, NULL
        UNION ALL SELECT 2, 'S-190', CURDATE() + INTERVAL 90 DAY, NULL, NULL, NULL) t;

INSERT INTO OutsideStudents (ScheduledCourseID, LastName, FirstName, Email, AgencyID, Priority, PlannedDate, CompletedDate, Score)
VALUES (@rptSession, 'Lindqvist', 'Sara', 'sara.lindqvist@localhost', (SELECT AgencyID FROM Agencies WHERE AgencyName = 'Valley Fire Department'),
        1, CURDATE() - INTERVAL 20 DAY, CURDATE() - INTERVAL 18 DAY, '94'),
       (@rptSession, 'Okafor', 'Ben', NULL, (SELECT AgencyID FROM Agencies WHERE AgencyName = 'Valley Fire Department'),
        2, CURDATE() - INTERVAL 20 DAY, NULL, NULL);

INSERT INTO InstructorHistory (InstructorID, CourseID, DateTaught, HoursTaught, InstructorLevelID, Comments)
SELECT i.InstructorID, fnCourseID('S-230', 'WF'), CURDATE() - INTERVAL 20 DAY, 24, fnCode('InstructorLevel', 'Lead'), 'Crew boss session'
  FROM Instructors i WHERE i.LastName = 'Halvorsen';

INSERT INTO WorkForceNeeds (StateNWCGID, OrgLevel1ID, OrgLevel2ID, OrgLevel3ID, OrgLevel4ID, OrgLevel5ID, JobID, TotalNeeds, Comments)
VALUES (8, 10, 13, 4, 5, 6, fnJobID('FFT2', 'WF'), 5, 'Engine crews'),
       (8, 10, 13, 4, 5, 6, fnJobID('CRWB', 'WF'), 2, NULL);
