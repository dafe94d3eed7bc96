-- Person lists filtered by the six org levels (1 = any); alert codes 'A' expired, 'W' warning.
DELIMITER //

CREATE PROCEDURE MyPersons_Fetch(IN StateNWCGID VARCHAR(20), IN OrgLevel1ID VARCHAR(20), IN OrgLevel2ID VARCHAR(20),
                                 IN OrgLevel3ID VARCHAR(20), IN OrgLevel4ID VARCHAR(20), IN OrgLevel5ID VARCHAR(20))
BEGIN
  DECLARE v0 INT DEFAULT IFNULL(fnInt(StateNWCGID), 1);
  DECLARE v1 INT DEFAULT IFNULL(fnInt(OrgLevel1ID), 1);
  DECLARE v2 INT DEFAULT IFNULL(fnInt(OrgLevel2ID), 1);
  DECLARE v3 INT DEFAULT IFNULL(fnInt(OrgLevel3ID), 1);
  DECLARE v4 INT DEFAULT IFNULL(fnInt(OrgLevel4ID), 1);
  DECLARE v5 INT DEFAULT IFNULL(fnInt(OrgLevel5ID), 1);
  DECLARE vFitWarn INT DEFAULT IFNULL((SELECT fnInt(PropertyValue) FROM IqsProperties
                                        WHERE PropertyName = 'FitExpWarningMM'), 0);
  DECLARE vQualWarn INT DEFAULT IFNULL((SELECT fnInt(PropertyValue) FROM IqsProperties
                                         WHERE PropertyName = 'QualExpWarningMM'), 0);
  DECLARE vRTWarn INT DEFAULT IFNULL((SELECT fnInt(PropertyValue) FROM IqsProperties
                                       WHERE PropertyName = 'RTExpWarningMM'), 0);
  DECLARE vAnnualRTWarn INT DEFAULT IFNULL((SELECT fnInt(PropertyValue) FROM IqsProperties
                                             WHERE PropertyName = 'AnnualRTExpWarningMM'), 0);

  SELECT p.PersonID, p.LastName, p.FirstName, p.MiddleName, p.Tag,
         p.IsRossPerson, p.IsIRWINActive, p.IsQuarantined, p.IsErrorPR, p.QualsUpdatedDate,
         d.StateNWCGID, o0.Abbreviation AS NWCGAbbr,
         d.OrgLevel1ID, o1.Abbreviation AS Org1Abbr,
         d.OrgLevel2ID, o2.Abbreviation AS Org2Abbr,
         d.OrgLevel3ID, o3.Abbreviation AS Org3Abbr,
         d.OrgLevel4ID, o4.Abbreviation AS Org4Abbr,
         d.OrgLevel5ID, o5.Abbreviation AS Org5Abbr,
         d.TeamCrewID, tc.CodeValue AS TeamCrew,
         d.FitnessLevelID, fl.CodeAbbrev AS FitnessAbbr, fl.CodeValue AS FitnessLevel, d.ExpirationDate,
         d.JobTitle, d.Email, d.WorkPhone1, d.CellPhone,
         CASE WHEN d.ExpirationDate IS NULL OR fl.CodeValue IS NULL OR fl.CodeValue = 'None' THEN ''
              WHEN d.ExpirationDate <= CURDATE() THEN 'A'
              WHEN d.ExpirationDate <= CURDATE() + INTERVAL vFitWarn MONTH THEN 'W'
              ELSE '' END AS AlertF,
         IFNULL(ELT(rt.AlertLevel, 'W', 'A'), '') AS AlertRT,
         CASE WHEN qx.ExpirationDate IS NULL THEN ''
              WHEN qx.ExpirationDate <= CURDATE() THEN 'A'
              WHEN qx.ExpirationDate <= CURDATE() + INTERVAL vQualWarn MONTH THEN 'W'
              ELSE '' END AS AlertQ
    FROM Persons p
    JOIN PersonDetails d ON d.PersonID = p.PersonID
    JOIN Orgs o0 ON o0.OrgID = d.StateNWCGID
    JOIN Orgs o1 ON o1.OrgID = d.OrgLevel1ID
    JOIN Orgs o2 ON o2.OrgID = d.OrgLevel2ID
    JOIN Orgs o3 ON o3.OrgID = d.OrgLevel3ID
    JOIN Orgs o4 ON o4.OrgID = d.OrgLevel4ID
    JOIN Orgs o5 ON o5.OrgID = d.OrgLevel5ID
    LEFT JOIN CodeReference tc ON tc.CodeID = d.TeamCrewID
    LEFT JOIN CodeReference fl ON fl.CodeID = d.FitnessLevelID
    -- Each refresher course falls due its period after the person's last completion of it (warning: the
    -- annual period for periods under 20 months, else the refresher one); 2 expired, 1 warning.
    LEFT JOIN (SELECT r.PersonID, MAX(CASE WHEN r.DueDate <= CURDATE() THEN 2
                                           WHEN r.DueDate <= CURDATE() + INTERVAL IF(r.RefresherPeriod < 20, vAnnualRTWarn, vRTWarn) MONTH THEN 1
                                           ELSE 0 END) AS AlertLevel
                 FROM (SELECT tr.PersonID, c.RefresherPeriod, MAX(tr.CompletedDate) + INTERVAL c.RefresherPeriod MONTH AS DueDate
                         FROM Training tr JOIN Courses c ON c.CourseID = tr.CourseID AND c.IsRefresher = 1
                        WHERE tr.CompletedDate IS NOT NULL
                        GROUP BY tr.PersonID, c.CourseID, c.RefresherPeriod) r
                GROUP BY r.PersonID) rt ON rt.PersonID = p.PersonID
    -- The person's first qualification to expire.
    LEFT JOIN (SELECT q.PersonID, MIN(q.ExpirationDate) AS ExpirationDate FROM Qualifications q GROUP BY q.PersonID) qx
           ON qx.PersonID = p.PersonID
   WHERE (v0 = 1 OR d.StateNWCGID = v0)
     AND (v1 = 1 OR d.OrgLevel1ID = v1)
     AND (v2 = 1 OR d.OrgLevel2ID = v2)
     AND (v3 = 1 OR d.OrgLevel3ID = v3)
     AND (v4 = 1 OR d.OrgLevel4ID = v4)
     AND (v5 = 1 OR d.OrgLevel5ID = v5)
   ORDER BY p.LastName, p.FirstName, p.MiddleName;
END//

DELIMITER ;
