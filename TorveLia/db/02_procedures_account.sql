-- Accounts: log-in, passwords, user maintenance (LORNEVO User, LoginUser, ChangePass, ResetPassword, ClearSession) and the Users list.
DELIMITER //

CREATE FUNCTION fnPasswordExpiry() RETURNS DATETIME NOT DETERMINISTIC READS SQL DATA
  RETURN NOW() + INTERVAL COALESCE((SELECT fnInt(PropertyValue) FROM IqsProperties
                                     WHERE PropertyName = 'PasswordDuration'), 90) DAY//

CREATE PROCEDURE LoginUser_Fetch(IN sUserName VARCHAR(100), IN sPassword VARCHAR(255))
BEGIN
  DECLARE vUserID INT;
  DECLARE vMatch TINYINT(1) DEFAULT 0;

  SET vUserID = (SELECT UserID FROM Users WHERE UserName = TRIM(sUserName) AND Deleted = 0);
  IF vUserID IS NOT NULL THEN
    SET vMatch = EXISTS (SELECT 1 FROM Users
                          WHERE UserID = vUserID AND Password = sPassword COLLATE utf8mb4_bin);
    IF vMatch THEN
      UPDATE Users SET FailedAttempts = 0, LastLoginDate = NOW() WHERE UserID = vUserID AND Locked = 0;
    ELSE
      UPDATE Users SET Locked = IF(FailedAttempts + 1 >= 5, 1, Locked), FailedAttempts = FailedAttempts + 1
       WHERE UserID = vUserID;
    END IF;
  END IF;

  IF vMatch THEN
    SELECT 1 AS RecCount, u.UserID,
           IF(u.Locked, 'true', 'false') AS Locked,
           IF(u.PasswordReset, 'true', 'false') AS PasswordReset,
           DATE_FORMAT(u.PasswordExpires, '%Y-%m-%dT%H:%i:%s') AS PasswordExpires,
           r.RoleName,
           COALESCE(NULLIF(u.Name, ''), u.UserName) AS Name,
           IF(u.Auditor, 'true', 'false') AS Auditor,
           u.EmailAddress
      FROM Users u JOIN Roles r ON r.RoleID = u.RoleID
     WHERE u.UserID = vUserID;
  ELSE
    SELECT 0 AS RecCount;
  END IF;

  SELECT q.JobID
    FROM QLAGroupJobs q JOIN Users u ON u.QLAGroupID = q.QLAGroupID
   WHERE u.UserID = vUserID AND vMatch = 1
   ORDER BY q.JobID;
END//

CREATE PROCEDURE ChangePass_Update(IN nUserID VARCHAR(20), IN sOldPassword VARCHAR(255), IN sNewPassword VARCHAR(255),
                                   OUT RetValue INT, OUT RetMessage VARCHAR(4000))
BEGIN
  DECLARE vUserID INT DEFAULT fnInt(nUserID);

  IF NOT EXISTS (SELECT 1 FROM Users WHERE UserID = vUserID AND Deleted = 0) THEN
    SET RetValue = -1, RetMessage = 'User not found.';
  ELSEIF NOT EXISTS (SELECT 1 FROM Users WHERE UserID = vUserID AND Password = sOldPassword COLLATE utf8mb4_bin) THEN
    SET RetValue = -1, RetMessage = 'Old password is incorrect.';
  ELSEIF IFNULL(sNewPassword, '') = '' THEN
    SET RetValue = -1, RetMessage = 'A new password is required.';
  ELSEIF sNewPassword = sOldPassword COLLATE utf8mb4_bin THEN
    SET RetValue = -1, RetMessage = 'The new password must differ from the old password.';
  ELSE
    UPDATE Users
       SET Password = sNewPassword, PasswordReset = 0, PasswordExpires = fnPasswordExpiry(),
           FailedAttempts = 0, UpdatedDate = NOW(), UpdatedBy = vUserID
     WHERE UserID = vUserID;
    SET RetValue = 1, RetMessage = 'Password changed.';
  END IF;
