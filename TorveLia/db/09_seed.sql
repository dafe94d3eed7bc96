-- First-start data: settings, roles, pages, permissions, menu, orgs, users with their OLAs, and sample persons.
INSERT INTO IqsProperties (PropertyName, PropertyValue) VALUES
  ('Database Version', '7.0.1|V7.0.1'),
  ('System ID', '6f1c2d3e-4a5b-4c6d-8e9f-0a1b2c3d4e5f'),
  ('IRWIN Start Date', '2020-01-01'),
  ('PREPROD Cutoff Date', '2019-12-31'),
  ('PasswordDuration', '90'),
  ('Login Screen Message', 'Welcome to TorveLia. Sign in with your user name and password.'),
  ('QualExpWarningMM', '3'),
  ('FitCertMM', '12'),
  ('FitExpWarningMM', '2'),
  ('TBDurationMM', '36'),
  ('TBExpWarningMM', '3'),
  ('RTExpWarningMM', '2'),
  ('AnnualRTExpWarningMM', '1'),
  ('FitnessOverride', 'N'),
  ('IqsCatalogUrl', 'http://127.0.0.1:8080/'),
  ('IqsCatalogPath', 'catalog/IqsCatalog.txt'),
  ('HelpUrl', 'http://127.0.0.1:8080/help/Help.html'),
  ('ROSS Expiration', '2030-12-31'),
  ('Email Configured', 'True'),
  ('SMTP Server', '127.0.0.1'),
  ('SMTP Port', '2525'),
  ('SMTP Username', ''),
  ('SMTP Password', ''),
  ('SMTP Domain', ''),
  ('SMTP SSL', 'False'),
  ('SMTP Pickup Directory', ''),
  ('Default Email Address', 'torvelia@localhost'),
  ('System Reg DistributionID', ''),
  ('System Registered', '');

INSERT INTO CodeReference (CodeGroup, CodeAbbrev, CodeValue, Sequence) VALUES
  ('TeamCrew', 'E-341', 'Engine 341', 1),
  ('TeamCrew', 'HC-7', 'Hotshot Crew 7', 2);

INSERT INTO Orgs (OrgID, OrgLevel, OrgCode, Abbreviation, Description, GeographicArea) VALUES
  (1, NULL, 'Wildcard', '( Wildcard )', 'Match any value', NULL),
  (2, 1, 'OrgLevel1', '(Placeholder)', 'No level 1 organization', NULL),
  (3, 2, 'OrgLevel2', '(Placeholder)', 'No level 2 organization', NULL),
  (4, 3, 'OrgLevel3', '(Placeholder)', 'No level 3 organization', NULL),
  (5, 4, 'OrgLevel4', '(Placeholder)', 'No level 4 organization', NULL),
  (6, 5, 'OrgLevel5', '(Placeholder)', 'No level 5 organization', NULL),
  (7, 0, 'StateNWCG', 'ARCHIV', 'Archived persons', NULL),
  (8, 0, 'StateNWCG', 'MT', 'Montana', 'Northern Rockies'),
  (9, 0, 'StateNWCG', 'ID', 'Idaho', 'Great Basin'),
  (10, 1, 'OrgLevel1', 'NWLO', 'Northwestern Land Office', NULL),
  (11, 1, 'OrgLevel1', 'SWLO', 'Southwestern Land Office', NULL),
  (12, 1, 'OrgLevel1', 'BOD', 'Boise District', NULL),
  (13, 2, 'OrgLevel2', 'KAL', 'Kalispell Unit', NULL),
  (14, 2, 'OrgLevel2', 'MSO', 'Missoula Unit', NULL);

INSERT INTO Roles (RoleID, RoleName, Description) VALUES
  (1, 'Manager', 'Administers TorveLia: every page, every organization'),
  (2, 'User', 'Keeps person records and training within the assigned OLAs'),
  (3, 'Qual Card', 'Prints Incident Qualification Cards only');

INSERT INTO Permissions (PermissionName) VALUES
  ('View'), ('Edit'), ('Delete'), ('QualLowerLevel'), ('InsertOnly'), ('OLAFilter');

INSERT INTO QLAGroups (QLAGroupID, GroupName) VALUES (1, 'Lower Level Positions');

