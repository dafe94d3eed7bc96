/*
 * Stands in for the live control service when the integration endpoint cannot be reached.
 * Operations that would change remote data are recorded as pending requests through the
 * repository, each tagged with the current user, an action name and a target table. Several of
 * them then throw an exception saying the changes were saved and will be sent later. Read
 * operations return null, empty lists or new result objects, and the bulk job methods report
 * nothing done.
 */
using System.Collections.Generic;
using TorveLia.IRWIN.Mapping;
using TorveLia.IRWIN.Models;
using System;
using System.Data;
using TorveLia.IRWIN.Utility;
using TorveLia.IRWIN.Adapters;

namespace TorveLia.IRWIN.Services {
	public class IRWINUnavailableControlService : IControlService {
		MappingService mappingService;
		IRWINRepository irwinRepository;
		IRWINEnvironmentService environmentService;
		int currentUserId;
		TimeService timeService;

		/// <summary>
		/// Null arguments fall back to a new repository and to an environment service that shares
		/// that repository.
		/// </summary>
		public IRWINUnavailableControlService (int currentUserId, IRWINRepository irwinRepo = null, IRWINEnvironmentService enviroService = null) {
			this.currentUserId = currentUserId;

			if (irwinRepo != null) {
				irwinRepository = irwinRepo;
			} else {
			irwinRepository = new IRWINRepository();
			}

			if (enviroService != null) {
				environmentService = enviroService;
			} else {
				environmentService = new IRWINEnvironmentService(irwinRepository);
			}

			mappingService = new MappingService();
			timeService = new TimeService();
		}

		/// <summary>
		/// Looks up the current environment's credentials on each call and lowercases the decrypted
		/// username, which becomes the resource's ResourceSOR.
		/// </summary>
		private string GetResourceSOR() {
			IRWINCredentialsService credentialsService = new IRWINCredentialsService();

			IRWINEnvironment environment = environmentService.GetCurrentEnvironment();
			IRWINCredentials credentials = credentialsService.GetCredentials(environment);
			string ResourceSor = credentials.DecryptedUsername.ToLower();
			return ResourceSor; 
		}
		/// <summary>
		/// Every path ends in the unavailability exception, so no Guid is ever returned; before
		/// that, a person row queues at most two person requests.
		/// </summary>
		public Guid? UpdatePersonResourceForIRWIN (int personId) {
			var personTable = irwinRepository.GetIRWINResource(personId, currentUserId);
			Guid? resourceGUID = null;
			var IsIrwinResource = 0;

			// A missing row skips all queuing. The SOR lookup runs before any request is queued,
			// so a credentials failure leaves nothing pending.
			if (personTable != null) {
				IsIrwinResource = Convert.ToInt32(personTable["IsIntegration"]);
				IRWINUpdateResource resource = mappingService.MapTableToIRWINFormat<IRWINUpdateResource>(personTable);
				resource.ResourceSOR = GetResourceSOR();
				
				if (personTable["IRWINGlobalID"] != DBNull.Value) {

					// IsIntegration 1 queues an update; any other value queues a delete for each
					// of the person's qualifications and then a delete for the person.
					if (IsIrwinResource ==1) {
						irwinRepository.InsertPendingRequest(currentUserId, IRWINAction.Update.ToString(), "Persons", personId, null, null, null, null, false);
					} else {
						DeleteAllQualificationByPerson(personId);
						irwinRepository.InsertPendingRequest(currentUserId, IRWINAction.Delete.ToString(), "Persons", personId, null, null, null, null, false);
					}
				}

				// An add is queued only for integration persons whose IrwinRID is blank or
				// Guid.Empty; any other IrwinRID must parse as a GUID, or Guid.Parse throws
				// FormatException. For example, IsIntegration 1 with a global ID and a blank
				// IrwinRID queues both Update and Add.
				if ((String.IsNullOrWhiteSpace(resource.IrwinRID) || Guid.Empty == Guid.Parse(resource.IrwinRID)) && IsIrwinResource == 1) {
					irwinRepository.InsertPendingRequest(currentUserId, IRWINAction.Add.ToString(), "Persons", personId, null, null, null, null, false);
				}
			} 

			throw new Exception("Integration service is currently unavailable. IQS has saved the changes and will send the update to Integration when it is available.");
		}

