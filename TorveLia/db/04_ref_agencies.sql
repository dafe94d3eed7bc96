-- Reference lists: agencies, certifiers, task-book issuers, duty stations and training locations.
CREATE TABLE Agencies (
  AgencyID   INT AUTO_INCREMENT PRIMARY KEY,
  AgencyName VARCHAR(100) NOT NULL UNIQUE,
  IsActive   TINYINT(1) NOT NULL DEFAULT 1,
  Comments   VARCHAR(500) NULL
);

CREATE TABLE Certifiers (
  CertifierID   INT AUTO_INCREMENT PRIMARY KEY,
  CertifierName VARCHAR(100) NOT NULL UNIQUE,
  InactiveDate  DATETIME NULL,
  Comments      VARCHAR(500) NULL
);

CREATE TABLE Issuers (
  IssuerID     INT AUTO_INCREMENT PRIMARY KEY,
  IssuerName   VARCHAR(100) NOT NULL UNIQUE,
  InactiveDate DATETIME NULL,
  Comments     VARCHAR(500) NULL
);

CREATE TABLE Stations (
  StationID    INT AUTO_INCREMENT PRIMARY KEY,
  StationName  VARCHAR(100) NOT NULL UNIQUE,
  AddressLine1 VARCHAR(100) NULL,
  AddressLine2 VARCHAR(100) NULL,
  City         VARCHAR(50) NULL,
  State        VARCHAR(30) NULL,
  PostalCode   VARCHAR(20) NULL
);

CREATE TABLE TrainingLocations (
  LocationID          INT AUTO_INCREMENT PRIMARY KEY,
  FacilityName        VARCHAR(100) NOT NULL UNIQUE,
  Address             VARCHAR(200) NULL,
  AgencyID            INT NULL,
  FacilityInformation VARCHAR(500) NULL,
  ContactName         VARCHAR(100) NULL,
  ContactPhone        VARCHAR(30) NULL,
  ContactFax          VARCHAR(30) NULL,
  ContactEmail        VARCHAR(100) NULL,
  CONSTRAINT FK_TrainingLocations_Agency FOREIGN KEY (AgencyID) REFERENCES Agencies (AgencyID)
);

DELIMITER //

-- Agencies: FETCH, UPDATE (AgencyID 0 adds; the name is required and unique), DELETE (refused while in use).
CREATE PROCEDURE Agencies_Fetch()
BEGIN
  SELECT a.AgencyID, a.AgencyName, a.IsActive, a.Comments FROM Agencies a ORDER BY a.AgencyName;
END//

