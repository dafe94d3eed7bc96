-- Shared conversions: parameters arrive as text, as SqlClient converted them; fnXml reads one XML element.
-- fnDate gives NULL for a text that is no real date (2/30): adding 0 seconds turns an impossible date into NULL.
DELIMITER //
CREATE FUNCTION fnInt(p VARCHAR(4000)) RETURNS INT DETERMINISTIC
  RETURN CASE WHEN TRIM(IFNULL(p, '')) REGEXP '^-?[0-9]+$' THEN CAST(TRIM(p) AS SIGNED) ELSE NULL END//
CREATE FUNCTION fnBool(p VARCHAR(4000)) RETURNS TINYINT(1) DETERMINISTIC
  RETURN CASE WHEN p IS NULL OR TRIM(p) = '' THEN NULL
              WHEN LOWER(TRIM(p)) IN ('true', '1', 'yes', 'on') THEN 1 ELSE 0 END//
CREATE FUNCTION fnDate(p VARCHAR(4000)) RETURNS DATETIME DETERMINISTIC
  RETURN CASE WHEN p IS NULL OR TRIM(p) = '' THEN NULL
              WHEN TRIM(p) REGEXP '^[0-9]{4}-' THEN CAST(REPLACE(LEFT(TRIM(p), 19), 'T', ' ') AS DATETIME)
              ELSE COALESCE(STR_TO_DATE(TRIM(p), '%c/%e/%Y %r'), STR_TO_DATE(TRIM(p), '%c/%e/%Y %H:%i:%s'),
                            STR_TO_DATE(TRIM(p), '%c/%e/%Y')) END + INTERVAL 0 SECOND//
CREATE FUNCTION fnXml(pXml LONGTEXT, pPath VARCHAR(200)) RETURNS TEXT DETERMINISTIC
  RETURN CASE WHEN pXml IS NULL OR ExtractValue(pXml, CONCAT('count(', pPath, ')')) = 0 THEN NULL
              ELSE REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(ExtractValue(pXml, pPath),
                   '&lt;', '<'), '&gt;', '>'), '&quot;', '"'), '&apos;', ''''), '&amp;', '&') END//
DELIMITER ;