		/// <summary>
		/// Only personId and type are used, and the type string is stored as the action name. For
		/// the default "Delete", the person's qualification deletes are queued ahead of the person
		/// delete. Both branches end in the exception.
		/// </summary>
		public bool ValidatePersonResourceForIRWIN(int personId, int? IsValid, int? IsQuarantined, string type = "Delete",
			bool? overwriteResourceSOR = null, string generalStatus = null, bool overwriteIsValid = false) {

			if (type=="Delete") {
				DeleteAllQualificationByPerson(personId);
				irwinRepository.InsertPendingRequest(currentUserId, type, "Persons", personId, null, null, null, null, false);
			} else
				irwinRepository.InsertPendingRequest(currentUserId, type, "Persons", personId, null, null, null, null, false);

			throw new Exception("Integration service is currently unavailable. IQS has saved the changes and will send the update to Integration when it is available.");
		}

		/// <summary>
		/// Queues one qualification delete per row of the first table for this person. It does not
		/// throw, so the delete paths that call it go on to their own exception.
		/// </summary>
		public void DeleteAllQualificationByPerson(int personId) {
			var dataSet = irwinRepository.GetIRWINCapabilities(personId, null);
			foreach (DataRow row in dataSet.Tables[0].Rows) {
				IRWINUpdateResourceCapability resourceCapability = mappingService.MapTableToIRWINFormat<IRWINUpdateResourceCapability>(row);
				DeletePersonQualification(resourceCapability, Convert.ToInt32(row["QualificationID"]));
			}
		}

		/// <summary>
		/// Queues a transfer for the person under the table name "Person", does not use
		/// ResourceSOR, and returns false instead of throwing.
		/// </summary>
		public bool TransferPersonResourceForIRWIN (int personId, String ResourceSOR) {


			//call insert pending request using type transfer
			irwinRepository.InsertPendingRequest(currentUserId, "Transfer", "Person", personId, null, null, null, null, null);

			return false;
		}

		/// <summary>
		/// These lookups return null without querying anything.
		/// </summary>
		public IRWINUpdateResource GetResourceByGuid(Guid? resourceId) {
			return null;
		}

		public IRWINUpdateResource GetResourceByGuidPersonId(Guid? resourceId, int? personId) {
			return null;
		}

		/// <summary>
		/// The three private qualification helpers only queue a request keyed by qualification ID
		/// and return null, which DeleteQualificationsFromIRWIN reads as failure.
		/// </summary>
		private Guid? AddPersonQualification(IRWINUpdateResourceCapability resourceCapability, int qualificationId) {
			irwinRepository.InsertPendingRequest(currentUserId, IRWINAction.Add.ToString(), "Qualifications",
				null, qualificationId, null, null, null, false);
			return null;
		}

		private IRWINUpdateResponse UpdatePersonQualification(IRWINUpdateResourceCapability resourceCapability, int qualificationId) {
			irwinRepository.InsertPendingRequest(currentUserId, IRWINAction.Update.ToString(), "Qualifications",
				null, qualificationId, null, null, null, false);
			return null;
		}

		private IRWINUpdateResponse DeletePersonQualification(IRWINUpdateResourceCapability resourceCapability, int qualificationId) {
			irwinRepository.InsertPendingRequest(currentUserId, IRWINAction.Delete.ToString(), "Qualifications",
				null, qualificationId, null, null, null, false);
			return null;
		}

		public bool UpdatePersonQualificationsForIRWIN(int personId) {
			// UpdatePersonResourceForIRWIN throws on every path, so its exception propagates out
			// of this call.
			Guid? resourceGUID = UpdatePersonResourceForIRWIN(personId);

			if (resourceGUID != null) {

				DataSet ds = null;

				ds = irwinRepository.GetIRWINCapabilities(personId, null);

				if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0) {

					var row = ds.Tables[0].Rows[0];
					if (row["PersonGlobalID"] != DBNull.Value) {
						foreach (DataRow dataRow in ds.Tables[0].Rows) {
							int qualificationId = Convert.ToInt32(dataRow["QualificationId"]);
							UpdateQualificationsForIRWIN(qualificationId);
						}
						return true;
					}
				}
			}
			throw new Exception("Integration service is currently unavailable. IQS has saved the changes and will send the update to Integration when it is available.");
		}