INSERT INTO Users (UserID, UserName, Password, FirstName, LastName, EmailAddress, ContactPhone, RoleID, QLAGroupID,
                   Locked, PasswordReset, PasswordExpires, Auditor) VALUES
  (1, 'manager', 'Gu6hg7v0h/TnjCXN2a7ndnoOuT63LR8y5RkQgrBW2iQ=', 'Dana', 'Whitfield', 'dana.whitfield@localhost',
   '4065550101', 1, NULL, 0, 0, NOW() + INTERVAL 1 YEAR, 1),
  (2, 'user', 'lTozBnuwbgK8eoRITBR6kgki9XTr9J7w5j2i/jmRLVw=', 'Evan', 'Moreau', 'evan.moreau@localhost',
   '4065550102', 2, 1, 0, 0, NOW() + INTERVAL 1 YEAR, 0),
  (3, 'expired', 'vMFom5NR80Dmur6pAGbn/gCmT9NPI/7tQgMjXuHPBOI=', 'Paula', 'Expiry', NULL,
   NULL, 2, NULL, 0, 0, NOW() - INTERVAL 1 DAY, 0),
  (4, 'locked', '15gsfS7KFaT9cxkVPHTv6UorsNTAX6441A32EcaijOs=', 'Lars', 'Lockwood', NULL,
   NULL, 2, NULL, 1, 0, NOW() + INTERVAL 1 YEAR, 0),
  (5, 'changer', 'Xt1MY+2OgMu9RUS+7r1Kw6jCI8X1ljzXwExGTlyGOVQ=', 'Chris', 'Changer', NULL,
   NULL, 2, NULL, 0, 0, NOW() + INTERVAL 1 YEAR, 0);

INSERT INTO UserOlas (UserID, IsDefault, StateNWCGID, OrgLevel1ID, OrgLevel2ID, OrgLevel3ID, OrgLevel4ID, OrgLevel5ID) VALUES
  (1, 1, 1, 1, 1, 1, 1, 1),
  (2, 1, 8, 1, 1, 1, 1, 1),
  (2, 0, 9, 12, 3, 4, 5, 6),
  (3, 1, 8, 1, 1, 1, 1, 1),
  (4, 1, 8, 1, 1, 1, 1, 1),
  (5, 1, 8, 1, 1, 1, 1, 1);