END//

CREATE PROCEDURE ResetPassword_Update(IN nUserID VARCHAR(20), IN sPassword VARCHAR(255))
BEGIN
  UPDATE Users
     SET Password = sPassword, PasswordReset = 0, PasswordExpires = fnPasswordExpiry(),
         FailedAttempts = 0, UpdatedDate = NOW(), UpdatedBy = UserID
   WHERE UserID = fnInt(nUserID) AND Deleted = 0 AND IFNULL(sPassword, '') <> '';
END//

CREATE PROCEDURE ClearSession_Delete()
BEGIN
END//

CREATE PROCEDURE Users_Fetch()
BEGIN
  SELECT u.UserID, u.UserName, u.Name, u.FirstName, u.LastName, u.RoleID, r.RoleName,
         u.ContactPhone, u.EmailAddress
    FROM Users u JOIN Roles r ON r.RoleID = u.RoleID
   WHERE u.Deleted = 0
   ORDER BY u.LastName, u.FirstName, u.UserName;
END//

CREATE PROCEDURE User_Fetch(IN DeletedUsers VARCHAR(20))
BEGIN
  SELECT u.UserID, u.UserName, u.FirstName, u.LastName, u.Name, u.EmailAddress, u.ContactPhone,
         u.RoleID, r.RoleName, u.QLAGroupID, g.GroupName, u.Locked, u.FailedAttempts, u.PasswordReset,
         u.PasswordExpires, u.Auditor, u.LastLoginDate, u.Deleted, u.DeletedDate, u.DeletedBy,
         d.Name AS DeletedByName, u.CreatedDate, u.UpdatedDate, u.UpdatedBy
    FROM Users u
    JOIN Roles r ON r.RoleID = u.RoleID
    LEFT JOIN QLAGroups g ON g.QLAGroupID = u.QLAGroupID
    LEFT JOIN Users d ON d.UserID = u.DeletedBy
   WHERE u.Deleted = IFNULL(fnBool(DeletedUsers), 0)
   ORDER BY u.LastName, u.FirstName, u.UserName;
END//

CREATE PROCEDURE User_Insert(IN ptxtXMLIn TEXT, OUT RetValue INT, OUT RetMessage VARCHAR(4000))
BEGIN
  DECLARE vUserName VARCHAR(100) DEFAULT TRIM(fnXml(ptxtXMLIn, '/User/UserName'));
  DECLARE vPassword VARCHAR(255) DEFAULT fnXml(ptxtXMLIn, '/User/Password');
  DECLARE vRoleID INT DEFAULT fnInt(fnXml(ptxtXMLIn, '/User/RoleID'));
  DECLARE vQLAGroupID INT DEFAULT fnInt(fnXml(ptxtXMLIn, '/User/QLAGroupID'));

  IF IFNULL(vUserName, '') = '' THEN
    SET RetValue = -1, RetMessage = 'A user name is required.';
  ELSEIF IFNULL(vPassword, '') = '' THEN
    SET RetValue = -1, RetMessage = 'A password is required.';
  ELSEIF NOT EXISTS (SELECT 1 FROM Roles WHERE RoleID = vRoleID) THEN
    SET RetValue = -1, RetMessage = 'Choose a valid role.';
  ELSEIF vQLAGroupID IS NOT NULL AND NOT EXISTS (SELECT 1 FROM QLAGroups WHERE QLAGroupID = vQLAGroupID) THEN
    SET RetValue = -1, RetMessage = 'Choose a valid QLA group.';
  ELSEIF EXISTS (SELECT 1 FROM Users WHERE UserName = vUserName) THEN
    SET RetValue = -1, RetMessage = 'A user with that user name already exists.';
  ELSE
    INSERT INTO Users (UserName, Password, FirstName, LastName, EmailAddress, ContactPhone, RoleID, QLAGroupID,
                       Locked, PasswordReset, PasswordExpires, Auditor)
    VALUES (vUserName, vPassword,
            NULLIF(fnXml(ptxtXMLIn, '/User/FirstName'), ''),
            NULLIF(fnXml(ptxtXMLIn, '/User/LastName'), ''),
            NULLIF(fnXml(ptxtXMLIn, '/User/EmailAddress'), ''),
            NULLIF(fnXml(ptxtXMLIn, '/User/ContactPhone'), ''),
            vRoleID, vQLAGroupID,
            COALESCE(fnBool(fnXml(ptxtXMLIn, '/User/Locked')), 0),
            COALESCE(fnBool(fnXml(ptxtXMLIn, '/User/PasswordReset')), 1),
            COALESCE(fnDate(fnXml(ptxtXMLIn, '/User/PasswordExpires')), fnPasswordExpiry()),
            COALESCE(fnBool(fnXml(ptxtXMLIn, '/User/Auditor')), 0));
    SET RetValue = LAST_INSERT_ID(), RetMessage = 'User added.';
  END IF;
