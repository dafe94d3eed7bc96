-- Persons' history, incidents and training delivery: tables only (fitness stays on PersonDetails; audit CreatedBy 0 = system).
CREATE TABLE AttachmentFolders (
  FolderID       INT AUTO_INCREMENT PRIMARY KEY,
  ParentFolderID INT NULL,
  FolderName     VARCHAR(100) NOT NULL,
  FOREIGN KEY (ParentFolderID) REFERENCES AttachmentFolders (FolderID)
);

ALTER TABLE PersonFiles ADD CONSTRAINT FK_PersonFiles_Folder FOREIGN KEY (FolderID) REFERENCES AttachmentFolders (FolderID);
ALTER TABLE PersonDetails ADD CONSTRAINT FK_PersonDetails_Station FOREIGN KEY (StationID) REFERENCES Stations (StationID),
                          ADD CONSTRAINT FK_PersonDetails_Certifier FOREIGN KEY (CertifierID) REFERENCES Certifiers (CertifierID);

CREATE TABLE Incidents (
  IncidentID        INT AUTO_INCREMENT PRIMARY KEY,
  IncidentNumber    VARCHAR(50)  NOT NULL,
  IncidentName      VARCHAR(100) NOT NULL,
  StartDate         DATETIME NOT NULL,
  HazardTypeID      INT NOT NULL,
  FuelTypeID        INT NULL,
  SizeClassID       INT NULL,
  ManagementLevelID INT NULL,
  IRWINID           CHAR(36) NULL,
  UNIQUE KEY UQ_Incidents_IRWINID (IRWINID),
  KEY IX_Incidents_Number (IncidentNumber),
  FOREIGN KEY (HazardTypeID) REFERENCES CodeReference (CodeID),
  FOREIGN KEY (FuelTypeID) REFERENCES CodeReference (CodeID),
  FOREIGN KEY (SizeClassID) REFERENCES CodeReference (CodeID),
  FOREIGN KEY (ManagementLevelID) REFERENCES CodeReference (CodeID)
);

CREATE TABLE Instructors (
  InstructorID  INT AUTO_INCREMENT PRIMARY KEY,
  LastName      VARCHAR(50) NOT NULL,
  FirstName     VARCHAR(50) NULL,
  MiddleInitial VARCHAR(10) NULL,
  AgencyID      INT NULL,
  WorkPhone     VARCHAR(20) NULL,
  CellPhone     VARCHAR(20) NULL,
  Fax           VARCHAR(20) NULL,
  Email         VARCHAR(100) NULL,
  InactiveDate  DATETIME NULL,
  PersonID      INT NULL,
  KEY IX_Instructors_Name (LastName, FirstName),
  FOREIGN KEY (AgencyID) REFERENCES Agencies (AgencyID),
  FOREIGN KEY (PersonID) REFERENCES Persons (PersonID) ON DELETE SET NULL
);

CREATE TABLE InstructorHistory (
  InstructorHistoryID INT AUTO_INCREMENT PRIMARY KEY,
  InstructorID        INT NOT NULL,
  CourseID            INT NOT NULL,
  DateTaught          DATETIME NOT NULL,
  HoursTaught         DECIMAL(7,2) NULL,
  InstructorLevelID   INT NULL,
  Comments            VARCHAR(1000) NULL,
  FOREIGN KEY (InstructorID) REFERENCES Instructors (InstructorID) ON DELETE CASCADE,
  FOREIGN KEY (CourseID) REFERENCES Courses (CourseID),
  FOREIGN KEY (InstructorLevelID) REFERENCES CodeReference (CodeID)
);

CREATE TABLE ScheduledCourses (
  ScheduledCourseID  INT AUTO_INCREMENT PRIMARY KEY,
  CourseID           INT NOT NULL,
  SessionNumber      VARCHAR(20) NULL,
  StartDate          DATETIME NOT NULL,
  EndDate            DATETIME NOT NULL,
  StartTime          VARCHAR(20) NULL,
  EndTime            VARCHAR(20) NULL,
  LocationID         INT NOT NULL,
  Size               INT NULL,
  AgencyID           INT NULL,
  Hours              DECIMAL(7,2) NULL,
  Tuition            DECIMAL(10,2) NULL,
  Priority           INT NULL,
  Comments           VARCHAR(1000) NULL,
  NominationDueDate  DATETIME NULL,
  TotalTrainingCosts DECIMAL(12,2) NULL,
  KEY IX_ScheduledCourses_Start (StartDate),
  FOREIGN KEY (CourseID) REFERENCES Courses (CourseID),
  FOREIGN KEY (LocationID) REFERENCES TrainingLocations (LocationID),
  FOREIGN KEY (AgencyID) REFERENCES Agencies (AgencyID)
);

