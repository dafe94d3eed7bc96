-- Fitness certifications (wfFitness): kept on PersonDetails, one row a person, FitnessID = PersonID.
DELIMITER //

CREATE PROCEDURE Fitnesses_Fetch(IN StateNWCGID VARCHAR(20), IN OrgLevel1ID VARCHAR(20), IN OrgLevel2ID VARCHAR(20),
                                 IN OrgLevel3ID VARCHAR(20), IN OrgLevel4ID VARCHAR(20), IN OrgLevel5ID VARCHAR(20))
BEGIN
  DECLARE v0 INT DEFAULT IFNULL(fnInt(StateNWCGID), 1);
  DECLARE v1 INT DEFAULT IFNULL(fnInt(OrgLevel1ID), 1);
  DECLARE v2 INT DEFAULT IFNULL(fnInt(OrgLevel2ID), 1);
  DECLARE v3 INT DEFAULT IFNULL(fnInt(OrgLevel3ID), 1);
  DECLARE v4 INT DEFAULT IFNULL(fnInt(OrgLevel4ID), 1);
  DECLARE v5 INT DEFAULT IFNULL(fnInt(OrgLevel5ID), 1);

  SELECT p.PersonID AS FitnessID, p.PersonID, p.LastName, p.FirstName, p.MiddleName, p.Tag,
         CONCAT(p.LastName, ', ', p.FirstName, ' ', IFNULL(p.MiddleName, '')) AS FullName,
         d.FitnessLevelID, fl.CodeAbbrev AS FitnessAbbr, fl.CodeValue AS FitnessLevel, fl.Sequence AS FitnessSequence,
         d.CertifierID, c.CertifierName, d.EffectiveDate, d.ExpirationDate, d.FitnessComments AS Comments
    FROM Persons p
    JOIN PersonDetails d ON d.PersonID = p.PersonID
    LEFT JOIN CodeReference fl ON fl.CodeID = d.FitnessLevelID
    LEFT JOIN Certifiers c ON c.CertifierID = d.CertifierID
   WHERE (v0 = 1 OR d.StateNWCGID = v0)
     AND (v1 = 1 OR d.OrgLevel1ID = v1)
     AND (v2 = 1 OR d.OrgLevel2ID = v2)
     AND (v3 = 1 OR d.OrgLevel3ID = v3)
     AND (v4 = 1 OR d.OrgLevel4ID = v4)
     AND (v5 = 1 OR d.OrgLevel5ID = v5)
   ORDER BY p.LastName, p.FirstName, p.MiddleName;
END//

CREATE PROCEDURE Fitness_Update(IN FitnessID VARCHAR(20), IN PersonID VARCHAR(20), IN FitnessLevelID VARCHAR(20),
                                IN CertifierID VARCHAR(20), IN EffectiveDate VARCHAR(50), IN ExpirationDate VARCHAR(50),
                                IN Comments VARCHAR(4000), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
BEGIN
  DECLARE vID INT DEFAULT IFNULL(fnInt(FitnessID), fnInt(PersonID));
  DECLARE vLevel INT DEFAULT fnInt(FitnessLevelID);
  DECLARE vNone TINYINT(1) DEFAULT (SELECT COUNT(*) FROM CodeReference c
                                     WHERE c.CodeID = vLevel AND c.CodeGroup = 'FitnessLevel' AND c.CodeValue = 'None');

  IF NOT EXISTS (SELECT 1 FROM PersonDetails d WHERE d.PersonID = vID) THEN
    SET RetValue = -1, RetMessage = 'Person not found.';
  ELSEIF NOT EXISTS (SELECT 1 FROM CodeReference c WHERE c.CodeID = vLevel AND c.CodeGroup = 'FitnessLevel') THEN
    SET RetValue = -1, RetMessage = 'Choose a fitness level.';
  ELSEIF TRIM(IFNULL(EffectiveDate, '')) <> '' AND fnDate(EffectiveDate) IS NULL THEN
    SET RetValue = -1, RetMessage = 'The effective date is not a date (mm/dd/yyyy).';
  ELSEIF TRIM(IFNULL(ExpirationDate, '')) <> '' AND fnDate(ExpirationDate) IS NULL THEN
    SET RetValue = -1, RetMessage = 'The expiration date is not a date (mm/dd/yyyy).';
  ELSEIF vNone = 0 AND (fnDate(EffectiveDate) IS NULL OR fnDate(ExpirationDate) IS NULL) THEN
    SET RetValue = -1, RetMessage = 'Enter the effective and expiration dates.';
  ELSEIF fnDate(ExpirationDate) < fnDate(EffectiveDate) THEN
    SET RetValue = -1, RetMessage = 'The expiration date is before the effective date.';
  ELSE
    UPDATE PersonDetails d
       SET d.FitnessLevelID = vLevel,
           d.CertifierID = IF(vNone = 1, NULL, fnInt(CertifierID)),
           d.EffectiveDate = IF(vNone = 1, NULL, fnDate(EffectiveDate)),
           d.ExpirationDate = IF(vNone = 1, NULL, fnDate(ExpirationDate)),
           d.FitnessComments = NULLIF(Comments, '')
     WHERE d.PersonID = vID;
    SET RetValue = 1, RetMessage = 'Fitness saved.';
  END IF;
END//

DELIMITER ;