END//

CREATE PROCEDURE User_Update(IN ptxtXMLIn TEXT, IN nUserID VARCHAR(20), OUT RetValue INT, OUT RetMessage VARCHAR(4000))
BEGIN
  DECLARE vUserID INT DEFAULT fnInt(nUserID);
  DECLARE vUserName VARCHAR(100) DEFAULT TRIM(fnXml(ptxtXMLIn, '/User/UserName'));
  DECLARE vPassword VARCHAR(255) DEFAULT fnXml(ptxtXMLIn, '/User/Password');
  DECLARE vFirstName VARCHAR(50) DEFAULT fnXml(ptxtXMLIn, '/User/FirstName');
  DECLARE vLastName VARCHAR(50) DEFAULT fnXml(ptxtXMLIn, '/User/LastName');
  DECLARE vEmailAddress VARCHAR(100) DEFAULT fnXml(ptxtXMLIn, '/User/EmailAddress');
  DECLARE vContactPhone VARCHAR(30) DEFAULT fnXml(ptxtXMLIn, '/User/ContactPhone');
  DECLARE vRoleID INT DEFAULT fnInt(fnXml(ptxtXMLIn, '/User/RoleID'));
  DECLARE vQLAGroup VARCHAR(20) DEFAULT fnXml(ptxtXMLIn, '/User/QLAGroupID');
  DECLARE vLocked TINYINT(1) DEFAULT fnBool(fnXml(ptxtXMLIn, '/User/Locked'));
  DECLARE vPasswordReset TINYINT(1) DEFAULT fnBool(fnXml(ptxtXMLIn, '/User/PasswordReset'));
  DECLARE vPasswordExpires DATETIME DEFAULT fnDate(fnXml(ptxtXMLIn, '/User/PasswordExpires'));
  DECLARE vAuditor TINYINT(1) DEFAULT fnBool(fnXml(ptxtXMLIn, '/User/Auditor'));

  IF NOT EXISTS (SELECT 1 FROM Users WHERE UserID = vUserID) THEN
    SET RetValue = -1, RetMessage = 'User not found.';
  ELSEIF vUserName = '' THEN
    SET RetValue = -1, RetMessage = 'A user name is required.';
  ELSEIF EXISTS (SELECT 1 FROM Users WHERE UserName = vUserName AND UserID <> vUserID) THEN
    SET RetValue = -1, RetMessage = 'A user with that user name already exists.';
  ELSEIF fnXml(ptxtXMLIn, '/User/RoleID') IS NOT NULL AND NOT EXISTS (SELECT 1 FROM Roles WHERE RoleID = vRoleID) THEN
    SET RetValue = -1, RetMessage = 'Choose a valid role.';
  ELSEIF fnInt(vQLAGroup) IS NOT NULL AND NOT EXISTS (SELECT 1 FROM QLAGroups WHERE QLAGroupID = fnInt(vQLAGroup)) THEN
    SET RetValue = -1, RetMessage = 'Choose a valid QLA group.';
  ELSE
    UPDATE Users
       SET UserName        = COALESCE(vUserName, UserName),
           Password        = COALESCE(NULLIF(vPassword, ''), Password),
           FirstName       = IF(vFirstName IS NULL, FirstName, NULLIF(vFirstName, '')),
           LastName        = IF(vLastName IS NULL, LastName, NULLIF(vLastName, '')),
           EmailAddress    = IF(vEmailAddress IS NULL, EmailAddress, NULLIF(vEmailAddress, '')),
           ContactPhone    = IF(vContactPhone IS NULL, ContactPhone, NULLIF(vContactPhone, '')),
           RoleID          = COALESCE(vRoleID, RoleID),
           QLAGroupID      = IF(vQLAGroup IS NULL, QLAGroupID, fnInt(vQLAGroup)),
           FailedAttempts  = IF(vLocked = 0, 0, FailedAttempts),
           Locked          = COALESCE(vLocked, Locked),
           PasswordReset   = COALESCE(vPasswordReset, PasswordReset),
           PasswordExpires = COALESCE(vPasswordExpires, PasswordExpires),
           Auditor         = COALESCE(vAuditor, Auditor),
           UpdatedDate     = NOW()
     WHERE UserID = vUserID;
    SET RetValue = 1, RetMessage = 'User updated.';
  END IF;