CREATE TABLE ScheduledInstructors (
  ScheduledInstructorID INT AUTO_INCREMENT PRIMARY KEY,
  ScheduledCourseID     INT NOT NULL,
  InstructorID          INT NOT NULL,
  IsCoordinator         TINYINT(1) NOT NULL DEFAULT 0,
  InstructorLevelID     INT NULL,
  UNIQUE KEY UQ_ScheduledInstructors (ScheduledCourseID, InstructorID),
  FOREIGN KEY (ScheduledCourseID) REFERENCES ScheduledCourses (ScheduledCourseID) ON DELETE CASCADE,
  FOREIGN KEY (InstructorID) REFERENCES Instructors (InstructorID),
  FOREIGN KEY (InstructorLevelID) REFERENCES CodeReference (CodeID)
);

-- Students from outside the database on one roster (shown with TrainingID -2, PersonID = OutsideStudentID).
CREATE TABLE OutsideStudents (
  OutsideStudentID  INT AUTO_INCREMENT PRIMARY KEY,
  ScheduledCourseID INT NOT NULL,
  LastName          VARCHAR(50) NOT NULL,
  FirstName         VARCHAR(50) NULL,
  MiddleName        VARCHAR(50) NULL,
  Email             VARCHAR(100) NULL,
  Phone             VARCHAR(20) NULL,
  JobTitle          VARCHAR(100) NULL,
  AgencyID          INT NULL,
  Priority          INT NULL,
  Comments          VARCHAR(1000) NULL,
  PlannedDate       DATETIME NULL,
  CompletedDate     DATETIME NULL,
  Score             VARCHAR(20) NULL,
  LocationID        INT NULL,
  InstructorID      INT NULL,
  FOREIGN KEY (ScheduledCourseID) REFERENCES ScheduledCourses (ScheduledCourseID) ON DELETE CASCADE,
  FOREIGN KEY (AgencyID) REFERENCES Agencies (AgencyID),
  FOREIGN KEY (LocationID) REFERENCES TrainingLocations (LocationID),
  FOREIGN KEY (InstructorID) REFERENCES Instructors (InstructorID)
);

CREATE TABLE Qualifications (
  QualificationID  INT AUTO_INCREMENT PRIMARY KEY,
  PersonID         INT NOT NULL,
  JobID            INT NOT NULL,
  QualTypeID       INT NOT NULL,
  EffectiveDate    DATETIME NULL,
  ExpirationDate   DATETIME NULL,
  CertifierID      INT NULL,
  PositionPriority TINYINT NULL,
  DispatchLevelID  INT NULL,
  IsRossQual       TINYINT(1) NOT NULL DEFAULT 0,
  RossStatus       CHAR(1) NULL,
  Comments         VARCHAR(1000) NULL,
  IRWINGlobalID    CHAR(36) NULL,
  IRWINUpdatedDate DATETIME NULL,
  IRWINAction      VARCHAR(20) NULL,
  CreatedDate      DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  CreatedBy        INT NOT NULL DEFAULT 0,
  UpdatedDate      DATETIME NULL,
  UpdatedBy        INT NULL,
  UNIQUE KEY UQ_Qualifications (PersonID, JobID),
  FOREIGN KEY (PersonID) REFERENCES Persons (PersonID) ON DELETE CASCADE,
  FOREIGN KEY (JobID) REFERENCES Jobs (JobID),
  FOREIGN KEY (QualTypeID) REFERENCES CodeReference (CodeID),
  FOREIGN KEY (CertifierID) REFERENCES Certifiers (CertifierID),
  FOREIGN KEY (DispatchLevelID) REFERENCES CodeReference (CodeID)
);

CREATE TABLE Training (
  TrainingID        INT AUTO_INCREMENT PRIMARY KEY,
  PersonID          INT NOT NULL,
  CourseID          INT NOT NULL,
  ScheduledCourseID INT NULL,
  PlannedDate       DATETIME NULL,
  Priority          INT NULL,
  CompletedDate     DATETIME NULL,
  Score             VARCHAR(20) NULL,
  InstructorID      INT NULL,
  LocationID        INT NULL,
  Location          VARCHAR(100) NULL,
  Hours             DECIMAL(7,2) NULL,
  AgencyID          INT NULL,
  Comments          VARCHAR(1000) NULL,
  CreatedDate       DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  CreatedBy         INT NOT NULL DEFAULT 0,
  UpdatedDate       DATETIME NULL,
  UpdatedBy         INT NULL,
  UNIQUE KEY UQ_Training (PersonID, CourseID, PlannedDate),
  KEY IX_Training_Course (CourseID, CompletedDate),
  FOREIGN KEY (PersonID) REFERENCES Persons (PersonID) ON DELETE CASCADE,
  FOREIGN KEY (CourseID) REFERENCES Courses (CourseID),
  FOREIGN KEY (ScheduledCourseID) REFERENCES ScheduledCourses (ScheduledCourseID) ON DELETE SET NULL,
  FOREIGN KEY (InstructorID) REFERENCES Instructors (InstructorID),
  FOREIGN KEY (LocationID) REFERENCES TrainingLocations (LocationID),
  FOREIGN KEY (AgencyID) REFERENCES Agencies (AgencyID)
);