INSERT INTO Pages (PageURL, PageName) VALUES
  ('/Default.aspx', 'My Persons'),
  ('/About.aspx', 'About TorveLia'),
  ('/NationalNews.aspx', 'National News'),
  ('/wfChangePswd.aspx', 'Change Password'),
  ('/wfDefaultOla.aspx', 'My Default OLA'),
  ('/wfDownloadFile.aspx', 'File Download'),
  ('/EmailAttachments.aspx', 'E-mail Attachments'),
  ('/wfn/wfPersonOrg.aspx', 'Person Records'),
  ('/wfPersonOrgAttachment.aspx', 'Person Attachments'),
  ('/wfr/wfAttachmentFolders.aspx', 'Attachment Folders'),
  ('/wfn/wfPersonOrgIrwinConflicts.aspx', 'IRWIN Conflicts'),
  ('/wfn/wfCertifications.aspx?T=0', 'Qualifications'),
  ('/wfn/wfCertifications.aspx?T=1', 'Training'),
  ('/wfn/wfCertifications.aspx?T=2', 'Experience'),
  ('/wfn/wfCertifications.aspx?T=3', 'Target Positions'),
  ('/wfn/wfCertifications.aspx?T=4', 'Task Books'),
  ('/wfPostCertifications.aspx', 'Post Certifications'),
  ('/wfPostRT.aspx', 'Post Training'),
  ('/wfFitness.aspx', 'Fitness'),
  ('/wfDeletePersons.aspx', 'Delete Persons'),
  ('/wfExportPersons.aspx', 'Transfer Persons'),
  ('/wfExportData.aspx', 'Export Data'),
  ('/wfCleanup.aspx', 'Data Clean-up'),
  ('/wfn/wf34Incidents.aspx', 'Incidents'),
  ('/wfn/wf35PostExperience.aspx', 'Post Experience'),
  ('/wf63ImportExperience.aspx', 'Import Experience'),
  ('/wfIRWINExperience.aspx', 'IRWIN Experience'),
  ('/wfn/wf15Instructors.aspx', 'Instructors'),
  ('/wfn/wf56InstructorHistory.aspx', 'Instructor History'),
  ('/wfn/wf51ScheduledCourses.aspx', 'Scheduled Courses'),
  ('/wfn/wf52ScheduleCourse.aspx', 'Schedule a Course'),
  ('/wfn/wf53SelectStudents.aspx', 'Course Roster'),
  ('/wfTrainingLocations.aspx', 'Training Locations'),
  ('/wfAgencies.aspx', 'Agencies'),
  ('/wfCertifiers.aspx', 'Certifiers'),
  ('/wfIssuers.aspx', 'Issuers'),
  ('/wfStations.aspx', 'Stations'),
  ('/wfCourses.aspx', 'Courses'),
  ('/wfCourseEquivs.aspx', 'Course Equivalencies'),
  ('/wfJobs.aspx', 'Jobs'),
  ('/wfJobCurrencies.aspx', 'Job Currencies'),
  ('/wfJobPrerequisites.aspx', 'Job Prerequisites'),
  ('/wfOrgs.aspx', 'Organizations'),
  ('/wfQLAJobs.aspx', 'QLA Job Groups'),
  ('/wfUserOlas.aspx', 'User OLAs'),
  ('/wfSync.aspx', 'Catalog Sync'),
  ('/wfCodeReference.aspx?CG=EmploymentStatus', 'Employment Statuses'),
  ('/wfCodeReference.aspx?CG=HazardType', 'Hazard Types'),
  ('/wfCodeReference.aspx?CG=FuelType', 'Fuel Types'),
  ('/wfCodeReference.aspx?CG=ManagementLevel', 'Management Levels'),
  ('/wfCodeReference.aspx?CG=SizeClass', 'Size Classes'),
  ('/wfCodeReference.aspx?CG=JetPort', 'Jet Ports'),
  ('/wfCodeReference.aspx?CG=TeamCrew', 'Teams and Crews'),
  ('/wfCodeReference.aspx?CG=Provider', 'Providers'),
  ('/wfCodeReference.aspx?CG=Dispatch', 'Dispatch Centers'),
  ('/wfCodeReference.aspx?CG=HomeUnit', 'Home Units'),
  ('/wfCodeReference.aspx?CG=AttachmentCategory', 'Attachment Categories'),
  ('/wfParameters.aspx', 'System Settings'),
  ('/wft/wfIrwinManagement.aspx', 'IRWIN Management'),
  ('/wft/wfIrwinManagement.aspx?T=0', 'IRWIN Pending Requests'),
  ('/wft/wfIrwinManagement.aspx?T=1', 'IRWIN History'),
  ('/wft/wfIrwinManagement.aspx?T=2', 'IRWIN Background Runs'),
  ('/wfRossAdmin.aspx', 'ROSS and IRWIN Support'),
  ('/wfReportLaunch.aspx', 'Reports Launcher'),
  ('/wfr/wfReportsDisplay.aspx', 'Report Viewer'),
  ('/wfr/wfReportsMain.aspx?RC=TCERT', 'Training Certificates'),
  ('/wfr/wfReportsMain.aspx?RFID=1&RC=PFE', 'Fitness Expiration'),
  ('/wfr/wfReportsMain.aspx?RFID=2&RC=PMR', 'Person Master Record'),
  ('/wfr/wfReportsMain.aspx?RFID=2&RC=IQC', 'Incident Qualification Card'),
  ('/wfr/wfReportsMain.aspx?RFID=2&RC=PWC', 'Person''s Certifications'),
  ('/wfr/wfReportsMain.aspx?RFID=2&RC=PCQ', 'Check Qualifications'),
  ('/wfr/wfReportsMain.aspx?RFID=3&RC=PI', 'Personnel by Incident'),
  ('/wfr/wfReportsMain.aspx?RFID=4&RC=PNR', 'Persons Needing Review'),
  ('/wfr/wfReportsMain.aspx?RFID=5&RC=PL', 'Personnel List'),
  ('/wfr/wfReportsMain.aspx?RFID=5&RC=FQPL', 'Fully Qualified Personnel'),
  ('/wfr/wfReportsMain.aspx?RFID=6&RC=PQ', 'Persons Qualified'),
  ('/wfr/wfReportsMain.aspx?RFID=6&RC=PQS', 'Persons Qualified Summary'),
  ('/wfr/wfReportsMain.aspx?RFID=6&RC=QEB', 'Qualifications Expiring By'),
  ('/wfr/wfReportsMain.aspx?RFID=6&RC=PTP', 'Target Positions'),
  ('/wfr/wfReportsMain.aspx?RFID=6&RC=PTB', 'Task Books'),
  ('/wfr/wfReportsMain.aspx?RFID=6&RC=PTBE', 'Task Books Expiring By'),
  ('/wfr/wfReportsMain.aspx?RFID=6&RC=OTB', 'Open Task Books'),
  ('/wfr/wfReportsMain.aspx?RFID=7&RC=TCC', 'Training Courses Completed'),
  ('/wfr/wfReportsMain.aspx?RFID=8&RC=TNF', 'Training Nomination Form'),
  ('/wfr/wfReportsMain.aspx?RFID=9&RC=TCR', 'Course Roster'),
  ('/wfr/wfReportsMain.aspx?RFID=9&RC=TCA', 'Course Announcement'),
  ('/wfr/wfReportsMain.aspx?RFID=10&RC=TCNP', 'Courses Needed for Position'),
  ('/wfr/wfReportsMain.aspx?RFID=11&RC=IH', 'Instructor History'),
  ('/wfr/wfReportsMain.aspx?RFID=12&RC=TND', 'Workforce Needs'),
  ('/wfr/wfReportsMain.aspx?RFID=12&RC=TNS', 'Workforce Needs by Area'),
  ('/wfr/wfReportsMain.aspx?RFID=13&RC=TRN', 'Refresher Training Needed'),
  ('/wfr/wfReportsMain.aspx?RFID=14&RC=PDP', 'Personnel by Dispatch and Provider'),
  ('/wfr/wfReportsMain.aspx?RFID=16&RC=TCRH', 'Course Roster History'),
  ('/wfr/wfReportsMain.aspx?RFID=20&RC=OAS', 'Outside Agency Students');

