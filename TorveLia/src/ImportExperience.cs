using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace TorveLia
{
	#region ImportExperiences class

	/// <summary>
	/// One line of the tab-separated dispatch export, resolved against existing jobs, people, codes
	/// and experiences for review before import.
	/// </summary>
	[Serializable()]
	public class ImportExperience : IComparable<ImportExperience>
	{
		#region Constants
			/// <summary>
			/// The header row must split into exactly this many tab-separated fields, and the
			/// constructor reads indexes 0 to 17.
			/// </summary>
			private const int CSVFIELDCOUNT = 18;
		#endregion

		#region Private Fields
			int _experienceID;
			string _resourceClearingHouseID;
			int _requestID;
			int _incidentID;
			string _incidentNumber;
			string _incidentName;
			string _rossIncidentType;
			string _incidentType;
			int _incidentTypeID;
			DateTime _incidentInitialDate = DateTime.MinValue;
			string _requestNumber;
			int _jobID;
			string _jobCode;
			string _jobName;
			string _jobHazardType;
			int _experienceTypeID;
			string _experienceTypeName;
			string _personName;
			int _personID;
			string _dispatchCode;
			string _providerCode;
			DateTime _startDate = DateTime.MinValue;
			DateTime _endDate = DateTime.MinValue;
			int _operationalPeriod;
			int _evaluationID;
			string _quality;
			string _comments;
			bool _success;
			string _result;

			//IRWIN properties
			public Guid _irwinID;
			public string _guid;
		#endregion

		#region Public Properties
		public int ExperienceID {
			get { return _experienceID; }
			set { _experienceID = value; }
		}
		public string ImportStatus {
			get {
				// A non-zero ID means the constructor found an experience with the same RequestID,
				// so the row will update it.
				if (ExperienceID != 0)
				{
					return "Update";
				}
				else
				{
					return "New";
				}
			}
		}

		public string ResourceClearingHouseID {
			get { return _resourceClearingHouseID; }
			set { _resourceClearingHouseID = value; }
		}

		public int RequestID {
			get { return _requestID; }
			set { _requestID = value; }
		}

		public int IncidentID {
			get { return _incidentID; }
			set { _incidentID = value; }
		}

		public string IncidentNumber {
			get { return _incidentNumber; }
			set { _incidentNumber = value; }
		}

		public string IncidentName {
			get { return _incidentName; }
			set { _incidentName = value; }
		}

		public string IncidentDisplayName {
			get {
				return IncidentNumber + " " + IncidentName;
			}
		}

		public string RossIncidentType {
			get { return _rossIncidentType; }
			set { _rossIncidentType = value; }
		}

		public string IncidentType {
			get { return _incidentType; }
			set { _incidentType = value; }
		}

		public int IncidentTypeID {
			get { return _incidentTypeID; }
			set { _incidentTypeID = value; }
		}

		public DateTime IncidentInitialDate {
			get { return _incidentInitialDate; }
			set { _incidentInitialDate = value; }
		}

		public string RequestNumber {
			get { return _requestNumber; }
			set { _requestNumber = value; }
		}

		public int JobID {
			get { return _jobID; }
			set { _jobID = value; }
		}

		public string JobCode {
			get { return _jobCode; }
			set { _jobCode = value; }
		}

		public string JobName {
			get { return _jobName; }
			set { _jobName = value; }
		}

		public string JobHazardType {
			get { return _jobHazardType; }
			set { _jobHazardType = value; }
		}

		public string JobDisplayName {
			get {
				return JobCode + "-" + JobHazardType + "-" + JobName;
			}
		}

		public int ExperienceTypeID {
			get { return _experienceTypeID; }
			set { _experienceTypeID = value; }
		}

		public string ExperienceTypeName {
			get { return _experienceTypeName; }
			set { _experienceTypeName = value; }
		}

		public string PersonName {
			get { return _personName; }
			set { _personName = value; }
		}

		public int PersonID {
			get { return _personID; }
			set { _personID = value; }
		}

		public string DispatchCode {
			get { return _dispatchCode; }
			set { _dispatchCode = value; }
		}

		public string ProviderCode {
			get { return _providerCode; }
			set { _providerCode = value; }
		}

		public DateTime StartDate {
			get { return _startDate; }
			set { _startDate = value; }
		}

		public DateTime EndDate {
			get { return _endDate; }
			set { _endDate = value; }
		}

		public int OperationalPeriod {
			get { return _operationalPeriod; }
			set { _operationalPeriod = value; }
		}

		public int EvaluationID {
			get { return _evaluationID; }
			set { _evaluationID = value; }
		}

		public string Quality {
			get { return _quality; }
			set { _quality = value; }
		}

		public string Comments {
			get { return _comments; }
			set { _comments = value; }
		}

		public bool Success {
			get { return _success; }
			set { _success = value; }
		}

		public string Result {
			get { return _result; }
			set { _result = value; }
		}

		public string DefaultSort {
			get {
				return IncidentDisplayName + PersonName;
			}
		}
		#endregion

		#region ImportExperience Constructors

			public ImportExperience() { }
			/// <summary>
			/// Every data line must have at least 18 tab-separated fields; a shorter line throws
			/// IndexOutOfRangeException, and a malformed number or date throws FormatException.
			/// </summary>
			public ImportExperience(string csvLine, Jobs existingJobs, ExperienceTypes existingExperienceTypes, HazardTypes existingHazardTypes, IqsPersons existingPersons, DispatchOrgs existingDispatch, Providers existingProviders)
			{
				//remove null characters
				var newCsvLine = Regex.Replace(csvLine, "\0", "");

				// Null characters are removed before splitting so they do not end up inside field
				// values or numeric conversions.
				string[] csvElements = newCsvLine.Split('\t');

				//ResourceClearingHouseID
				ResourceClearingHouseID = csvElements[0];

				//Service Request ID
				if (!String.IsNullOrEmpty(csvElements[1]))
				{
					// A blank request ID leaves RequestID at 0, and that 0 is still used for the
					// existing-experience lookup below.
					RequestID = Convert.ToInt32(csvElements[1]);
				}

				//IncidentNumber
				IncidentNumber = csvElements[2];

				//IncidentName
				IncidentName = csvElements[3];

				//IncidentType
				RossIncidentType = csvElements[4];

				//store ross incident type in comments in case no good mapping exists
				Comments = "ROSS Incident Type: " + csvElements[4] + "; ";

				//convert ross incident type to dbs incident type
				string incidentTypeLocal = ConvertROSSIncidentType(csvElements[4]);
				IncidentType = incidentTypeLocal;

				// Incident type ID stays 0 when the mapped code is not found in the hazard type
				// list.
				if (!String.IsNullOrEmpty(IncidentType))
				{
					foreach (DataRow row in existingHazardTypes.GetDataTable().Rows)
					{
						if (row["CodeAbbrev"].ToString().ToUpper() == IncidentType.ToUpper())
						{
							IncidentTypeID = Convert.ToInt32(row["CodeID"].ToString());
							break;
						}
					}
				}

				//InitialDate  05/01/2010 00:00:00
				if (!String.IsNullOrEmpty(csvElements[5]))
				{
					IncidentInitialDate = Convert.ToDateTime(csvElements[5]);
				}

				//RequestNumber
				RequestNumber = csvElements[6];

				//JobID
				DataTable jobTable = existingJobs.GetDataTable();
				foreach (DataRow row in jobTable.Rows)
				{
					if (row["JobCode"].ToString().ToUpper() == csvElements[7].ToUpper())
					{
						JobID = Convert.ToInt32(row["JobID"].ToString());
						JobCode = row["JobCode"].ToString();
						JobHazardType = incidentTypeLocal.ToUpper();
						JobName = row["Title"].ToString();
						break;
					}
				}

				// JobID -1 marks a job code that is not in the job list; the code and name from
				// the file are kept so validateJobHazard can try again later.
				if(JobID == 0)
				{
					JobID = -1;
					JobCode = csvElements[7].ToUpper();
					JobName = csvElements[8];

					//use incident type for hazard since we don't know the job type
					if (IncidentType != "")
					{
						JobHazardType = IncidentType;
					}
					else
					{
						//if all else fails, just use the ross incident type in caselog
						JobHazardType = csvElements[4];
					}
				}

				//ExperienceType
				int? experienceTypeIDTemp = null;
				string experienceTypeNameTemp = null;
				ConvertROSSExperienceType(csvElements[9], ref experienceTypeIDTemp, ref experienceTypeNameTemp, existingExperienceTypes);

				if (experienceTypeIDTemp.HasValue)
				{
					ExperienceTypeID = (int)experienceTypeIDTemp;
				}
				else
				{
					// -1 marks an experience type that did not map to a known code; only
					// Qualified, Trainee and Training are mapped.
					ExperienceTypeID = -1;
				}

				ExperienceTypeName = experienceTypeNameTemp;

				//DispatchCode
				foreach (DataRow row in existingDispatch.GetDataTable().Rows)
				{
					// Hyphens are stripped from the file value before a case-insensitive match, so
					// a code written with a hyphen still matches a stored code without one; no
					// match leaves DispatchCode null.
					if (row["CodeAbbrev"].ToString().ToUpper() == Regex.Replace(csvElements[13].ToUpper(), "-", ""))
					{
						DispatchCode = row["CodeAbbrev"].ToString();
						break;
					}
				}

				//ProviderCode
				foreach (DataRow row in existingProviders.GetDataTable().Rows)
				{
					if (row["CodeAbbrev"].ToString().ToUpper() == Regex.Replace(csvElements[14].ToUpper(), "-", ""))
					{
						ProviderCode = row["CodeAbbrev"].ToString();
						break;
					}
				}

				//StartDate
				if (csvElements[15] != "")
				{
					StartDate = Convert.ToDateTime(csvElements[15]);
				}
				else
				{
					// DateTime.MinValue stands for a missing date here, the same as the field's
					// default.
					StartDate = DateTime.MinValue;
				}

				//EndDate
				if (csvElements[16] != "")
				{
					EndDate = Convert.ToDateTime(csvElements[16]);
				}
				else
				{
					EndDate = DateTime.MinValue;
				}

				//OperationalPeriod
				if (csvElements[17] != "" && csvElements[17] != "\r")
				{
					OperationalPeriod = Convert.ToInt32(csvElements[17]);
				}
				else
				{
					// -1 marks missing days assigned.
					OperationalPeriod = -1;
				}

				//Person Link
				int? fetchedPersonID = EntryExists.ifEntryExistGetId("Persons", "ClearinghouseID", ResourceClearingHouseID.ToString(), "PersonID");

				if (fetchedPersonID != null)
				{
					PersonID = (int)fetchedPersonID;
					PersonName = existingPersons.FullNameTag(PersonID.ToString());
				}
				else
				{
					//need to create person entry on upload
					PersonName = csvElements[10] + ", " + csvElements[11] + " " + csvElements[12];
				}

				//existing experience.
				int? fetchedExperienceID = EntryExists.ifEntryExistGetId("Experiences", "RequestID", RequestID.ToString(), "ExperienceID");

				//experience has already been imported from other source... get experience ID
				if (fetchedExperienceID != null)
				{
					// The lookup is by RequestID alone, so existing values are copied only when
					// the record is also in this person's experience list.
					ExperienceID = (int)fetchedExperienceID;

					//get added information from existing record
					PersonExperiences experiences = new PersonExperiences();
					experiences.MasterKey = PersonID.ToString();

					foreach (DataRow row in experiences.GetDataTable().Rows)
					{
						if (row["ExperienceID"].ToString() == fetchedExperienceID.Value.ToString())
						{
							IncidentID = Convert.ToInt32(row["IncidentID"].ToString());

							if (row["EvaluationID"] != DBNull.Value)
							{
								EvaluationID = Convert.ToInt32(row["EvaluationID"].ToString());
							}
							else
							{
								// -1 marks an existing experience without an evaluation.
								EvaluationID = -1;
							}
							if (row["Quality"] != DBNull.Value)
							{
								Quality = row["Quality"].ToString();
							}
							if (row["Comments"] != DBNull.Value)
							{
								// Comments from the stored record replace the incident type note
								// built above.
								Comments = row["Comments"].ToString();
							}
						}
					}

				}
				else
				{
					//if no experience is found, add request number to comments for cross reference
					Comments = Comments + "Request Number: " + RequestNumber;
				}
			}

		#endregion

		#region IsFileValid Method
			/// <summary>
			/// Checks only the header row: field count and each heading, trimmed and compared
			/// without regard to case. Any exception counts as invalid.
			/// </summary>
			public static bool IsFileValid(string[] csvLines)
			{
				bool isFileValid = false;

				try
				{
					if (csvLines.Length > 0)
					{
						// Counted before null characters are removed; the count is not affected
						// because only tabs split.
						string[] fieldNames = csvLines[0].Split('\t');

						if (fieldNames.Length == CSVFIELDCOUNT)
						{
							var newHeaderLine = Regex.Replace(csvLines[0], "\0", "");

							string[] headings = newHeaderLine.Split('\t');

							// A leading "??" on the first heading is removed, so a header whose
							// first cell starts with those characters still matches.
							if (Regex.Replace(headings[0], @"\?\?", "").Trim().ToUpper() == "RES CLEARINGHOUSE ID"
							 && headings[1].Trim().ToUpper() == "REQ ID"
							 && headings[2].Trim().ToUpper() == "INC NUMBER"
							 && headings[3].Trim().ToUpper() == "INC NAME"
							 && headings[4].Trim().ToUpper() == "INC TYPE"
							 && headings[5].Trim().ToUpper() == "INITIAL DATE"
							 && headings[6].Trim().ToUpper() == "REQ NUMBER"
							 && headings[7].Trim().ToUpper() == "FILLED CATALOG ITEM CODE"
							 && headings[8].Trim().ToUpper() == "FILLED CATALOG ITEM NAME"
							 && headings[9].Trim().ToUpper() == "EXP TYPE"
							 && headings[10].Trim().ToUpper() == "LAST NAME"
							 && headings[11].Trim().ToUpper() == "FIRST NAME"
							 && headings[12].Trim().ToUpper() == "MIDDLE NAME"
							 && headings[13].Trim().ToUpper() == "RES DISP ORG UNIT CODE"
							 && headings[14].Trim().ToUpper() == "PROV UNIT"
							 && headings[15].Trim().ToUpper() == "START DATE W TRAVEL"
							 && headings[16].Trim().ToUpper() == "END DATE W TRAVEL"
							 && headings[17].Trim().ToUpper() == "DAYS ASSIGNED")
							{
								isFileValid = true;
							}
						}
					}
				}
				catch (Exception)
				{
					isFileValid = false;
				}

				return isFileValid;
			}

		#endregion

			#region ConvertROSSIncidentType Method
			/// <summary>
			/// Maps a dispatch incident type to a hazard code; any value not listed, including
			/// blank, maps to AH.
			/// </summary>
			private string ConvertROSSIncidentType(string incidentType)
			{
				//DBS Values (CodeAbbrev)
				//AC - Accident - Aircraft
				//AH - All Hazard/Other
				//HZ - Hazmat Incidents
				//LE - Law Enforcement Incident
				//ND - Natural Disaster
				//PE - Preparedness/Exercise/Training
				//RX - Wildland - Prescribed
				//ST - Structure Fire
				//US - Urban Search & Rescue 
				//WF - Wildland Fire
				//WS - Wildland Search and Rescue

				//Accident - Aircraft (rossType)
				//Accident - Marine
				//Accident - Rail
				//Accident - Structure
				//Accident - Vehicle
				//Animal Health Emergency
				//Earthquake
				//Fire - Debris/Product
				//Fire - Other
				//Fire - Prescribed
				//Fire - Structure
				//Fire - Vehicle
				//Fire - Wildfire
				//FireRehabilitation
				//Flooding
				//Hazard - Biological/Toxic
				//Hazard - Explosive/Electric
				//Hazard - Flammable
				//Hazard - Other
				//Hazard - Radioactive/Nuclear
				//Hurricane/Typhoon
				//Mass Earth Movement/Avalanche
				//Other Support
				//Plant Health Emergency
				//Preparedness/Preposition
				//Program Support - Law Enforce
				//Program Support - Mgt
				//Program Support - Resource
				//Public Assist - Community
				//Public Assist - Infrastructure
				//Public Assist - Medical
				//Public Assist - Public Service
				//S & R - Marine
				//S & R - Medical Assist
				//S & R - Urban
				//S & R - Wildland
				//Severe Winter Weather
				//Thunderstorm/Tornado/Wind
				//Training - Classroom
				//Training - OJT
				//Training - Proficiency
				//Training - Simulation
				//Tsunami
				//Volcano

				//1. Accident - Aircraft------------AC - Accident - Aircraft
				//2. Accident - Marine--------------AH - All Hazard/Other
				//3. Accident - Rail----------------AH - All Hazard/Other
				//4. Accident - Structure-----------AH - All Hazard/Other
				//5. Accident - Vehicle-------------AH - All Hazard/Other
				//6. Animal Health Emergency--------AH - All Hazard/Other
				//7. Earthquake---------------------ND - Natural Disaster
				//8. Fire - Debris/Product----------WF - Wildland Fire
				//9. Fire - Other-------------------AH - All Hazard/Other
				//10. Fire - Prescribed-------------RX - Wildland - Prescribed
				//11. Fire - Structure--------------ST - Structure Fire
				//12. Fire - Vehicle----------------AH - All Hazard/Other
				//13. Fire - Wildfire---------------WF - Wildland Fire
				//14. FireRehabilitation------------WF - Wildland Fire
				//15. Flooding----------------------ND - Natural Disaster
				//16. Hazard - Biological/Toxic-----HZ - Hazmat Incidents
				//17. Hazard - Explosive/Electric---HZ - Hazmat Incidents
				//18. Hazard - Flammable------------HZ - Hazmat Incidents
				//19. Hazard - Other----------------HZ - Hazmat Incidents
				//20. Hazard - Radioactive/Nuclear--HZ - Hazmat Incidents
				//21. Hurricane/Typhoon-------------ND - Natural Disaster
				//22. Mass Earth Movement/Avalanche-ND - Natural Disaster
				//23. Other Support-----------------AH - All Hazard/Other
				//24. Plant Health Emergency--------AH - All Hazard/Other
				//25. Preparedness/Preposition------AH - All Hazard/Other
				//26. Program Support - Law Enforce-LE - Law Enforcement Incident
				//27. Program Support - Mgt---------AH - All Hazard/Other
				//28. Program Support - Resource----AH - All Hazard/Other
				//29. Public Assist - Community-----AH - All Hazard/Other
				//30. Public Assist - Infrastructure-AH - All Hazard/Other
				//31. Public Assist - Medical-------AH - All Hazard/Other
				//32. Public Assist - Public Service-AH - All Hazard/Other
				//33. S & R - Marine----------------US - Urban Search & Rescue
				//34. S & R - Medical Assist--------US - Urban Search & Rescue
				//35. S & R - Urban-----------------US - Urban Search & Rescue
				//36. S & R - Wildland--------------WS - Wildland Search and Rescue
				//37. Severe Winter Weather---------ND - Natural Disaster
				//38. Thunderstorm/Tornado/Wind-----ND - Natural Disaster
				//39. Training - Classroom----------PE - Preparedness/Exercise/Training
				//40. Training - OJT----------------PE - Preparedness/Exercise/Training
				//41. Training - Proficiency--------PE - Preparedness/Exercise/Training
				//42. Training - Simulation---------PE - Preparedness/Exercise/Training
				//43. Tsunami-----------------------ND - Natural Disaster
				//44. Volcano-----------------------ND - Natural Disaster

				switch (incidentType.Trim().ToUpper())
				{
					case "ACCIDENT - AIRCRAFT": return "AC";
					case "ACCIDENT - MARINE":	return "AH"; 
					case "ACCIDENT - RAIL": return "AH";
					case "ACCIDENT - STRUCTURE": return "AH";
					case "ACCIDENT - VEHICLE": return "AH";
					case "ANIMAL HEALTH EMERGENCY": return "AH";
					case "FIRE - OTHER": return "AH";
					case "FIRE - VEHICLE": return "AH";
					case "OTHER SUPPORT": return "AH";
					case "PLANT HEALTH EMERGENCY": return "AH";
					case "PREPAREDNESS/PREPOSITION": return "AH";
					case "PROGRAM SUPPORT - MGT": return "AH";
					case "PROGRAM SUPPORT - RESOURCE": return "AH";
					case "PUBLIC ASSIST - COMMUNITY": return "AH";
					case "PUBLIC ASSIST - INFRASTRUCTURE": return "AH";
					case "PUBLIC ASSIST - MEDICAL": return "AH";
					case "PUBLIC ASSIST - PUBLIC SERVICE": return "AH";
					case "HAZARD - BIOLOGICAL/TOXIC": return "HZ";
					case "HAZARD - EXPLOSIVE/ELECTRIC": return "HZ";
					case "HAZARD - FLAMMABLE": return "HZ";
					case "HAZARD - OTHER": return "HZ";
					case "HAZARD - RADIOACTIVE/NUCLEAR": return "HZ";
					case "PROGRAM SUPPORT - LAW ENFORCE": return "LE";
					case "EARTHQUAKE": return "ND";
					case "FLOODING": return "ND";
					case "HURRICANE/TYPHOON": return "ND";
					case "MASS EARTH MOVEMENT/AVALANCHE": return "ND";
					case "SEVERE WINTER WEATHER": return "ND";
					case "THUNDERSTORM/TORNADO/WIND": return "ND";
					case "TSUNAMI": return "ND";
					case "VOLCANO": return "ND";
					case "TRAINING - CLASSROOM": return "PE";
					case "TRAINING - OJT": return "PE";
					case "TRAINING - PROFICIENCY": return "PE";
					case "TRAINING - SIMULATION": return "PE";
					case "FIRE - PRESCRIBED": return "RX";
					case "FIRE - STRUCTURE": return "ST";
					case "S & R - MARINE": return "US";
					case "S & R - MEDICAL ASSIST": return "US";
					case "S & R - URBAN": return "US";
					// This value and the spelling FIRE REHABILITATION are matched here although
					// the list above does not show them.
					case "EMERGENCY STABILIZATION/BAER": return "WF";
					case "FIRE - DEBRIS/PRODUCT": return "WF";
					case "FIRE - WILDFIRE": return "WF";
					case "FIRE REHABILITATION": return "WF";
					case "S & R - WILDLAND": return "WS";
					default: return "AH";	//All hazard/not specified
				}
			}
			#endregion

			#region ConvertROSSExperienceType Method
			/// <summary>
			/// Unmatched types, or a code missing from the list, leave both ref values unchanged,
			/// and the caller then uses -1.
			/// </summary>
			private void ConvertROSSExperienceType(string rossExperienceType, ref int? experienceTypeID, ref string experienceTypeName, ExperienceTypes experienceTypes)
			{
				//ExperienceTypes
				//Qualified
				//Traineee
				//Training

				//1. Qualified	--> Qualification
				//2. Trainee	--> Training
				//3. Training	--> Training

				switch (rossExperienceType.Trim().ToUpper())
				{
					case "QUALIFIED": 
						foreach (DataRow row in experienceTypes.GetDataTable().Rows)
						{
							if (row["CodeAbbrev"].ToString().ToUpper() == "JOB")
							{
								experienceTypeName = row["CodeAbbrev"].ToString();
								experienceTypeID = Convert.ToInt32(row["CodeID"].ToString());
								break;
							}
						}
						break;
					case "TRAINING":
					case "TRAINEE":
						foreach (DataRow row in experienceTypes.GetDataTable().Rows)
						{
							if (row["CodeAbbrev"].ToString().ToUpper() == "TRN")
							{
								experienceTypeName = row["CodeAbbrev"].ToString();
								experienceTypeID = Convert.ToInt32(row["CodeID"].ToString());
								break;
							}
						}
						break;
				}
			}
			#endregion

		#region IComparable Members

			public int CompareTo(ImportExperience other)
			{
				return this.DefaultSort.CompareTo(other.DefaultSort);
			}
			/// <summary>
			/// Descending order swaps the operands instead of negating the result.
			/// </summary>
			public int CompareTo(ImportExperience other, ImportExperienceComparer.SortFields sortField, ImportExperienceComparer.SortOrder sortOrder)
			{
				switch (sortField)
				{
					case ImportExperienceComparer.SortFields.ExperienceDate:
						if (sortOrder == ImportExperienceComparer.SortOrder.Ascending)
						{
							return this.StartDate.CompareTo(other.StartDate);
						}
						else
						{
							return other.StartDate.CompareTo(this.StartDate);
						}
					case ImportExperienceComparer.SortFields.ExperienceType:	
						if (sortOrder == ImportExperienceComparer.SortOrder.Ascending)
						{
							// String.Compare is used here because ExperienceTypeName can be null;
							// the other string fields are compared with instance CompareTo and
							// throw when null.
							return String.Compare(this.ExperienceTypeName, other.ExperienceTypeName);
						}
						else
						{
							return String.Compare(other.ExperienceTypeName, this.ExperienceTypeName);
						}

					case ImportExperienceComparer.SortFields.Incident:
						if (sortOrder == ImportExperienceComparer.SortOrder.Ascending)
						{
							return this.IncidentDisplayName.CompareTo(other.IncidentDisplayName);
						}
						else
						{
							return other.IncidentDisplayName.CompareTo(this.IncidentDisplayName);
						}

					case ImportExperienceComparer.SortFields.Job:	
						if (sortOrder == ImportExperienceComparer.SortOrder.Ascending)
						{
							return this.JobDisplayName.CompareTo(other.JobDisplayName);
						}
						else
						{
							return other.JobDisplayName.CompareTo(this.JobDisplayName);
						}

					case ImportExperienceComparer.SortFields.Person:	
						if (sortOrder == ImportExperienceComparer.SortOrder.Ascending)
						{
							return this.PersonName.CompareTo(other.PersonName);
						}
						else
						{
							return other.PersonName.CompareTo(this.PersonName);
						}

					case ImportExperienceComparer.SortFields.ImportStatus:	
						if (sortOrder == ImportExperienceComparer.SortOrder.Ascending)
						{
							return this.ImportStatus.CompareTo(other.ImportStatus);
						}
						else
						{
							return other.ImportStatus.CompareTo(this.ImportStatus);
						}

					default:	//DefaultSort
						if (sortOrder == ImportExperienceComparer.SortOrder.Ascending)
						{
							return this.DefaultSort.CompareTo(other.DefaultSort);
						}
						else
						{
							return other.DefaultSort.CompareTo(this.DefaultSort);
						}
				}
			}

		#endregion

			#region validateJobHazard Method
			/// <summary>
			/// First looks for the job code with a hazard matching the incident type, then falls
			/// back to any hazard for that code. JobCode must already be uppercase because it is
			/// compared with uppercased row values.
			/// </summary>
			public bool validateJobHazard(Jobs existingJobs)
			{
				bool success = false;

				DataTable jobTable = existingJobs.GetDataTable();

				foreach (DataRow row in jobTable.Rows)
				{
					if (row["JobCode"].ToString().ToUpper() == this.JobCode && row["HazardAbbr"].ToString().ToUpper() == this.IncidentType.ToUpper())
					{
						JobID = Convert.ToInt32(row["JobID"].ToString());
						JobCode = row["JobCode"].ToString();
						this.JobHazardType = this.IncidentType.ToUpper();
						JobName = row["Title"].ToString();
						success = true;
						break;
					}
				}

				if (!success)
				{
					foreach (DataRow row in jobTable.Rows)
					{
						if (row["JobCode"].ToString().ToUpper() == this.JobCode)
						{
							JobID = Convert.ToInt32(row["JobID"].ToString());
							JobCode = row["JobCode"].ToString();
							this.JobHazardType = row["HazardAbbr"].ToString();
							JobName = row["Title"].ToString();
							success = true;
							break;
						}
					}
				}

				if (!success)
				{
					// Success and Result are only set on failure; a match leaves them as they
					// were.
					Success = false;
					Result = "Job " + this.JobCode + " not found.";
				}

				return success;

			}
		#endregion

	}

		#region ImportExperienceComparer class

		/// <summary>
		/// This is a comparer class for sorting ImportExperience objects by Different criteria. 
		/// Since IComparer can only be inherited once, we create a comparing class to provide the different 
		/// options available
		/// </summary>

		public class ImportExperienceComparer : IComparer<ImportExperience>
		{
			#region SortOrder enumeration
			public enum SortOrder
			{
				Ascending,
				Descending
			}
			#endregion

			#region SortFields enumeration

			public enum SortFields
			{
				Incident,
				Person,
				ExperienceType,
				Job,
				ExperienceDate,
				DefaultSort,
				ImportStatus,
			}

			#endregion

			#region Properties
			public SortFields ComparisonMethod { get; set; }
			public SortOrder ComparisonOrder { get; set; }
			#endregion

			#region IComparer Members

			/// <summary>
			/// Delegates to the three-argument CompareTo so one comparer can serve any sort column
			/// chosen at run time.
			/// </summary>
			public int Compare(ImportExperience exp1, ImportExperience exp2)
			{
				return exp1.CompareTo(exp2, ComparisonMethod, ComparisonOrder);
			}
			#endregion

		}

		#endregion

	#endregion


}
