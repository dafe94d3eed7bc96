-- Settings, code tables and the organisation levels (OrgID 1 = wildcard, 2..6 = placeholders of levels 1..5).
CREATE TABLE IqsProperties (
  PropertyName  VARCHAR(100) NOT NULL PRIMARY KEY,
  PropertyValue TEXT NULL
);

CREATE TABLE CodeReference (
  CodeID     INT AUTO_INCREMENT PRIMARY KEY,
  CodeGroup  VARCHAR(30)  NOT NULL,
  CodeAbbrev VARCHAR(30)  NOT NULL,
  CodeValue  VARCHAR(100) NULL,
  Sequence   INT NULL,
  Comments   VARCHAR(500) NULL,
  UNIQUE KEY UQ_CodeReference (CodeGroup, CodeAbbrev)
);

CREATE TABLE Orgs (
  OrgID          INT AUTO_INCREMENT PRIMARY KEY,
  OrgLevel       INT NULL,
  OrgCode        VARCHAR(20)  NOT NULL,
  Abbreviation   VARCHAR(30)  NOT NULL,
  Description    VARCHAR(100) NULL,
  GeographicArea VARCHAR(100) NULL,
  ContactName    VARCHAR(100) NULL,
  ContactPhone   VARCHAR(30)  NULL,
  ContactEmail   VARCHAR(100) NULL,
  KEY IX_Orgs_Level (OrgLevel, Abbreviation)
);

-- Users, roles, page permissions and the menu.
CREATE TABLE Roles (
  RoleID      INT AUTO_INCREMENT PRIMARY KEY,
  RoleName    VARCHAR(50)  NOT NULL UNIQUE,
  Description VARCHAR(200) NULL
);

CREATE TABLE QLAGroups (
  QLAGroupID INT AUTO_INCREMENT PRIMARY KEY,
  GroupName  VARCHAR(100) NOT NULL UNIQUE
);

CREATE TABLE QLAGroupJobs (
  QLAGroupID INT NOT NULL,
  JobID      INT NOT NULL,
  PRIMARY KEY (QLAGroupID, JobID),
  FOREIGN KEY (QLAGroupID) REFERENCES QLAGroups (QLAGroupID) ON DELETE CASCADE
);

CREATE TABLE Users (
  UserID          INT AUTO_INCREMENT PRIMARY KEY,
  UserName        VARCHAR(100) NOT NULL UNIQUE,
  Password        VARCHAR(255) COLLATE utf8mb4_bin NOT NULL,
  FirstName       VARCHAR(50)  NULL,
  LastName        VARCHAR(50)  NULL,
  Name            VARCHAR(101) AS (TRIM(CONCAT_WS(' ', FirstName, LastName))) VIRTUAL,
  EmailAddress    VARCHAR(100) NULL,
  ContactPhone    VARCHAR(30)  NULL,
  RoleID          INT NOT NULL,
  QLAGroupID      INT NULL,
  Locked          TINYINT(1) NOT NULL DEFAULT 0,
  FailedAttempts  INT NOT NULL DEFAULT 0,
  PasswordReset   TINYINT(1) NOT NULL DEFAULT 0,
  PasswordExpires DATETIME NOT NULL,
  Auditor         TINYINT(1) NOT NULL DEFAULT 0,
  LastLoginDate   DATETIME NULL,
  Deleted         TINYINT(1) NOT NULL DEFAULT 0,
  DeletedDate     DATETIME NULL,
  DeletedBy       INT NULL,
  CreatedDate     DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  UpdatedDate     DATETIME NULL,
  UpdatedBy       INT NULL,
  FOREIGN KEY (RoleID) REFERENCES Roles (RoleID),
  FOREIGN KEY (QLAGroupID) REFERENCES QLAGroups (QLAGroupID) ON DELETE SET NULL
);