INSERT INTO RolePagePermissions (RoleID, PageID, PermissionID)
SELECT r.RoleID, p.PageID, m.PermissionID
  FROM Roles r CROSS JOIN Pages p CROSS JOIN Permissions m
 WHERE r.RoleName = 'Manager' AND m.PermissionName IN ('View', 'Edit', 'Delete');

INSERT INTO RolePagePermissions (RoleID, PageID, PermissionID)
SELECT r.RoleID, p.PageID, m.PermissionID
  FROM Roles r CROSS JOIN Pages p CROSS JOIN Permissions m
 WHERE r.RoleName = 'User' AND m.PermissionName = 'View'
   AND (p.PageURL IN ('/Default.aspx', '/About.aspx', '/NationalNews.aspx', '/wfChangePswd.aspx', '/wfDefaultOla.aspx',
                      '/wfDownloadFile.aspx', '/EmailAttachments.aspx', '/wfn/wfPersonOrg.aspx',
                      '/wfPersonOrgAttachment.aspx', '/wfPostCertifications.aspx', '/wfPostRT.aspx', '/wfFitness.aspx',
                      '/wfExportData.aspx', '/wfn/wf34Incidents.aspx', '/wfn/wf35PostExperience.aspx',
                      '/wfn/wf15Instructors.aspx', '/wfn/wf56InstructorHistory.aspx', '/wfn/wf51ScheduledCourses.aspx',
                      '/wfn/wf52ScheduleCourse.aspx', '/wfn/wf53SelectStudents.aspx', '/wfTrainingLocations.aspx',
                      '/wfReportLaunch.aspx', '/wfr/wfReportsDisplay.aspx')
        OR p.PageURL LIKE '/wfn/wfCertifications.aspx?T=%'
        OR p.PageURL LIKE '/wfr/wfReportsMain.aspx?%');

INSERT INTO RolePagePermissions (RoleID, PageID, PermissionID)
SELECT r.RoleID, p.PageID, m.PermissionID
  FROM Roles r CROSS JOIN Pages p CROSS JOIN Permissions m
 WHERE r.RoleName = 'User' AND m.PermissionName = 'Edit'
   AND (p.PageURL IN ('/wfChangePswd.aspx', '/wfDefaultOla.aspx', '/EmailAttachments.aspx', '/wfn/wfPersonOrg.aspx',
                      '/wfPersonOrgAttachment.aspx', '/wfPostCertifications.aspx', '/wfPostRT.aspx', '/wfFitness.aspx',
                      '/wfn/wf35PostExperience.aspx', '/wfn/wf52ScheduleCourse.aspx', '/wfn/wf53SelectStudents.aspx')
        OR p.PageURL LIKE '/wfn/wfCertifications.aspx?T=%');

