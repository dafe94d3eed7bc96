-- The code tables (one table, a group per kind of code).
DELIMITER //
CREATE PROCEDURE CodeReference_Fetch(IN CodeGroup VARCHAR(30))
BEGIN
  SELECT c.CodeID, c.CodeGroup, c.CodeAbbrev, c.CodeValue, c.Sequence, c.Comments
    FROM CodeReference c WHERE c.CodeGroup = CodeGroup ORDER BY c.Sequence, c.CodeAbbrev;
END//
DELIMITER ;

INSERT INTO CodeReference (CodeGroup, CodeAbbrev, CodeValue, Sequence) VALUES
  ('CourseType', 'C', 'Classroom', 1), ('CourseType', 'R', 'Refresher', 2), ('CourseType', 'O', 'Online', 3),
  ('EmploymentStatus', 'PFT', 'Permanent Full Time', 1), ('EmploymentStatus', 'PPT', 'Permanent Part Time', 2),
  ('EmploymentStatus', 'SEA', 'Seasonal', 3), ('EmploymentStatus', 'EFF', 'Casual/Emergency Firefighter', 4),
  ('EmploymentStatus', 'VOL', 'Volunteer', 5),
  ('ExperienceEvaluation', 'S', 'Satisfactory', 1), ('ExperienceEvaluation', 'N', 'Needs Improvement', 2),
  ('ExperienceEvaluation', 'TN', 'Trainee', 3),
  ('FitnessLevel', 'A', 'Arduous', 1), ('FitnessLevel', 'M', 'Moderate', 2), ('FitnessLevel', 'L', 'Light', 3), ('FitnessLevel', 'N', 'None', 4),
  ('ExperienceType', 'JOB', 'Job', 1), ('ExperienceType', 'TRN', 'Trainee', 2), ('ExperienceType', 'OJT', 'On the Job Training', 3),
  ('FuelType', 'GR', 'Grass', 1), ('FuelType', 'TL', 'Timber Litter', 2), ('FuelType', 'SH', 'Shrub', 3),
  ('FunctionalArea', 'OPS', 'Operations', 1), ('FunctionalArea', 'PLN', 'Planning', 2), ('FunctionalArea', 'LOG', 'Logistics', 3),
  ('HazardType', 'WF', 'Wildland Fire', 1), ('HazardType', 'AH', 'All Hazard', 2), ('HazardType', 'FL', 'Flood', 3),
  ('HomeUnit', 'MTNWS', 'Northwestern Land Office', 1), ('HomeUnit', 'IDBOD', 'Boise District', 2),
  ('IdentificationType', 'EMP', 'Employee Number', 1), ('IdentificationType', 'DL', 'Driver Licence', 2),
  ('InstructorLevel', 'Lead', 'Lead Instructor', 1), ('InstructorLevel', 'Unit', 'Unit Instructor', 2),
  ('JetPort', 'MSO', 'Missoula', 1), ('JetPort', 'BOI', 'Boise', 2),
  ('ManagementLevel', 'T1', 'Type 1', 1), ('ManagementLevel', 'T3', 'Type 3', 2), ('ManagementLevel', 'T5', 'Type 5', 3),
  ('PrereqType', 'REQ', 'Required', 1), ('PrereqType', 'REC', 'Recommended', 2),
  ('QualificationType', 'JOB', 'Qualified', 1), ('QualificationType', 'TRN', 'Trainee', 2), ('QualificationType', 'SKL', 'Skill', 3),
  ('SizeClass', 'A', 'Class A (0-0.25 acres)', 1), ('SizeClass', 'B', 'Class B (0.26-9.9 acres)', 2), ('SizeClass', 'C', 'Class C (10-99 acres)', 3),
  ('StandardLevel', 'National', 'National', 1), ('StandardLevel', 'Agency', 'Agency', 2),
  ('Dispatch', 'MTMDC', 'Missoula Dispatch', 1), ('Dispatch', 'IDBDC', 'Boise Dispatch', 2),
  ('Provider', 'MTNWS', 'Northwestern Land Office', 1), ('Provider', 'IDBOD', 'Boise District', 2),
  ('AttachmentCategory', 'CERT', 'Certificate', 1), ('AttachmentCategory', 'MED', 'Medical', 2);