CREATE TABLE Experiences (
  ExperienceID       INT AUTO_INCREMENT PRIMARY KEY,
  PersonID           INT NOT NULL,
  ExperienceTypeID   INT NOT NULL,
  JobID              INT NOT NULL,
  IncidentID         INT NOT NULL,
  ExperienceDate     DATETIME NOT NULL,
  OperationalPeriods INT NULL,
  EvaluationID       INT NULL,
  Quality            VARCHAR(100) NULL,
  Comments           VARCHAR(1000) NULL,
  RequestID          INT NULL,
  IRWINGlobalID      CHAR(36) NULL,
  CreatedDate        DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  CreatedBy          INT NOT NULL DEFAULT 0,
  UpdatedDate        DATETIME NULL,
  UpdatedBy          INT NULL,
  KEY IX_Experiences_IRWIN (IRWINGlobalID),
  FOREIGN KEY (PersonID) REFERENCES Persons (PersonID) ON DELETE CASCADE,
  FOREIGN KEY (ExperienceTypeID) REFERENCES CodeReference (CodeID),
  FOREIGN KEY (JobID) REFERENCES Jobs (JobID),
  FOREIGN KEY (IncidentID) REFERENCES Incidents (IncidentID),
  FOREIGN KEY (EvaluationID) REFERENCES CodeReference (CodeID)
);

CREATE TABLE TargetJobs (
  TargetID          INT AUTO_INCREMENT PRIMARY KEY,
  PersonID          INT NOT NULL,
  JobID             INT NOT NULL,
  TargetPriority    TINYINT NULL,
  TargetCreatedDate DATETIME NULL,
  Comments          VARCHAR(1000) NULL,
  CreatedDate       DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  CreatedBy         INT NOT NULL DEFAULT 0,
  UpdatedDate       DATETIME NULL,
  UpdatedBy         INT NULL,
  UNIQUE KEY UQ_TargetJobs (PersonID, JobID),
  FOREIGN KEY (PersonID) REFERENCES Persons (PersonID) ON DELETE CASCADE,
  FOREIGN KEY (JobID) REFERENCES Jobs (JobID)
);

CREATE TABLE TaskBooks (
  TaskBookID        INT AUTO_INCREMENT PRIMARY KEY,
  PersonID          INT NOT NULL,
  JobID             INT NOT NULL,
  InitiatedDate     DATETIME NOT NULL,
  ExpirationDate    DATETIME NULL,
  IssuerID          INT NULL,
  CompletedDate     DATETIME NULL,
  CertifierID       INT NULL,
  CertificationDate DATETIME NULL,
  Comments          VARCHAR(1000) NULL,
  CreatedDate       DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  CreatedBy         INT NOT NULL DEFAULT 0,
  UpdatedDate       DATETIME NULL,
  UpdatedBy         INT NULL,
  UNIQUE KEY UQ_TaskBooks (PersonID, JobID),
  FOREIGN KEY (PersonID) REFERENCES Persons (PersonID) ON DELETE CASCADE,
  FOREIGN KEY (JobID) REFERENCES Jobs (JobID),
  FOREIGN KEY (IssuerID) REFERENCES Issuers (IssuerID),
  FOREIGN KEY (CertifierID) REFERENCES Certifiers (CertifierID)
);

-- Experience imports: the ROSS file import log (wf63) and the IRWIN import results (no FKs: logs outlive persons).
CREATE TABLE ROSSImportExperienceLog (
  LogID          INT AUTO_INCREMENT PRIMARY KEY,
  ImportedUserID INT NOT NULL,
  ImportedDate   DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  ExperienceList LONGTEXT NULL,
  CountList      LONGTEXT NULL,
  KEY IX_ROSSImportExperienceLog_Date (ImportedDate)
);

CREATE TABLE ImportExperienceResults (
  ResultID   INT AUTO_INCREMENT PRIMARY KEY,
  PersonID   INT NOT NULL,
  JobID      INT NOT NULL,
  IRWINID    CHAR(36) NULL,
  IRWINEID   CHAR(36) NULL,
  ImportDate DATETIME NOT NULL,
  Result     VARCHAR(4000) NULL,
  Success    TINYINT(1) NOT NULL DEFAULT 0,
  KEY IX_ImportExperienceResults_Date (ImportDate)
);