INSERT INTO RolePagePermissions (RoleID, PageID, PermissionID)
SELECT r.RoleID, p.PageID, m.PermissionID
  FROM Roles r CROSS JOIN Pages p CROSS JOIN Permissions m
 WHERE r.RoleName = 'Qual Card'
   AND ((m.PermissionName = 'View'
         AND p.PageURL IN ('/About.aspx', '/wfChangePswd.aspx', '/wfDownloadFile.aspx', '/wfr/wfReportsDisplay.aspx',
                           '/wfr/wfReportsMain.aspx?RFID=2&RC=IQC'))
        OR (m.PermissionName = 'Edit' AND p.PageURL = '/wfChangePswd.aspx'));

CREATE TEMPORARY TABLE MenuSeed (
  NavMenuID INT, ParentNavMenuID INT, NavMenuItem VARCHAR(100), PageURL VARCHAR(200), Description VARCHAR(200), Sequence INT
);

INSERT INTO MenuSeed VALUES
  (1, NULL, 'Home', '/Default.aspx', 'My persons, filtered by organization', 1),
  (2, NULL, 'Persons', NULL, 'Person records and certifications', 2),
  (3, NULL, 'Incidents', NULL, 'Incidents and experience', 3),
  (4, NULL, 'Training', NULL, 'Courses, sessions and instructors', 4),
  (5, NULL, 'Reference', NULL, 'Catalog, lists and code tables', 5),
  (6, NULL, 'Reports', NULL, 'Run reports', 6),
  (7, NULL, 'Administration', NULL, 'Settings and integration', 7),
  (8, NULL, 'My Account', NULL, 'Password and default OLA', 8),
  (51, 5, 'Catalog', NULL, NULL, 1),
  (52, 5, 'Lists', NULL, NULL, 2),
  (53, 5, 'Code Tables', NULL, NULL, 3),
  (61, 6, 'Persons', NULL, NULL, 1),
  (62, 6, 'Qualifications', NULL, NULL, 2),
  (63, 6, 'Training', NULL, NULL, 3),
  (201, 2, 'Person Records', '/wfn/wfPersonOrg.aspx', 'View, add and edit person records', 1),
  (202, 2, 'Post Certifications', '/wfPostCertifications.aspx', 'Post a qualification, target or task book to many persons', 2),
  (203, 2, 'Post Training', '/wfPostRT.aspx', 'Post completed or refresher training to many persons', 3),
  (204, 2, 'Fitness', '/wfFitness.aspx', 'Fitness certifications', 4),
  (205, 2, 'Export Data', '/wfExportData.aspx', 'Export persons'' data as CSV files', 5),
  (206, 2, 'Transfer Persons', '/wfExportPersons.aspx', 'Transfer a person to another system', 6),
  (207, 2, 'Delete Persons', '/wfDeletePersons.aspx', 'Delete persons in bulk', 7),
  (208, 2, 'Data Clean-up', '/wfCleanup.aspx', 'Merge duplicates and reassign organizations', 8),
  (209, 2, 'Attachment Folders', '/wfr/wfAttachmentFolders.aspx', 'Folders for person attachments', 9),
  (301, 3, 'Incidents', '/wfn/wf34Incidents.aspx', 'Maintain incidents', 1),
  (302, 3, 'Post Experience', '/wfn/wf35PostExperience.aspx', 'Post incident experience to many persons', 2),
  (303, 3, 'Import Experience', '/wf63ImportExperience.aspx', 'Import an experience export file', 3),
  (304, 3, 'IRWIN Experience', '/wfIRWINExperience.aspx', 'Import experience from IRWIN', 4),
  (401, 4, 'Scheduled Courses', '/wfn/wf51ScheduledCourses.aspx', 'Course sessions', 1),
  (402, 4, 'Schedule a Course', '/wfn/wf52ScheduleCourse.aspx', 'Schedule a course session', 2),
  (403, 4, 'Course Roster', '/wfn/wf53SelectStudents.aspx', 'Students of a course session', 3),
  (404, 4, 'Instructors', '/wfn/wf15Instructors.aspx', 'Maintain instructors', 4),
  (405, 4, 'Instructor History', '/wfn/wf56InstructorHistory.aspx', 'Courses an instructor has taught', 5),
  (406, 4, 'Training Locations', '/wfTrainingLocations.aspx', 'Training facilities', 6),
  (511, 51, 'Courses', '/wfCourses.aspx', 'Course catalog', 1),
  (512, 51, 'Course Equivalencies', '/wfCourseEquivs.aspx', 'Courses that count as other courses', 2),
  (513, 51, 'Jobs', '/wfJobs.aspx', 'Job catalog', 3),
  (514, 51, 'Job Currencies', '/wfJobCurrencies.aspx', 'Jobs that keep other jobs current', 4),
  (515, 51, 'Job Prerequisites', '/wfJobPrerequisites.aspx', 'Prerequisite courses and experience', 5),
  (516, 51, 'QLA Job Groups', '/wfQLAJobs.aspx', 'Job groups for lower-level qualifying', 6),
  (517, 51, 'Catalog Sync', '/wfSync.aspx', 'Synchronize with the national catalog', 7),
  (521, 52, 'Agencies', '/wfAgencies.aspx', 'Agencies', 1),
  (522, 52, 'Certifiers', '/wfCertifiers.aspx', 'Certifiers', 2),
  (523, 52, 'Issuers', '/wfIssuers.aspx', 'Task book issuers', 3),
  (524, 52, 'Stations', '/wfStations.aspx', 'Duty stations', 4),
  (525, 52, 'Organizations', '/wfOrgs.aspx', 'Organization names per level', 5),
  (531, 53, 'Employment Statuses', '/wfCodeReference.aspx?CG=EmploymentStatus', NULL, 1),
  (532, 53, 'Hazard Types', '/wfCodeReference.aspx?CG=HazardType', NULL, 2),
  (533, 53, 'Fuel Types', '/wfCodeReference.aspx?CG=FuelType', NULL, 3),
  (534, 53, 'Management Levels', '/wfCodeReference.aspx?CG=ManagementLevel', NULL, 4),
  (535, 53, 'Size Classes', '/wfCodeReference.aspx?CG=SizeClass', NULL, 5),
  (536, 53, 'Jet Ports', '/wfCodeReference.aspx?CG=JetPort', NULL, 6),
  (537, 53, 'Teams and Crews', '/wfCodeReference.aspx?CG=TeamCrew', NULL, 7),
  (539, 53, 'Providers', '/wfCodeReference.aspx?CG=Provider', NULL, 9),
  (540, 53, 'Dispatch Centers', '/wfCodeReference.aspx?CG=Dispatch', NULL, 10),
  (541, 53, 'Home Units', '/wfCodeReference.aspx?CG=HomeUnit', NULL, 11),
  (542, 53, 'Attachment Categories', '/wfCodeReference.aspx?CG=AttachmentCategory', NULL, 12),
  (600, 61, 'All Reports', '/wfReportLaunch.aspx', 'Reports launcher', 0),
  (601, 61, 'Fitness Expiration', '/wfr/wfReportsMain.aspx?RFID=1&RC=PFE', NULL, 1),
  (602, 61, 'Person Master Record', '/wfr/wfReportsMain.aspx?RFID=2&RC=PMR', NULL, 2),
  (603, 61, 'Incident Qualification Card', '/wfr/wfReportsMain.aspx?RFID=2&RC=IQC', NULL, 3),
  (604, 61, 'Person''s Certifications', '/wfr/wfReportsMain.aspx?RFID=2&RC=PWC', NULL, 4),
  (605, 61, 'Check Qualifications', '/wfr/wfReportsMain.aspx?RFID=2&RC=PCQ', NULL, 5),
  (606, 61, 'Personnel by Incident', '/wfr/wfReportsMain.aspx?RFID=3&RC=PI', NULL, 6),
  (607, 61, 'Persons Needing Review', '/wfr/wfReportsMain.aspx?RFID=4&RC=PNR', NULL, 7),
  (608, 61, 'Personnel List', '/wfr/wfReportsMain.aspx?RFID=5&RC=PL', NULL, 8),
  (609, 61, 'Fully Qualified Personnel', '/wfr/wfReportsMain.aspx?RFID=5&RC=FQPL', NULL, 9),
  (610, 61, 'Personnel by Dispatch and Provider', '/wfr/wfReportsMain.aspx?RFID=14&RC=PDP', NULL, 10),
  (621, 62, 'Persons Qualified', '/wfr/wfReportsMain.aspx?RFID=6&RC=PQ', NULL, 1),
  (622, 62, 'Persons Qualified Summary', '/wfr/wfReportsMain.aspx?RFID=6&RC=PQS', NULL, 2),
  (623, 62, 'Qualifications Expiring By', '/wfr/wfReportsMain.aspx?RFID=6&RC=QEB', NULL, 3),
  (624, 62, 'Target Positions', '/wfr/wfReportsMain.aspx?RFID=6&RC=PTP', NULL, 4),
  (625, 62, 'Task Books', '/wfr/wfReportsMain.aspx?RFID=6&RC=PTB', NULL, 5),
  (626, 62, 'Task Books Expiring By', '/wfr/wfReportsMain.aspx?RFID=6&RC=PTBE', NULL, 6),
  (627, 62, 'Open Task Books', '/wfr/wfReportsMain.aspx?RFID=6&RC=OTB', NULL, 7),
  (631, 63, 'Training Courses Completed', '/wfr/wfReportsMain.aspx?RFID=7&RC=TCC', NULL, 1),
  (632, 63, 'Training Nomination Form', '/wfr/wfReportsMain.aspx?RFID=8&RC=TNF', NULL, 2),
  (633, 63, 'Course Roster', '/wfr/wfReportsMain.aspx?RFID=9&RC=TCR', NULL, 3),
  (634, 63, 'Course Announcement', '/wfr/wfReportsMain.aspx?RFID=9&RC=TCA', NULL, 4),
  (635, 63, 'Courses Needed for Position', '/wfr/wfReportsMain.aspx?RFID=10&RC=TCNP', NULL, 5),
  (636, 63, 'Instructor History', '/wfr/wfReportsMain.aspx?RFID=11&RC=IH', NULL, 6),
  (637, 63, 'Workforce Needs', '/wfr/wfReportsMain.aspx?RFID=12&RC=TND', NULL, 7),
  (638, 63, 'Workforce Needs by Area', '/wfr/wfReportsMain.aspx?RFID=12&RC=TNS', NULL, 8),
  (639, 63, 'Refresher Training Needed', '/wfr/wfReportsMain.aspx?RFID=13&RC=TRN', NULL, 9),
  (640, 63, 'Course Roster History', '/wfr/wfReportsMain.aspx?RFID=16&RC=TCRH', NULL, 10),
  (641, 63, 'Outside Agency Students', '/wfr/wfReportsMain.aspx?RFID=20&RC=OAS', NULL, 11),
  (701, 7, 'System Settings', '/wfParameters.aspx', 'Settings, e-mail and IRWIN credentials', 1),
  (702, 7, 'User OLAs', '/wfUserOlas.aspx', 'Organizations each user may see', 2),
  (703, 7, 'IRWIN Pending Requests', '/wft/wfIrwinManagement.aspx?T=0', NULL, 3),
  (704, 7, 'IRWIN History', '/wft/wfIrwinManagement.aspx?T=1', NULL, 4),
  (705, 7, 'IRWIN Background Runs', '/wft/wfIrwinManagement.aspx?T=2', NULL, 5),
  (706, 7, 'ROSS and IRWIN Support', '/wfRossAdmin.aspx', 'Support console', 6),
  (801, 8, 'Change Password', '/wfChangePswd.aspx', NULL, 1),
  (802, 8, 'My Default OLA', '/wfDefaultOla.aspx', NULL, 2),
  (803, 8, 'National News', '/NationalNews.aspx', NULL, 3);

