-- A person's attachments: upload (INSERT) and download (FETCH).
DELIMITER //

CREATE PROCEDURE PersonFile_Insert(IN FileName VARCHAR(255), IN FileContents LONGBLOB, IN MimeType VARCHAR(100),
                                   IN FolderID VARCHAR(20), IN PersonID VARCHAR(20), IN UserID VARCHAR(20),
                                   OUT RetValue INT, OUT RetMessage VARCHAR(4000))
BEGIN
  IF NOT EXISTS (SELECT 1 FROM Persons p WHERE p.PersonID = fnInt(PersonID)) THEN
    SET RetValue = -1, RetMessage = 'Person not found.';
  ELSEIF IFNULL(TRIM(FileName), '') = '' THEN
    SET RetValue = -1, RetMessage = 'A file name is required.';
  ELSE
    INSERT INTO PersonFiles (PersonID, FolderID, FileName, MimeType, FileContents, CreatedBy)
    VALUES (fnInt(PersonID), fnInt(FolderID), FileName, MimeType, FileContents, fnInt(UserID));
    SET RetValue = LAST_INSERT_ID(), RetMessage = 'File uploaded.';
  END IF;
END//

CREATE PROCEDURE PersonFile_Fetch(IN PersonFileID VARCHAR(20))
BEGIN
  SELECT f.PersonFileID, f.PersonID, f.FolderID, f.FileName, f.MimeType, f.FileContents
    FROM PersonFiles f WHERE f.PersonFileID = fnInt(PersonFileID);
END//

DELIMITER ;