CREATE PROCEDURE Agencies_Update(IN AgencyID VARCHAR(20), IN AgencyName VARCHAR(200), IN InactiveDate VARCHAR(50),
                                 IN Comments VARCHAR(4000), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
BEGIN
  DECLARE vID INT DEFAULT IFNULL(fnInt(AgencyID), 0);
  DECLARE vName VARCHAR(200) DEFAULT TRIM(IFNULL(AgencyName, ''));

  IF vName = '' THEN
    SET RetValue = -1, RetMessage = 'Enter the agency name.';
  ELSEIF vID <> 0 AND NOT EXISTS (SELECT 1 FROM Agencies a WHERE a.AgencyID = vID) THEN
    SET RetValue = -1, RetMessage = 'Agency not found.';
  ELSEIF EXISTS (SELECT 1 FROM Agencies a WHERE a.AgencyName = vName AND a.AgencyID <> vID) THEN
    SET RetValue = -1, RetMessage = CONCAT('An agency named ', vName, ' already exists.');
  ELSEIF vID = 0 THEN
    INSERT INTO Agencies (AgencyName, IsActive, Comments) VALUES (vName, IFNULL(fnBool(InactiveDate), 1), NULLIF(Comments, ''));
    SET RetValue = LAST_INSERT_ID(), RetMessage = 'Agency added.';
  ELSE
    UPDATE Agencies a SET a.AgencyName = vName, a.IsActive = IFNULL(fnBool(InactiveDate), a.IsActive),
           a.Comments = NULLIF(Comments, '')
     WHERE a.AgencyID = vID;
    SET RetValue = 1, RetMessage = 'Agency saved.';
  END IF;
END//

CREATE PROCEDURE Agencies_Delete(IN AgencyID VARCHAR(20), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
BEGIN
  DECLARE vID INT DEFAULT fnInt(AgencyID);
  DECLARE EXIT HANDLER FOR 1451 SET RetValue = -1, RetMessage = 'This agency is in use and cannot be deleted.';

  DELETE FROM Agencies WHERE Agencies.AgencyID = vID;
  IF ROW_COUNT() = 0 THEN
    SET RetValue = -1, RetMessage = 'Agency not found.';
  ELSE
    SET RetValue = 1, RetMessage = 'Agency deleted.';
  END IF;
END//

-- Certifiers: FETCH, UPDATE (name required and unique), DELETE (refused while a person's fitness names it).
CREATE PROCEDURE Certifiers_Fetch()
BEGIN
  SELECT c.CertifierID, c.CertifierName, c.InactiveDate, c.Comments FROM Certifiers c ORDER BY c.CertifierName;
END//

CREATE PROCEDURE Certifiers_Update(IN CertifierID VARCHAR(20), IN CertifierName VARCHAR(200), IN InactiveDate VARCHAR(50),
                                   IN Comments VARCHAR(4000), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
BEGIN
  DECLARE vID INT DEFAULT IFNULL(fnInt(CertifierID), 0);
  DECLARE vName VARCHAR(200) DEFAULT TRIM(IFNULL(CertifierName, ''));

  IF vName = '' THEN
    SET RetValue = -1, RetMessage = 'Enter the certifier name.';
  ELSEIF TRIM(IFNULL(InactiveDate, '')) <> '' AND fnDate(InactiveDate) IS NULL THEN
    SET RetValue = -1, RetMessage = 'The inactive date is not a date (mm/dd/yyyy).';
  ELSEIF vID <> 0 AND NOT EXISTS (SELECT 1 FROM Certifiers c WHERE c.CertifierID = vID) THEN
    SET RetValue = -1, RetMessage = 'Certifier not found.';
  ELSEIF EXISTS (SELECT 1 FROM Certifiers c WHERE c.CertifierName = vName AND c.CertifierID <> vID) THEN
    SET RetValue = -1, RetMessage = CONCAT('A certifier named ', vName, ' already exists.');
  ELSEIF vID = 0 THEN
    INSERT INTO Certifiers (CertifierName, InactiveDate, Comments) VALUES (vName, fnDate(InactiveDate), NULLIF(Comments, ''));
    SET RetValue = LAST_INSERT_ID(), RetMessage = 'Certifier added.';
  ELSE
    UPDATE Certifiers c SET c.CertifierName = vName, c.InactiveDate = fnDate(InactiveDate), c.Comments = NULLIF(Comments, '')
     WHERE c.CertifierID = vID;
    SET RetValue = 1, RetMessage = 'Certifier saved.';
  END IF;
END//

CREATE PROCEDURE Certifiers_Delete(IN CertifierID VARCHAR(20), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
BEGIN
  DECLARE vID INT DEFAULT fnInt(CertifierID);
  DECLARE EXIT HANDLER FOR 1451 SET RetValue = -1, RetMessage = 'This certifier is in use and cannot be deleted.';

  IF EXISTS (SELECT 1 FROM PersonDetails d WHERE d.CertifierID = vID) THEN
    SET RetValue = -1, RetMessage = 'This certifier is in use and cannot be deleted.';
  ELSE
    DELETE FROM Certifiers WHERE Certifiers.CertifierID = vID;
    IF ROW_COUNT() = 0 THEN
      SET RetValue = -1, RetMessage = 'Certifier not found.';
    ELSE
      SET RetValue = 1, RetMessage = 'Certifier deleted.';
    END IF;
  END IF;
END//

-- Issuers: FETCH, UPDATE (name required and unique), DELETE (refused while in use).
CREATE PROCEDURE Issuers_Fetch()
BEGIN
  SELECT i.IssuerID, i.IssuerName, i.InactiveDate, i.Comments FROM Issuers i ORDER BY i.IssuerName;
END//

CREATE PROCEDURE Issuers_Update(IN IssuerID VARCHAR(20), IN IssuerName VARCHAR(200), IN InactiveDate VARCHAR(50),
                                IN Comments VARCHAR(4000), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
BEGIN
  DECLARE vID INT DEFAULT IFNULL(fnInt(IssuerID), 0);
  DECLARE vName VARCHAR(200) DEFAULT TRIM(IFNULL(IssuerName, ''));

  IF vName = '' THEN
    SET RetValue = -1, RetMessage = 'Enter the issuer name.';
  ELSEIF TRIM(IFNULL(InactiveDate, '')) <> '' AND fnDate(InactiveDate) IS NULL THEN
    SET RetValue = -1, RetMessage = 'The inactive date is not a date (mm/dd/yyyy).';
  ELSEIF vID <> 0 AND NOT EXISTS (SELECT 1 FROM Issuers i WHERE i.IssuerID = vID) THEN
    SET RetValue = -1, RetMessage = 'Issuer not found.';
  ELSEIF EXISTS (SELECT 1 FROM Issuers i WHERE i.IssuerName = vName AND i.IssuerID <> vID) THEN
    SET RetValue = -1, RetMessage = CONCAT('An issuer named ', vName, ' already exists.');
  ELSEIF vID = 0 THEN
    INSERT INTO Issuers (IssuerName, InactiveDate, Comments) VALUES (vName, fnDate(InactiveDate), NULLIF(Comments, ''));
    SET RetValue = LAST_INSERT_ID(), RetMessage = 'Issuer added.';
  ELSE
    UPDATE Issuers i SET i.IssuerName = vName, i.InactiveDate = fnDate(InactiveDate), i.Comments = NULLIF(Comments, '')
     WHERE i.IssuerID = vID;
    SET RetValue = 1, RetMessage = 'Issuer saved.';
  END IF;
END//

CREATE PROCEDURE Issuers_Delete(IN IssuerID VARCHAR(20), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
BEGIN
  DECLARE vID INT DEFAULT fnInt(IssuerID);
  DECLARE EXIT HANDLER FOR 1451 SET RetValue = -1, RetMessage = 'This issuer is in use and cannot be deleted.';

  DELETE FROM Issuers WHERE Issuers.IssuerID = vID;
  IF ROW_COUNT() = 0 THEN
    SET RetValue = -1, RetMessage = 'Issuer not found.';
  ELSE
    SET RetValue = 1, RetMessage = 'Issuer deleted.';
  END IF;
END//

-- Stations: FETCH, UPDATE (name required and unique), DELETE (refused while a person is stationed there).
CREATE PROCEDURE Stations_Fetch()
BEGIN
  SELECT s.StationID, s.StationName, s.AddressLine1, s.AddressLine2, s.City, s.State, s.PostalCode
    FROM Stations s ORDER BY s.StationName;
END//

CREATE PROCEDURE Stations_Update(IN StationID VARCHAR(20), IN StationName VARCHAR(200), IN AddressLine1 VARCHAR(200),
                                 IN AddressLine2 VARCHAR(200), IN City VARCHAR(100), IN State VARCHAR(50),
                                 IN PostalCode VARCHAR(50), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
BEGIN
  DECLARE vID INT DEFAULT IFNULL(fnInt(StationID), 0);
  DECLARE vName VARCHAR(200) DEFAULT TRIM(IFNULL(StationName, ''));

  IF vName = '' THEN
    SET RetValue = -1, RetMessage = 'Enter the station name.';
  ELSEIF vID <> 0 AND NOT EXISTS (SELECT 1 FROM Stations s WHERE s.StationID = vID) THEN
    SET RetValue = -1, RetMessage = 'Station not found.';
  ELSEIF EXISTS (SELECT 1 FROM Stations s WHERE s.StationName = vName AND s.StationID <> vID) THEN
    SET RetValue = -1, RetMessage = CONCAT('A station named ', vName, ' already exists.');
  ELSEIF vID = 0 THEN
    INSERT INTO Stations (StationName, AddressLine1, AddressLine2, City, State, PostalCode)
    VALUES (vName, NULLIF(AddressLine1, ''), NULLIF(AddressLine2, ''), NULLIF(City, ''), NULLIF(State, ''), NULLIF(PostalCode, ''));
    SET RetValue = LAST_INSERT_ID(), RetMessage = 'Station added.';
  ELSE
    UPDATE Stations s
       SET s.StationName = vName, s.AddressLine1 = NULLIF(AddressLine1, ''), s.AddressLine2 = NULLIF(AddressLine2, ''),
           s.City = NULLIF(City, ''), s.State = NULLIF(State, ''), s.PostalCode = NULLIF(PostalCode, '')
     WHERE s.StationID = vID;
    SET RetValue = 1, RetMessage = 'Station saved.';
  END IF;
END//

CREATE PROCEDURE Stations_Delete(IN StationID VARCHAR(20), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
BEGIN
  DECLARE vID INT DEFAULT fnInt(StationID);
  DECLARE EXIT HANDLER FOR 1451 SET RetValue = -1, RetMessage = 'This station is in use and cannot be deleted.';

  IF EXISTS (SELECT 1 FROM PersonDetails d WHERE d.StationID = vID) THEN
    SET RetValue = -1, RetMessage = 'This station is in use and cannot be deleted.';
  ELSE
    DELETE FROM Stations WHERE Stations.StationID = vID;
    IF ROW_COUNT() = 0 THEN
      SET RetValue = -1, RetMessage = 'Station not found.';
    ELSE
      SET RetValue = 1, RetMessage = 'Station deleted.';
    END IF;
  END IF;
END//

-- Training locations: FETCH (with the agency's name), UPDATE (facility name required and unique), DELETE.
CREATE PROCEDURE TrainingLocations_Fetch()
BEGIN
  SELECT l.LocationID, l.FacilityName, l.Address, l.AgencyID, a.AgencyName, l.FacilityInformation,
         l.ContactName, l.ContactPhone, l.ContactFax, l.ContactEmail
    FROM TrainingLocations l LEFT JOIN Agencies a ON a.AgencyID = l.AgencyID
   ORDER BY l.FacilityName;
END//

CREATE PROCEDURE TrainingLocations_Update(IN LocationID VARCHAR(20), IN FacilityName VARCHAR(200), IN Address VARCHAR(400),
                                          IN AgencyID VARCHAR(20), IN FacilityInformation VARCHAR(4000),
                                          IN ContactName VARCHAR(200), IN ContactPhone VARCHAR(60), IN ContactFax VARCHAR(60),
                                          IN ContactEmail VARCHAR(200), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
BEGIN
  DECLARE vID INT DEFAULT IFNULL(fnInt(LocationID), 0);
  DECLARE vName VARCHAR(200) DEFAULT TRIM(IFNULL(FacilityName, ''));
  DECLARE vAgency INT DEFAULT fnInt(AgencyID);

  IF vName = '' THEN
    SET RetValue = -1, RetMessage = 'Enter the facility name.';
  ELSEIF vAgency IS NOT NULL AND NOT EXISTS (SELECT 1 FROM Agencies a WHERE a.AgencyID = vAgency) THEN
    SET RetValue = -1, RetMessage = 'Agency not found.';
  ELSEIF vID <> 0 AND NOT EXISTS (SELECT 1 FROM TrainingLocations l WHERE l.LocationID = vID) THEN
    SET RetValue = -1, RetMessage = 'Training location not found.';
  ELSEIF EXISTS (SELECT 1 FROM TrainingLocations l WHERE l.FacilityName = vName AND l.LocationID <> vID) THEN
    SET RetValue = -1, RetMessage = CONCAT('A training location named ', vName, ' already exists.');
  ELSEIF vID = 0 THEN
    INSERT INTO TrainingLocations (FacilityName, Address, AgencyID, FacilityInformation, ContactName, ContactPhone,
                                   ContactFax, ContactEmail)
    VALUES (vName, NULLIF(Address, ''), vAgency, NULLIF(FacilityInformation, ''), NULLIF(ContactName, ''),
            NULLIF(ContactPhone, ''), NULLIF(ContactFax, ''), NULLIF(ContactEmail, ''));
    SET RetValue = LAST_INSERT_ID(), RetMessage = 'Training location added.';
  ELSE
    UPDATE TrainingLocations l
       SET l.FacilityName = vName, l.Address = NULLIF(Address, ''), l.AgencyID = vAgency,
           l.FacilityInformation = NULLIF(FacilityInformation, ''), l.ContactName = NULLIF(ContactName, ''),
           l.ContactPhone = NULLIF(ContactPhone, ''), l.ContactFax = NULLIF(ContactFax, ''),
           l.ContactEmail = NULLIF(ContactEmail, '')
     WHERE l.LocationID = vID;
    SET RetValue = 1, RetMessage = 'Training location saved.';
  END IF;
END//

CREATE PROCEDURE TrainingLocations_Delete(IN LocationID VARCHAR(20), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
BEGIN
  DECLARE vID INT DEFAULT fnInt(LocationID);
  DECLARE EXIT HANDLER FOR 1451 SET RetValue = -1, RetMessage = 'This training location is in use and cannot be deleted.';

  DELETE FROM TrainingLocations WHERE TrainingLocations.LocationID = vID;
  IF ROW_COUNT() = 0 THEN
    SET RetValue = -1, RetMessage = 'Training location not found.';
  ELSE
    SET RetValue = 1, RetMessage = 'Training location deleted.';
  END IF;
END//

DELIMITER ;

INSERT INTO Agencies (AgencyName, Comments) VALUES
  ('Northwestern Land Office', 'State land agency'), ('Boise District', NULL), ('Valley Fire Department', 'Mutual aid');

INSERT INTO Certifiers (CertifierName, InactiveDate, Comments) VALUES
  ('Northwest Training Center', NULL, NULL), ('State Fire Marshal', NULL, 'Fitness and qualifications'),
  ('Old Regional Board', '2020-06-30', 'Replaced by the training center');

INSERT INTO Issuers (IssuerName, InactiveDate, Comments) VALUES
  ('Northwest Training Center', NULL, NULL), ('Boise District Training Officer', NULL, 'Task books of the district');

INSERT INTO Stations (StationName, AddressLine1, AddressLine2, City, State, PostalCode) VALUES
  ('Missoula Station 1', '100 Main Street', NULL, 'Missoula', 'MT', '59801'),
  ('Boise Station 4', '4 Airport Way', 'Hangar 2', 'Boise', 'ID', '83705');

INSERT INTO TrainingLocations (FacilityName, Address, AgencyID, FacilityInformation, ContactName, ContactPhone, ContactFax, ContactEmail)
VALUES
  ('Missoula Training Center', '200 Fire Lane, Missoula, MT', 1, 'Classroom for 40, field area', 'Pat Lee', '406-555-0100', NULL, 'training@example.org'),
  ('Boise Fire Academy', '12 Academy Road, Boise, ID', 2, NULL, 'Sam Ortiz', '208-555-0142', '208-555-0143', NULL);