INSERT INTO NavMenu (NavMenuID, ParentNavMenuID, NavMenuItem, PageID, Description, Sequence)
SELECT m.NavMenuID, m.ParentNavMenuID, m.NavMenuItem, p.PageID, m.Description, m.Sequence
  FROM MenuSeed m LEFT JOIN Pages p ON p.PageURL = m.PageURL
 ORDER BY m.NavMenuID;

DROP TEMPORARY TABLE MenuSeed;

INSERT INTO Persons (PersonID, LastName, FirstName, MiddleName, Tag, IsRossPerson, QualsUpdatedDate) VALUES
  (1, 'Carter', 'Ellen', 'Rose', NULL, 1, NOW() - INTERVAL 40 DAY),
  (2, 'Nguyen', 'Thomas', NULL, 'Tom', 0, NOW() - INTERVAL 12 DAY),
  (3, 'Olsen', 'Marta', 'Jean', NULL, 0, NULL),
  (4, 'Ramirez', 'Daniel', NULL, NULL, 0, NOW() - INTERVAL 90 DAY),
  (5, 'Becker', 'Hannah', 'Louise', NULL, 0, NULL),
  (6, 'Whitehorse', 'James', NULL, 'Jim', 1, NOW() - INTERVAL 5 DAY);

INSERT INTO PersonDetails (PersonID, StateNWCGID, OrgLevel1ID, OrgLevel2ID, OrgLevel3ID, OrgLevel4ID, OrgLevel5ID,
                           TeamCrewID, FitnessLevelID, EffectiveDate, ExpirationDate, JobTitle, Email, WorkPhone1)