CREATE TABLE UserOlas (
  UserOlaID   INT AUTO_INCREMENT PRIMARY KEY,
  UserID      INT NOT NULL,
  IsDefault   TINYINT(1) NOT NULL DEFAULT 0,
  StateNWCGID INT NOT NULL,
  OrgLevel1ID INT NOT NULL,
  OrgLevel2ID INT NOT NULL,
  OrgLevel3ID INT NOT NULL,
  OrgLevel4ID INT NOT NULL,
  OrgLevel5ID INT NOT NULL,
  FOREIGN KEY (UserID) REFERENCES Users (UserID) ON DELETE CASCADE,
  FOREIGN KEY (StateNWCGID) REFERENCES Orgs (OrgID),
  FOREIGN KEY (OrgLevel1ID) REFERENCES Orgs (OrgID),
  FOREIGN KEY (OrgLevel2ID) REFERENCES Orgs (OrgID),
  FOREIGN KEY (OrgLevel3ID) REFERENCES Orgs (OrgID),
  FOREIGN KEY (OrgLevel4ID) REFERENCES Orgs (OrgID),
  FOREIGN KEY (OrgLevel5ID) REFERENCES Orgs (OrgID)
);

CREATE TABLE Pages (
  PageID   INT AUTO_INCREMENT PRIMARY KEY,
  PageURL  VARCHAR(200) NOT NULL UNIQUE,
  PageName VARCHAR(100) NOT NULL
);

CREATE TABLE Permissions (
  PermissionID   INT AUTO_INCREMENT PRIMARY KEY,
  PermissionName VARCHAR(30) NOT NULL UNIQUE
);

CREATE TABLE RolePagePermissions (
  RolePagePermissionID INT AUTO_INCREMENT PRIMARY KEY,
  RoleID       INT NOT NULL,
  PageID       INT NOT NULL,
  PermissionID INT NOT NULL,
  UNIQUE KEY UQ_RolePagePermission (RoleID, PageID, PermissionID),
  FOREIGN KEY (RoleID) REFERENCES Roles (RoleID) ON DELETE CASCADE,
  FOREIGN KEY (PageID) REFERENCES Pages (PageID) ON DELETE CASCADE,
  FOREIGN KEY (PermissionID) REFERENCES Permissions (PermissionID)
);

CREATE TABLE NavMenu (
  NavMenuID       INT AUTO_INCREMENT PRIMARY KEY,
  ParentNavMenuID INT NULL,
  NavMenuItem     VARCHAR(100) NOT NULL,
  PageID          INT NULL,
  Description     VARCHAR(200) NULL,
  Sequence        INT NOT NULL DEFAULT 0,
  FOREIGN KEY (ParentNavMenuID) REFERENCES NavMenu (NavMenuID) ON DELETE CASCADE,
  FOREIGN KEY (PageID) REFERENCES Pages (PageID) ON DELETE CASCADE
);

CREATE TABLE Reports (
  ReportCode  VARCHAR(20)  NOT NULL PRIMARY KEY,
  ReportName  VARCHAR(100) NOT NULL,
  ClassName   VARCHAR(100) NOT NULL,
  Description VARCHAR(200) NULL
);

