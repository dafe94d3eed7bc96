-- Report pages not in the menu, and sample records the reports show: two persons with qualifications, training, experience, task books, targets, a session with its roster and instructors, workforce needs.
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

INSERT INTO Persons (LastName, FirstName, MiddleName, IsRossPerson, CreatedBy) VALUES ('Lindgren', 'Astrid', NULL, 1, 1);
SET @r1 = LAST_INSERT_ID();
INSERT INTO Persons (LastName, FirstName, MiddleName, IsRossPerson, CreatedBy) VALUES ('Okonkwo', 'Chidi', NULL, 0, 1);
SET @r2 = LAST_INSERT_ID();

INSERT INTO PersonDetails (PersonID, StateNWCGID, OrgLevel1ID, OrgLevel2ID, OrgLevel3ID, OrgLevel4ID, OrgLevel5ID, HomeDispatchID,
                           ProviderUnitID, EmploymentStatusID, TeamCrewID, StationID, ReviewDate, JobTitle, FitnessLevelID,
                           EffectiveDate, ExpirationDate, Email, WorkPhone1, CreatedBy)
SELECT p.ID, 8, 10, 13, 4, 5, 6, fnCode('Dispatch', 'MTMDC'), fnCode('Provider', 'MTNWS'), fnCode('EmploymentStatus', 'PFT'),
       fnCode('TeamCrew', 'E-341'), (SELECT s.StationID FROM Stations s WHERE s.StationName = 'Missoula Station 1'),
       CURDATE() - INTERVAL 30 DAY, p.JobTitle, fnCode('FitnessLevel', 'A'), p.Expires - INTERVAL 1 YEAR, p.Expires, p.Email, '4065550199', 1
  FROM (SELECT @r1 AS ID, 'Squad Boss' AS JobTitle, CURDATE() + INTERVAL 20 DAY AS Expires, 'astrid.lindgren@localhost' AS Email
        UNION ALL SELECT @r2, 'Firefighter', CURDATE() + INTERVAL 100 DAY, 'chidi.okonkwo@localhost') p;

INSERT INTO Instructors (LastName, FirstName, MiddleInitial, WorkPhone, Email) VALUES
  ('Rasmussen', 'Ivar', NULL, '4065550131', 'ivar.rasmussen@localhost'), ('Moreno', 'Lucia', NULL, '4065550132', NULL);

INSERT IGNORE INTO JobPrereqCourses (JobID, CourseID, PrereqTypeID, StandardLevelID)
VALUES (fnJobID('ICT5', 'WF'), fnCourseID('L-180', 'WF'), fnCode('PrereqType', 'REQ'), fnCode('StandardLevel', 'National')),
       (fnJobID('ENGB', 'WF'), fnCourseID('S-190', 'WF'), fnCode('PrereqType', 'REQ'), fnCode('StandardLevel', 'National'));

INSERT IGNORE INTO JobPrereqExperiences (JobID, PrereqJobID, ExperienceTypeID, PrereqGroup, StandardLevelID)
VALUES (fnJobID('ICT5', 'WF'), fnJobID('FFT1', 'WF'), fnCode('ExperienceType', 'JOB'), 1, fnCode('StandardLevel', 'National'));

INSERT INTO Qualifications (PersonID, JobID, QualTypeID, EffectiveDate, ExpirationDate, PositionPriority, CreatedBy)
VALUES (@r1, fnJobID('FFT2', 'WF'), fnCode('QualificationType', 'JOB'), '2022-05-01', CURDATE() + INTERVAL 2 YEAR, 1, 1),
       (@r1, fnJobID('FFT1', 'WF'), fnCode('QualificationType', 'JOB'), '2024-05-01', CURDATE() + INTERVAL 3 YEAR, 1, 1),
       (@r1, fnJobID('CRWB', 'WF'), fnCode('QualificationType', 'TRN'), '2025-06-01', NULL, 2, 1),
       (@r2, fnJobID('FFT2', 'WF'), fnCode('QualificationType', 'JOB'), '2021-04-01', CURDATE() + INTERVAL 20 DAY, 1, 1),
       (@r2, fnJobID('ICT5', 'WF'), fnCode('QualificationType', 'SKL'), '2023-04-01', NULL, NULL, 1);

INSERT INTO TargetJobs (PersonID, JobID, TargetPriority, TargetCreatedDate, CreatedBy)
VALUES (@r1, fnJobID('ICT5', 'WF'), 1, '2025-01-10', 1), (@r2, fnJobID('ENGB', 'WF'), 1, '2025-02-10', 1);

INSERT INTO TaskBooks (PersonID, JobID, InitiatedDate, ExpirationDate, IssuerID, CompletedDate, CreatedBy)
VALUES (@r1, fnJobID('ICT5', 'WF'), '2025-06-01', CURDATE() + INTERVAL 40 DAY, 1, NULL, 1),
       (@r2, fnJobID('ENGB', 'WF'), '2025-03-01', CURDATE() + INTERVAL 2 YEAR, 1, NULL, 1);

INSERT INTO Incidents (IncidentNumber, IncidentName, StartDate, HazardTypeID)
VALUES ('MT-KAL-000789', 'Report Ridge', '2025-06-20', fnCode('HazardType', 'WF'));