SELECT s.PersonID, s.StateNWCGID, s.OrgLevel1ID, s.OrgLevel2ID, 4, 5, 6,
       (SELECT c.CodeID FROM CodeReference c WHERE c.CodeGroup = 'TeamCrew' AND c.CodeAbbrev = s.TeamCrew),
       (SELECT c.CodeID FROM CodeReference c WHERE c.CodeGroup = 'FitnessLevel' AND c.CodeAbbrev = s.Fitness),
       s.ExpirationDate - INTERVAL 1 YEAR, s.ExpirationDate, s.JobTitle, s.Email, s.WorkPhone1
  FROM (SELECT 1 AS PersonID, 8 AS StateNWCGID, 10 AS OrgLevel1ID, 13 AS OrgLevel2ID, 'E-341' AS TeamCrew, 'A' AS Fitness,
               CURDATE() - INTERVAL 10 DAY AS ExpirationDate, 'Engine Captain' AS JobTitle,
               'ellen.carter@localhost' AS Email, '4065550111' AS WorkPhone1
        UNION ALL SELECT 2, 8, 10, 13, 'HC-7', 'A', CURDATE() + INTERVAL 1 MONTH, 'Crew Member', 'thomas.nguyen@localhost', '4065550112'
        UNION ALL SELECT 3, 8, 10, 13, 'E-341', 'M', CURDATE() + INTERVAL 1 YEAR, 'Dispatcher', 'marta.olsen@localhost', '4065550113'
        UNION ALL SELECT 4, 9, 12, 3, 'HC-7', 'L', CURDATE() + INTERVAL 10 MONTH, 'Forester', 'daniel.ramirez@localhost', '2085550114'
        UNION ALL SELECT 5, 9, 12, 3, NULL, 'N', NULL, 'Fire Planner', 'hannah.becker@localhost', '2085550115'
        UNION ALL SELECT 6, 9, 12, 3, 'HC-7', 'A', CURDATE() + INTERVAL 6 MONTH, 'Squad Boss', 'james.whitehorse@localhost', '2085550116') s;