-- Persons: the identity row (kept for ROSS-registered people) and the profile with the six org levels.
CREATE TABLE Persons (
  PersonID                 INT AUTO_INCREMENT PRIMARY KEY,
  LastName                 VARCHAR(50) NOT NULL,
  FirstName                VARCHAR(50) NOT NULL,
  MiddleName               VARCHAR(50) NULL,
  Tag                      VARCHAR(30) NULL,
  GUID                     CHAR(36) NULL,
  IqsID                    VARCHAR(30) NULL,
  ClearinghouseID          VARCHAR(20) NULL,
  IQCSEmplID               VARCHAR(30) NULL,
  IsRossPerson             TINYINT(1) NOT NULL DEFAULT 0,
  HasRossRecord            TINYINT(1) NOT NULL DEFAULT 0,
  NeedsRossUpdate          TINYINT(1) NOT NULL DEFAULT 0,
  ReplaceRossQuals         TINYINT(1) NOT NULL DEFAULT 0,
  RegisteredNeverCreated   TINYINT(1) NOT NULL DEFAULT 0,
  MarkedForDeletion        TINYINT(1) NOT NULL DEFAULT 0,
  RossLastName             VARCHAR(50) NULL,
  RossFirstName            VARCHAR(50) NULL,
  RossMiddleName           VARCHAR(50) NULL,
  IRWINGlobalID            CHAR(36) NULL,
  IsIRWINActive            TINYINT(1) NOT NULL DEFAULT 0,
  NeedsIRWINUpdate         TINYINT(1) NOT NULL DEFAULT 0,
  ReplaceIRWINQuals        TINYINT(1) NOT NULL DEFAULT 0,
  IsQuarantined            TINYINT(1) NOT NULL DEFAULT 0,
  IsErrorPR                TINYINT(1) NOT NULL DEFAULT 0,
  IRWINUpdatedDate         DATETIME NULL,
  IRWINAction              VARCHAR(20) NULL,
  LastExperienceImportDate DATETIME NULL,
  QualsUpdatedDate         DATETIME NULL,
  CreatedDate              DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  CreatedBy                INT NOT NULL DEFAULT 0,
  UpdatedDate              DATETIME NULL,
  UpdatedBy                INT NULL,
  KEY IX_Persons_Name (LastName, FirstName)
);

CREATE TABLE PersonDetails (
  PersonID            INT NOT NULL PRIMARY KEY,
  StateNWCGID         INT NOT NULL,
  OrgLevel1ID         INT NOT NULL,
  OrgLevel2ID         INT NOT NULL,
  OrgLevel3ID         INT NOT NULL,
  OrgLevel4ID         INT NOT NULL,
  OrgLevel5ID         INT NOT NULL,
  HomeDispatchID      INT NULL,
  ProviderUnitID      INT NULL,
  HomeUnitID          INT NULL,
  EmploymentStatusID  INT NULL,
  TeamCrewID          INT NULL,
  PrimaryJetPortID    INT NULL,
  SecondaryJetPortID  INT NULL,
  StationID           INT NULL,
  ReviewDate          DATETIME NULL,
  JobTitle            VARCHAR(100) NULL,
  AntSeparationDate   DATETIME NULL,
  FitnessLevelID      INT NULL,
  CertifierID         INT NULL,
  EffectiveDate       DATETIME NULL,
  ExpirationDate      DATETIME NULL,
  FitnessComments     VARCHAR(500) NULL,
  HomeAddressLine1    VARCHAR(100) NULL,
  HomeCity            VARCHAR(50) NULL,
  HomeState           VARCHAR(2) NULL,
  HomeZip             VARCHAR(10) NULL,
  Email               VARCHAR(100) NULL,
  WorkPhone1          VARCHAR(20) NULL,
  WorkPhone2          VARCHAR(20) NULL,
  CellPhone           VARCHAR(20) NULL,
  Pager               VARCHAR(20) NULL,
  Fax                 VARCHAR(20) NULL,
  HomePhone           VARCHAR(20) NULL,
  BmdFormatted        VARCHAR(10) NULL,
  BirthMonthDay       CHAR(4) NULL,
  Sex                 VARCHAR(1) NULL,
  PersonHeight        VARCHAR(10) NULL,
  PersonWeight        INT NULL,
  Allergies           VARCHAR(500) NULL,
  Medications         VARCHAR(500) NULL,
  ClothingSize        VARCHAR(50) NULL,
  EmergencyContact    VARCHAR(500) NULL,
  AvailabilityComment VARCHAR(500) NULL,
  ManagerContactInfo  VARCHAR(500) NULL,
  CreatedDate         DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  CreatedBy           INT NOT NULL DEFAULT 0,
  UpdatedDate         DATETIME NULL,
  UpdatedBy           INT NULL,
  FOREIGN KEY (PersonID) REFERENCES Persons (PersonID) ON DELETE CASCADE,
  FOREIGN KEY (StateNWCGID) REFERENCES Orgs (OrgID),
  FOREIGN KEY (OrgLevel1ID) REFERENCES Orgs (OrgID),
  FOREIGN KEY (OrgLevel2ID) REFERENCES Orgs (OrgID),
  FOREIGN KEY (OrgLevel3ID) REFERENCES Orgs (OrgID),
  FOREIGN KEY (OrgLevel4ID) REFERENCES Orgs (OrgID),
  FOREIGN KEY (OrgLevel5ID) REFERENCES Orgs (OrgID),
  FOREIGN KEY (HomeDispatchID) REFERENCES CodeReference (CodeID),
  FOREIGN KEY (ProviderUnitID) REFERENCES CodeReference (CodeID),
  FOREIGN KEY (HomeUnitID) REFERENCES CodeReference (CodeID),
  FOREIGN KEY (EmploymentStatusID) REFERENCES CodeReference (CodeID),
  FOREIGN KEY (TeamCrewID) REFERENCES CodeReference (CodeID),
  FOREIGN KEY (PrimaryJetPortID) REFERENCES CodeReference (CodeID),
  FOREIGN KEY (SecondaryJetPortID) REFERENCES CodeReference (CodeID),
  FOREIGN KEY (FitnessLevelID) REFERENCES CodeReference (CodeID),
  KEY IX_PersonDetails_Orgs (StateNWCGID, OrgLevel1ID, OrgLevel2ID, OrgLevel3ID, OrgLevel4ID, OrgLevel5ID)
);