INSERT INTO Experiences (PersonID, ExperienceTypeID, JobID, IncidentID, ExperienceDate, OperationalPeriods, EvaluationID, CreatedBy)
SELECT p.PersonID, fnCode('ExperienceType', 'JOB'), fnJobID(p.JobCode, 'WF'), i.IncidentID, i.StartDate + INTERVAL 1 DAY, 6,
       fnCode('ExperienceEvaluation', 'S'), 1
  FROM (SELECT @r1 AS PersonID, 'FFT1' AS JobCode UNION ALL SELECT @r2, 'FFT2') p
  JOIN Incidents i ON i.IncidentNumber = 'MT-KAL-000789';

INSERT INTO ScheduledCourses (CourseID, SessionNumber, StartDate, EndDate, StartTime, EndTime, LocationID, Size, AgencyID, Hours, Comments)
VALUES (fnCourseID('S-230', 'WF'), 'RPT-1', CURDATE() + INTERVAL 100 DAY, CURDATE() + INTERVAL 102 DAY, '08:00', '17:00',
        (SELECT LocationID FROM TrainingLocations WHERE FacilityName = 'Missoula Training Center'), 20,
        (SELECT AgencyID FROM Agencies WHERE AgencyName = 'Northwestern Land Office'), 24, 'Crew boss session');
SET @rptSession = LAST_INSERT_ID();

INSERT INTO ScheduledInstructors (ScheduledCourseID, InstructorID, IsCoordinator, InstructorLevelID)
SELECT @rptSession, i.InstructorID, i.LastName = 'Rasmussen', fnCode('InstructorLevel', IF(i.LastName = 'Rasmussen', 'Lead', 'Unit'))
  FROM Instructors i WHERE i.LastName IN ('Rasmussen', 'Moreno');

INSERT INTO Training (PersonID, CourseID, ScheduledCourseID, PlannedDate, Priority, CompletedDate, Score, InstructorID, LocationID,
                      Hours, AgencyID, CreatedBy)
SELECT t.PersonID, fnCourseID(t.CourseCode, 'WF'), IF(t.CourseCode = 'S-230', @rptSession, NULL), t.PlannedDate, 1, t.CompletedDate,
       t.Score, (SELECT InstructorID FROM Instructors WHERE LastName = 'Rasmussen'),
       (SELECT LocationID FROM TrainingLocations WHERE FacilityName = 'Missoula Training Center'), t.Hours,
       (SELECT AgencyID FROM Agencies WHERE AgencyName = 'Northwestern Land Office'), 1
  FROM (SELECT @r1 AS PersonID, 'S-130' AS CourseCode, DATE('2020-03-01') AS PlannedDate, DATE('2020-03-05') AS CompletedDate, '92' AS Score, 32 AS Hours
        UNION ALL SELECT @r1, 'S-190', '2020-03-01', '2020-03-06', '88', 8
        UNION ALL SELECT @r1, 'RT-130', CURDATE() - INTERVAL 60 DAY, CURDATE() - INTERVAL 60 DAY, 'Pass', 8
        UNION ALL SELECT @r1, 'S-230', CURDATE() + INTERVAL 100 DAY, NULL, NULL, NULL
        UNION ALL SELECT @r2, 'S-130', '2019-04-01', '2019-04-05', '85', 32
        UNION ALL SELECT @r2, 'RT-130', '2023-02-01', '2023-02-01', 'Pass', 8
        UNION ALL SELECT @r2, 'S-230', CURDATE() + INTERVAL 100 DAY, NULL, NULL, NULL
        UNION ALL SELECT @r2, 'S-190', CURDATE() + INTERVAL 90 DAY, NULL, NULL, NULL) t;

INSERT INTO OutsideStudents (ScheduledCourseID, LastName, FirstName, Email, AgencyID, Priority, PlannedDate, CompletedDate, Score)
VALUES (@rptSession, 'Lindqvist', 'Sara', 'sara.lindqvist@localhost', (SELECT AgencyID FROM Agencies WHERE AgencyName = 'Valley Fire Department'),
        1, CURDATE() + INTERVAL 100 DAY, NULL, NULL),
       (@rptSession, 'Okafor', 'Ben', NULL, (SELECT AgencyID FROM Agencies WHERE AgencyName = 'Valley Fire Department'),
        2, CURDATE() + INTERVAL 100 DAY, NULL, NULL);

INSERT INTO InstructorHistory (InstructorID, CourseID, DateTaught, HoursTaught, InstructorLevelID, Comments)
SELECT i.InstructorID, fnCourseID(IF(i.LastName = 'Rasmussen', 'S-230', 'S-190'), 'WF'), '2025-09-15', 24,
       fnCode('InstructorLevel', 'Lead'), 'Report sample'
  FROM Instructors i WHERE i.LastName IN ('Rasmussen', 'Moreno');

INSERT INTO WorkForceNeeds (StateNWCGID, OrgLevel1ID, OrgLevel2ID, OrgLevel3ID, OrgLevel4ID, OrgLevel5ID, JobID, TotalNeeds, Comments)
VALUES (8, 10, 13, 4, 5, 6, fnJobID('FFT2', 'WF'), 5, 'Engine crews'),
       (8, 10, 13, 4, 5, 6, fnJobID('CRWB', 'WF'), 2, NULL);