END//

CREATE PROCEDURE User_Delete(IN nDeletedUserID VARCHAR(20), IN nDeletingUserID VARCHAR(20),
                             OUT RetValue INT, OUT RetMessage VARCHAR(4000))
BEGIN
  DECLARE vUserID INT DEFAULT fnInt(nDeletedUserID);
  DECLARE vRoleID INT DEFAULT (SELECT RoleID FROM Users WHERE UserID = vUserID);

  IF vRoleID IS NULL THEN
    SET RetValue = -1, RetMessage = 'User not found.';
  ELSEIF EXISTS (SELECT 1 FROM Users WHERE UserID = vUserID AND Deleted = 1) THEN
    SET RetValue = -1, RetMessage = 'That user is already deleted.';
  ELSEIF vUserID = fnInt(nDeletingUserID) THEN
    SET RetValue = -1, RetMessage = 'You cannot delete your own account.';
  ELSEIF vRoleID = 1 AND NOT EXISTS (SELECT 1 FROM Users WHERE RoleID = 1 AND Deleted = 0 AND UserID <> vUserID) THEN
    SET RetValue = -1, RetMessage = 'The last manager cannot be deleted.';
  ELSE
    UPDATE Users SET Deleted = 1, DeletedDate = NOW(), DeletedBy = fnInt(nDeletingUserID)
     WHERE UserID = vUserID;
    SET RetValue = 1, RetMessage = 'User deleted.';
  END IF;
END//

CREATE PROCEDURE User_Restore(IN nDeletedUserID VARCHAR(20), IN nRestoringUserID VARCHAR(20),
                              OUT RetValue INT, OUT RetMessage VARCHAR(4000))
BEGIN
  DECLARE vUserID INT DEFAULT fnInt(nDeletedUserID);

  IF NOT EXISTS (SELECT 1 FROM Users WHERE UserID = vUserID) THEN
    SET RetValue = -1, RetMessage = 'User not found.';
  ELSEIF NOT EXISTS (SELECT 1 FROM Users WHERE UserID = vUserID AND Deleted = 1) THEN
    SET RetValue = -1, RetMessage = 'That user is not deleted.';
  ELSE
    UPDATE Users SET Deleted = 0, DeletedDate = NULL, DeletedBy = NULL,
                     UpdatedDate = NOW(), UpdatedBy = fnInt(nRestoringUserID)
     WHERE UserID = vUserID;
    SET RetValue = 1, RetMessage = 'User restored.';
  END IF;
END//

DELIMITER ;