-- IRWIN environments and credentials, and the log of the Hangfire runs.
CREATE TABLE IRWINEnvironments (
  EnvironmentID    INT AUTO_INCREMENT PRIMARY KEY,
  EnvironmentCode  VARCHAR(30)  NOT NULL UNIQUE,
  BaseUrl          VARCHAR(200) NOT NULL,
  IncidentPath     VARCHAR(200) NULL,
  ResourcePath     VARCHAR(200) NULL,
  TokenPath        VARCHAR(200) NULL,
  Incident         VARCHAR(50)  NULL,
  Person           VARCHAR(50)  NULL,
  Experience       VARCHAR(50)  NULL,
  Capability       VARCHAR(50)  NULL,
  CapabilityType   VARCHAR(50)  NULL,
  ResourceConflict VARCHAR(50)  NULL,
  SystemID         CHAR(36)     NULL
);

CREATE TABLE IRWINCredentials (
  EnvironmentID  INT NOT NULL PRIMARY KEY,
  Username       VARBINARY(4096) NULL,
  Password       VARBINARY(4096) NULL,
  CertificateKey VARBINARY(4096) NULL,
  FOREIGN KEY (EnvironmentID) REFERENCES IRWINEnvironments (EnvironmentID) ON DELETE CASCADE
);

CREATE TABLE HFLog (
  HFLogID             INT AUTO_INCREMENT PRIMARY KEY,
  HFJobName           VARCHAR(100) NOT NULL,
  HFJobID             INT NULL,
  IRWINArea           VARCHAR(50)  NULL,
  IRWINAction         VARCHAR(50)  NULL,
  Url                 VARCHAR(500) NULL,
  Payload             LONGTEXT     NULL,
  StartDateTime       DATETIME     NOT NULL DEFAULT CURRENT_TIMESTAMP,
  EndDateTime         DATETIME     NULL,
  TotalRecords        INT NOT NULL DEFAULT 0,
  TotalSuccessRecords INT NOT NULL DEFAULT 0,
  TotalErrorRecords   INT NOT NULL DEFAULT 0,
  Exception           TEXT NULL,
  StackTrace          TEXT NULL,
  KEY IX_HFLog_Start (StartDateTime)
);

CREATE TABLE PersonFiles (
  PersonFileID  INT AUTO_INCREMENT PRIMARY KEY,
  PersonID      INT NOT NULL,
  FolderID      INT NULL,
  FileName      VARCHAR(255) NOT NULL,
  MimeType      VARCHAR(100) NULL,
  FileContents  LONGBLOB NOT NULL,
  CreatedBy     INT NULL,
  CreatedDate   DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  CONSTRAINT FK_PersonFiles_Person FOREIGN KEY (PersonID) REFERENCES Persons (PersonID) ON DELETE CASCADE
);