INSERT INTO IRWINEnvironments (EnvironmentCode, BaseUrl, IncidentPath, ResourcePath, TokenPath,
                               Incident, Person, Experience, Capability, CapabilityType, ResourceConflict) VALUES
  ('Test', 'http://127.0.0.1:8091', '/arcgis/rest/services/Irwin/FeatureServer', '/arcgis/rest/services/Resource/FeatureServer',
   '/arcgis/tokens/generateToken', '/0', '/0', '/1', '/2', '/3', '/4'),
  ('OAT', 'http://127.0.0.1:8091', '/arcgis/rest/services/Irwin/FeatureServer', '/arcgis/rest/services/Resource/FeatureServer',
   '/arcgis/tokens/generateToken', '/0', '/0', '/1', '/2', '/3', '/4'),
  ('PreProduction', 'http://127.0.0.1:8091', '/arcgis/rest/services/Irwin/FeatureServer', '/arcgis/rest/services/Resource/FeatureServer',
   '/arcgis/tokens/generateToken', '/0', '/0', '/1', '/2', '/3', '/4'),
  ('Production', 'http://127.0.0.1:8091', '/arcgis/rest/services/Irwin/FeatureServer', '/arcgis/rest/services/Resource/FeatureServer',
   '/arcgis/tokens/generateToken', '/0', '/0', '/1', '/2', '/3', '/4');