		/// <summary>
		/// Resolves a capability type ID for one qualification. It then queues an update when the
		/// mapped row already has a capability ID, or an add otherwise, and throws the
		/// unavailability exception in both cases. Only a missing type ID returns normally, with a
		/// not-found message.
		/// </summary>
		public string UpdateQualificationsForIRWIN(int qualId) {
			var ds = irwinRepository.GetIRWINCapabilities(null, qualId);
			if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0) {
				var row = ds.Tables[0].Rows[0];
				Guid? resourceId = null;
				Guid? capabilityId = null;
				int personId = Convert.ToInt32(row["PersonID"].ToString());
				int qualificationId = Convert.ToInt32(row["QualificationId"]);
				string jobCode = row["PositionCode"].ToString();
				int jobID = Convert.ToInt32(row["JobID"].ToString());
				Guid? capabilityTypeId = null;
				// DBNull leaves the type ID null; a non-GUID string here makes the Guid
				// constructor throw FormatException.
				if (row["JobGlobalID"] != DBNull.Value) {
					capabilityTypeId = new Guid(row["JobGlobalID"].ToString());
				}

				// GetCapabilityTypeByJobCode in this class returns null, so a null or empty type
				// ID stays unresolved and reaches the branch below.
				if ((capabilityTypeId == null || capabilityTypeId == Guid.Empty) ||
					(capabilityTypeId != null && capabilityTypeId == Guid.Empty)) {

					//do a lookup - get it from irwin
					var capabilityType = GetCapabilityTypeByJobCode(jobCode, jobID, capabilityTypeId);
					if (capabilityType != null)
						capabilityTypeId = new Guid(capabilityType.IrwinCTID);
				}
				// For an unresolved type, the add is queued with the final flag set to true and
				// the caller gets a message; for example, PositionCode "X1" yields "Qual X1 was
				// not found."
				if ((capabilityTypeId == null) || (capabilityTypeId == Guid.Empty) ||
					(capabilityTypeId != null && capabilityTypeId == Guid.Empty)) {

					irwinRepository.InsertPendingRequest(currentUserId, IRWINAction.Add.ToString(), "Qualifications", null,
						qualId, null, null, null, true);
					return "Qual " + jobCode + " was not found.";
				}


				// Without a person global ID, the mapped row keeps its own IrwinRID.
				if (row["PersonGlobalID"] != DBNull.Value) {
					resourceId = new Guid(row["PersonGlobalID"].ToString());
				}
				

				IRWINUpdateResourceCapability resourceCapability = mappingService.MapTableToIRWINFormat<IRWINUpdateResourceCapability>(row);
				resourceCapability.IrwinCTID = (Formatter.FormatGuid(new Guid(capabilityTypeId.ToString())));
				if (resourceId != null)
					resourceCapability.IrwinRID = Formatter.FormatGuid(new Guid(resourceId.ToString()));
				// IrwinCID from the mapped row must be a GUID string, and null throws
				// ArgumentNullException. Guid.Empty selects the add path below; any other value
				// selects the update path.
				capabilityId = new Guid(resourceCapability.IrwinCID);
                if (capabilityId != null && capabilityId != Guid.Empty) {

                    IRWINUpdateResponse response1 = UpdatePersonQualification(resourceCapability, qualificationId);
					throw new Exception("Integration service is currently unavailable. IQS has saved the changes and will send the update to Integration when it is available.");
				}
				capabilityId = AddPersonQualification(resourceCapability, qualificationId);
				throw new Exception("Integration service is currently unavailable. IQS has saved the changes and will send the update to Integration when it is available.");
			} 
				throw new Exception("Integration service is currently unavailable. IQS has saved the changes and will send the update to Integration when it is available.");
		}

		/// <summary>
		/// A resource is inactive when IsValid is 0 or GeneralStatus contains "unavailable" in any
		/// letter case. For example, IsValid 1 with the status "Temporarily Unavailable" is
		/// inactive.
		/// </summary>
		private bool IsResourceActive(IRWINUpdateResource resource) {
			bool isActive = true;
			if (resource.IsValid == 0) {
				isActive = false;
			}
			if (resource.GeneralStatus != null && resource.GeneralStatus.ToLower().Contains("Unavailable".ToLower())) {
				isActive = false;
			}
			return isActive;
		}

		/// <summary>
		/// Throws without queuing anything.
		/// </summary>
		public bool IsPersonOnAssignment(int personId) {
			throw new Exception("Integration service is currently unavailable. IQS has saved the changes and will send the update to Integration when it is available.");
		}

		/// <summary>
		/// A null resource or null status counts as off assignment, as does any status containing
		/// "returned from assignment" in any letter case; every other status counts as on
		/// assignment.
		/// </summary>
		private bool IsResourceOnAssignment(IRWINUpdateResource resource) {
			if (resource == null || resource.OperationalStatus == null || 
				resource.OperationalStatus.ToLower().Contains("Returned From Assignment".ToLower())) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// Has three outcomes. A qualification with a global ID queues a delete and returns false,
		/// because the helper yields null. One without a global ID has its pending requests removed
		/// and returns true. No row, or a row that maps to null, throws.
		/// </summary>
		public bool DeleteQualificationsFromIRWIN(int qualId) {
			var ds = irwinRepository.GetIRWINCapabilities(null, qualId);
			if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0) {
				var row = ds.Tables[0].Rows[0];
				if (row["QualGlobalID"] != DBNull.Value) {
					Guid? qualGlobal = new Guid(row["QualGlobalID"].ToString());

					IRWINUpdateResourceCapability resourceCapability = mappingService.MapTableToIRWINFormat<IRWINUpdateResourceCapability>(row);

					if (resourceCapability != null) {
						var response = DeletePersonQualification(resourceCapability, qualId);

						if (response != null) {
							
							return true;
						}
						// not able to delete data 
						return false;
					} 
				} else {
					irwinRepository.DeletePendingRequest(null, null, qualId);
					return true; }// it means qual never got into IRWIN yet.
			}
			// dataset is null -> might be issue
			// data row is null -> might be issue
			throw new Exception("Integration service is currently unavailable. IQS has saved the changes and will send the update to Integration when it is available.");
		}

		/// <summary>
		/// The remaining query and batch methods do nothing here and return null, empty
		/// collections, new result objects or fixed booleans.
		/// </summary>
		public IRWINUpdateResourceCapability GetCapabilityByGuid(Guid? capabilityId) {
			return null;
		}

		public IRWINResourceCapabilityType GetCapabilityTypeByJobCode(string jobCode, int jobId, Guid? jobGlobalId) {
			return null;
		}


		
		public List<ImportExperienceResult> ImportExperience(Incidents existingIncidents, HazardTypes existingHazardTypes, 
			EvaluationTypes existingEvaluationTypes, ExperienceTypes existingExperienceTypes) {
			return new List<ImportExperienceResult>();
		}

		public List<IRWINIncident> GetAllIncidentsByExperiences(List<IRWINExperience> experiences) {
			return new List<IRWINIncident>();
		}

		public List<IRWINResourceConflict> GetResourceConflicts(Guid resourceId) {
			List<IRWINResourceConflict> resourceConflictList = new List<IRWINResourceConflict>();
			return resourceConflictList;
		}

		public List<IRWINUpdateResourceCapability> GetResourceCapabilities(Guid resourceId) {
			List<IRWINUpdateResourceCapability> resourceCapabList = new List<IRWINUpdateResourceCapability>();
			return resourceCapabList;
		}

		public List<IRWINExperience> GetResourceExperiences(Guid resourceId) {
			List<IRWINExperience> experienceList = new List<IRWINExperience>();
			return experienceList;
		}

		public IRWINUpdateResource GetResourceCapabilitiesExperiences(IRWINUpdateResource resource, Guid? resourceId) {
			return resource;
		}

		public bool UpdateQualsReplaceFlag(string jobName) {
			return true;
		}

		public PersonsResults PersonsToIRWIN(string jobName) {
			return new PersonsResults();
		}

		public PersonsResults AddResourcesToIRWIN(string jobName, int? personMaxLimit = null) {
			return new PersonsResults();
		}

		public PersonsResults UpdateResourcesToIRWIN(string jobName) {
			return new PersonsResults();
		}

		public PersonsResults DeleteResourcesFromIRWIN(string jobName) {
			return new PersonsResults();
		}

		public QualsResults QualsToIRWIN(string jobName) {
			return new QualsResults();
		}

		public QualsResults AddQualificationsToIRWIN(string jobName) {
			return new QualsResults();
		}

		public QualsResults UpdateQualificationsToIRWIN(string jobName) {
			return new QualsResults();
		}

		public QualsResults DeleteQualificationsFromIRWIN(string jobName) {
			return new QualsResults();
		}

		public bool UpdateJobsFromIRWIN() {
			return false;
		}

		public bool ImportIRWINExperiences() {
			return true;
		}
	}
}
