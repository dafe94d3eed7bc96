-- IRWIN environment and credentials lookups, and the Hangfire run log (dashboard: the last run of each job).
DELIMITER //

CREATE PROCEDURE IRWINEnvironment_Fetch(IN EnvironmentCode VARCHAR(30))
BEGIN
  SELECT e.EnvironmentID, e.EnvironmentCode, e.BaseUrl, e.IncidentPath, e.ResourcePath, e.TokenPath,
         e.Incident, e.Person, e.Experience, e.Capability, e.CapabilityType, e.ResourceConflict, e.SystemID
    FROM IRWINEnvironments e
   WHERE e.EnvironmentCode = TRIM(EnvironmentCode);
END//

CREATE PROCEDURE IRWINCredentials_Fetch(IN EnvironmentID VARCHAR(20))
BEGIN
  SELECT c.Username, c.Password, c.CertificateKey
    FROM IRWINCredentials c
   WHERE c.EnvironmentID = fnInt(EnvironmentID);
END//

CREATE PROCEDURE HFLog_Fetch(IN IsDashboard VARCHAR(20), IN StartDate VARCHAR(40), IN EndDate VARCHAR(40),
                             IN SearchText VARCHAR(200), IN ExcludeSuccess VARCHAR(20), IN HFJobName VARCHAR(100),
                             IN HFIRWINAction VARCHAR(50), IN HFIRWINArea VARCHAR(50), IN HFLogID VARCHAR(20))
BEGIN
  DECLARE vDashboard TINYINT(1) DEFAULT IFNULL(fnInt(IsDashboard), 0) = 1;
  DECLARE vStart DATETIME DEFAULT IFNULL(fnDate(StartDate), '2000-01-01');
  DECLARE vEnd DATETIME DEFAULT IFNULL(fnDate(EndDate), CURDATE() + INTERVAL 1 DAY);
  DECLARE vSearch VARCHAR(202) DEFAULT CONCAT('%', NULLIF(TRIM(SearchText), ''), '%');

  SELECT h.HFLogID, h.HFJobName AS JobName, h.StartDateTime, h.EndDateTime,
         TIMEDIFF(h.EndDateTime, h.StartDateTime) AS Duration,
         h.IRWINArea AS HFArea, h.IRWINAction AS HFAction,
         h.IRWINArea AS HFIRWINArea, h.IRWINAction AS HFIRWINAction,
         h.TotalRecords, h.TotalSuccessRecords, h.TotalErrorRecords,
         h.Url, h.Payload, h.Exception, h.StackTrace
    FROM HFLog h
   WHERE (vDashboard AND h.HFLogID IN (SELECT MAX(l.HFLogID) FROM HFLog l GROUP BY l.HFJobName))
      OR (NOT vDashboard
          AND h.StartDateTime >= vStart AND h.StartDateTime < vEnd
          AND (vSearch IS NULL OR h.HFJobName LIKE vSearch OR h.Url LIKE vSearch OR h.Exception LIKE vSearch)
          AND (IFNULL(fnBool(ExcludeSuccess), 0) = 0 OR h.TotalErrorRecords > 0)
          AND (NULLIF(HFJobName, '') IS NULL OR h.HFJobName = HFJobName)
          AND (NULLIF(HFIRWINAction, '') IS NULL OR h.IRWINAction = HFIRWINAction)
          AND (NULLIF(HFIRWINArea, '') IS NULL OR h.IRWINArea = HFIRWINArea)
          AND (fnInt(HFLogID) IS NULL OR h.HFLogID = fnInt(HFLogID)))
   ORDER BY h.StartDateTime DESC;
END//

DELIMITER ;
