/*
 * Keeps local person and qualification records in step with the remote IRWIN service, and imports
 * IRWIN experience records and incidents into local records. Local rows come from irwinRepository
 * and are mapped by mappingService into IRWIN models. restService makes the remote call, and the
 * outcome (global IDs, action, quarantine flag, log IDs) is written back through irwinRepository.
 * Single-record methods return a GUID, bool or status string. The batch job methods are chosen by
 * job name, collect per-record outcomes in a PersonsResults or QualsResults object, and end by
 * writing one job log entry with start and end times. The constructor wires one HttpClient,
 * repository and environment service into every collaborator, so they all share that state.
 */
using TorveLia.IRWIN.Mapping;
using TorveLia.IRWIN.Models;
using TorveLia.IRWIN.Utility;
using TorveLia._1Utility;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Http;

namespace TorveLia.IRWIN.Services
{
    /// <summary>
    /// Most remote calls go through restService. Most local reads and writes go through
    /// irwinRepository, both keyed by the user ID given at construction.
    /// </summary>
    public class IRWINControlService : IControlService
    {
        /// <summary>
        /// Handed to restService in the constructor and not used directly anywhere else in this
        /// class.
        /// </summary>
        private HttpClient httpClient;
        private MappingService mappingService;
        private IRWINRepository irwinRepository;
        /// <summary>
        /// Handed to restService so it can authenticate its calls; the control service never reads
        /// a token itself.
        /// </summary>
        private ITokenProvider tokenProvider;
        private IRWINRestService restService;
        private IRWINEnvironmentService environmentService;
        /// <summary>
        /// Passed to repository lookups, pending-request inserts and log entries, so every record
        /// this service writes carries the same user.
        /// </summary>
        private int currentUserId;
        /// <summary>
        /// Only used to turn IRWIN epoch timestamps into DateTime values during the experience
        /// import.
        /// </summary>
        private TimeService timeService;
        /// <summary>
        /// Only used to build the URLs stored in result objects and job logs; the remote calls
        /// themselves are made by restService.
        /// </summary>
        private IrwinUrlBuilder urlBuilder;

        /// <summary>
        /// Each optional dependency left null is replaced by a new default instance. The order
        /// matters: the repository must be set before the default environment service is built from
        /// it, and both must exist before the URL builder and rest service are created.
        /// </summary>
        public IRWINControlService(int currentUserId, ITokenProvider tokenProvider, HttpClient httpClient = null, IRWINRepository irwinRepo = null, IRWINEnvironmentService enviroService = null)
        {
            this.tokenProvider = tokenProvider;
            this.currentUserId = currentUserId;
            if (httpClient != null)
            {
                this.httpClient = httpClient;
            }
            else
            {
                this.httpClient = new HttpClient();
            }

            if (irwinRepo != null)
            {
                this.irwinRepository = irwinRepo;
            }
            else
            {
                this.irwinRepository = new IRWINRepository();
            }

            if (enviroService != null)
            {
                this.environmentService = enviroService;
            }
            else
            {
                // Built from whichever repository was chosen just above, so a repository passed in
                // by the caller also backs the default environment service.
                this.environmentService = new IRWINEnvironmentService(irwinRepository);
            }

            this.urlBuilder = new IrwinUrlBuilder(environmentService);

            this.mappingService = new MappingService();
            // The rest service gets the same client, user, token provider, repository and
            // environment as this class, so remote calls and their logging use one shared
            // configuration.
            this.restService = new IRWINRestService(this.httpClient, currentUserId, this.tokenProvider, irwinRepository, environmentService);
            this.timeService = new TimeService();
        }

        /// <summary>
        /// Reads the credentials for the current environment on every call and returns the
        /// decrypted username in lower case. This value is stamped into ResourceSOR on outgoing
        /// person records. Batch jobs call it once before their loops rather than once per row.
        /// </summary>
        private string GetResourceSOR()
        {
            IRWINCredentialsService rService = new IRWINCredentialsService();
            IRWINEnvironment environment = environmentService.GetCurrentEnvironment();
            IRWINCredentials credential = rService.GetCredentials(environment);
            string sor = (credential.DecryptedUsername.ToLower());

            return sor;
        }

        /// <summary>
        /// Returns the person's IRWIN GUID, or null when there is no local row or nothing was
        /// added. A row that has an IRWINGlobalID is updated or removed remotely, depending on
        /// IsIntegration. A row without one is added when IsIntegration is 1.
        /// </summary>
        public Guid? UpdatePersonResourceForIRWIN(int personId)
        {
            //Given a personId, update all details of the Person, syncing with IRWIN
            DataRow person = irwinRepository.GetIRWINResource(personId, currentUserId);
            // Stays null unless the row already has a global ID or an add succeeds. The add branch
            // further down keys off this value.
            Guid? personGuid = null;
            int IsIntegration = 0;

            if (person != null)
            {
                // Converted to an int, so 1 selects the update/add paths and any other value
                // selects the removal path.
                IsIntegration = Convert.ToInt32(person["IsIntegration"]);
                IRWINUpdateResource resource = mappingService.MapTableToIRWINFormat<IRWINUpdateResource>(person);
                // Overwrites whatever ResourceSOR the mapped row carried with the lower-cased
                // credential username.
                resource.ResourceSOR = GetResourceSOR();

                if (person["IRWINGlobalID"] != DBNull.Value)
                {
                    List<ResourceFeature> features = ResourceFeature.CreateFeatures(resource);
                    // Set as soon as the row has an IRWINGlobalID, using the mapped IrwinRID. A
                    // row whose remote resource is not found therefore returns this GUID with no
                    // remote write and no add.
                    personGuid = new Guid(resource.IrwinRID);
                    IRWINUpdateResource irwinResource = GetResourceByGuid(personGuid);

                    if (irwinResource != null)
                    {
                        if (IsIntegration == 1)
                        {
                            //we need to update
                            IRWINUpdateResponse response = restService.UpdatePersonResource(features, Convert.ToInt32(personId));
                            // Defaults to 0. It becomes 1 only when the first update result
                            // reports IsQuarantined 1, and it is stored with the update date.
                            int? IsQuarantined = new int?(0);

                            if (response.updateResults != null && response.updateResults.Count > 0 && response.updateResults[0].attributes.IsQuarantined == 1)
                            {
                                IsQuarantined = new int?(1);
                            }

                            irwinRepository.UpdateIRWINPersonUpdateDate(personId, personGuid, IRWINAction.Update, IsQuarantined);
                        }
                        else
                        {
                            // Delete all qualification at IRWIN
                            DeleteAllQualificationByPerson(personId);

                            // Removal is sent as a validation with IsValid 0. It runs only after
                            // every linked qualification has been deleted remotely by the call
                            // above.
                            List<ValidateResourceFeature> featuresValidate = ValidateResourceFeature.CreateFeatures(resource, 0, null);
                            restService.ValidatePerson(featuresValidate, Convert.ToInt32(personId), "Delete");
                            // The local record is cleared with a null GUID and the Delete action.
                            // The method still returns the GUID it read earlier.
                            irwinRepository.UpdateIRWINPersonUpdateDate(personId, null, IRWINAction.Delete, 0);

                        }
                    }
                }

                //insert as a new person
                if (!personGuid.HasValue && IsIntegration == 1)
                {
                    List<AddResourceFeature> features = AddResourceFeature.CreateFeatures(resource);
                    IRWINAddResponse response = restService.AddPersonResource(features, personId);
                    // The GUID from the first add result becomes the return value and is stored
                    // locally with the Add action.
                    personGuid = response.addResults[0].IrwinRID;

                    int? IsQuarantined = new int?(0);
                    if (response.addResults[0].attributes.IsQuarantined == 1)
                        IsQuarantined = new int?(1);

                    irwinRepository.UpdateIRWINPersonUpdateDate(personId, personGuid, IRWINAction.Add, IsQuarantined);
                }
            }

            return personGuid;
        }

        /// <summary>
        /// type "Delete" first deletes all of the person's qualifications and records a Delete. Any
        /// other type records an Update that keeps the GUID. The remote resource's own fields are
        /// sent back with the given validity and quarantine values. Returns true whenever the local
        /// row has an IRWINGlobalID, even if the remote resource was not found; otherwise false.
        /// </summary>
        public bool ValidatePersonResourceForIRWIN(int personId, int? IsValid, int? IsQuarantined, string type = "Delete", bool? overwriteResourceSOR = null, string generalStatus = null, bool overwriteIsValid = false)
        {
            DataRow person = irwinRepository.GetIRWINResource(personId, currentUserId);

            if (person != null)
            {
                Guid? personGuid = null;
                if (person["IRWINGlobalID"] != DBNull.Value)
                {
                    // Read straight from the column here, unlike the sync method, which uses the
                    // mapped IrwinRID.
                    personGuid = new Guid(person["IRWINGlobalID"].ToString());
                    IRWINUpdateResource irwinResource = GetResourceByGuid(personGuid);

                    if (irwinResource != null)
                    {
                        //Delete all qualification at IRWIN
                        if (type == "Delete")
                        {
                            DeleteAllQualificationByPerson(personId);
                        }
                        string ResourceSOR = null;
                        // Only an explicit true replaces ResourceSOR. With null or false, a null
                        // SOR is passed to CreateFeatures.
                        if (overwriteResourceSOR == true)
                        {
                            ResourceSOR = GetResourceSOR();
                        }
                        List<ValidateResourceFeature> features = ValidateResourceFeature.CreateFeatures(irwinResource, IsValid, IsQuarantined, ResourceSOR, generalStatus, overwriteIsValid);
                        restService.ValidatePerson(features, Convert.ToInt32(personId), type);
                    }

                    // The local update runs even when the remote lookup returned null, so the
                    // local state changes without any remote call.
                    if (type == "Delete")
                    {
                        irwinRepository.UpdateIRWINPersonUpdateDate(personId, null, IRWINAction.Delete, IsQuarantined);
                    }
                    else
                    {
                        irwinRepository.UpdateIRWINPersonUpdateDate(personId, personGuid, IRWINAction.Update, IsQuarantined);
                    }


                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Loads the person's qualification rows and sends a remote delete for each one that
        /// already has a QualGlobalID. Rows without one have never been pushed and are skipped. A
        /// delete that returns null leaves that row's local state unchanged, and the loop moves on.
        /// </summary>
        public void DeleteAllQualificationByPerson(int personId)
        {
            DataSet capabilities = irwinRepository.GetIRWINCapabilities(personId, null);
            foreach (DataRow row in capabilities.Tables[0].Rows)
            { 
                //lets make sure it already has an IRWIN id
                if (row["QualGlobalID"] != DBNull.Value)
                {
                    IRWINUpdateResourceCapability resourceCapability = mappingService.MapTableToIRWINFormat<IRWINUpdateResourceCapability>(row);
                    // DeletePersonQualification records the local Delete date itself when the
                    // remote call returns a response.
                    DeletePersonQualification(resourceCapability, Convert.ToInt32(row["QualificationID"])); 
                }
            }
        }

        /// <summary>
        /// Moves the person's remote resource to the given ResourceSOR after deleting all its
        /// qualifications there. Returns true when the local row has a global ID. Otherwise,
        /// including when there is no local row, it queues a pending "Transfer" request for later
        /// and returns false.
        /// </summary>
        public bool TransferPersonResourceForIRWIN(int personId, string ResourceSOR)
        {
            DataRow person = irwinRepository.GetIRWINResource(personId, currentUserId);

            if (person != null)
            {
                Guid? personGuid = null;
                if (person["IRWINGlobalID"] != DBNull.Value)
                {
                    personGuid = new Guid(person["IRWINGlobalID"].ToString());
                    IRWINUpdateResource irwinResource = GetResourceByGuid(personGuid);
                    //just to make sure resource is actually there
                    if (irwinResource != null)
                    {
                        //Delete all qualification at IRWIN
                        DeleteAllQualificationByPerson(personId);

                        List<TransferResourceFeature> features = TransferResourceFeature.CreateFeatures(irwinResource, ResourceSOR);
                        restService.TransferPerson(features, Convert.ToInt32(personId));
                    }
                    // Runs whether or not the remote resource was found. It clears the stored GUID
                    // with an Update action and quarantine 0.
                    irwinRepository.UpdateIRWINPersonUpdateDate(personId, null, IRWINAction.Update, 0);
                    return true;
                }
            }

            // Reached when there is no local row or no global ID, so the transfer is retried later
            // through the pending-request table.
            irwinRepository.InsertPendingRequest(currentUserId, "Transfer", "Person", personId);

            return false;
        }

        public IRWINUpdateResource GetResourceByGuid(Guid? resourceId)
        {
            // Null and Guid.Empty both mean "no remote resource". Lookup errors are passed
            // on to the caller, so "failed" is not mistaken for "missing".
            if (resourceId != null && resourceId != Guid.Empty)
            {
                IRWINUpdateResource irwinResource = restService.GetResource((Guid)resourceId);
                return irwinResource;
            }
            return null;
        }

        /// <summary>
        /// Resolves a remote resource, trying the GUID first. Without a usable GUID but with a
        /// positive person ID, it syncs the person first, which can add them remotely, and fetches
        /// by the GUID that sync returns. Any exception yields null, so unlike GetResourceByGuid a
        /// failure looks the same as a missing resource.
        /// </summary>
        public IRWINUpdateResource GetResourceByGuidPersonId(Guid? resourceId, int? personId)
        {
            try
            {
                if (resourceId != null && resourceId != Guid.Empty)
                {
                    IRWINUpdateResource irwinResource = restService.GetResource((Guid)resourceId);
                    return irwinResource;
                }

                if (personId != null && personId > 0)
                {
                    // This call can write to IRWIN and to local records: it may add, update or
                    // remove the person, not just look them up.
                    Guid? personGuid = UpdatePersonResourceForIRWIN((int)personId);
                    if (personGuid != null)
                    {
                        IRWINUpdateResource irwinResource = restService.GetResource((Guid)personGuid);
                        return irwinResource;
                    }
                    return null;
                }
            }
            catch
            {
                return null;
            }
            return null;
        }

        /// <summary>
        /// Avoids a duplicate capability. It first asks IRWIN for an existing capability with this
        /// resource and capability-type pair and reuses that CID. Only when none is found does it
        /// add one. Returns the capability GUID, or null when the add returned nothing.
        /// </summary>
        private Guid? AddPersonQualification(IRWINUpdateResourceCapability resourceCapability, int qualificationId)
        {
            Guid? capabilityGuid = null;
            // Check if already have capability, get the cID
            IRWINUpdateResourceCapability response = restService.GetResourceCapability(new Guid(resourceCapability.IrwinRID), new Guid(resourceCapability.IrwinCTID));

            if (response != null)
            {
                capabilityGuid = new Guid(response.IrwinCID);
                // An existing remote capability is still recorded locally as an Add, so the local
                // row picks up the remote CID.
                irwinRepository.UpdateIRWINQualificationUpdateDate(qualificationId, IRWINAction.Add, capabilityGuid);
            }
            else
            {
                IRWINAddResponse addResponse = restService.AddPersonQualification(resourceCapability, qualificationId);
                if (addResponse != null)
                {
                    // Only the first add result is read; its GlobalID is the new capability ID.
                    capabilityGuid = addResponse.addResults[0].GlobalID;
                    irwinRepository.UpdateIRWINQualificationUpdateDate(qualificationId, IRWINAction.Add, capabilityGuid);
                }
            }

            return capabilityGuid;
        }

        /// <summary>
        /// Sends the update and, when a response comes back, stores the Update date with the first
        /// result's GlobalID. That GlobalID is null when there are no results. Callers treat a null
        /// response as failure.
        /// </summary>
        private IRWINUpdateResponse UpdatePersonQualification(IRWINUpdateResourceCapability resourceCapability, int qualificationId)
        {
            IRWINUpdateResponse isUpdated = restService.UpdatePersonQualification(resourceCapability, qualificationId);
            if (isUpdated != null)
            {
                irwinRepository.UpdateIRWINQualificationUpdateDate(qualificationId, IRWINAction.Update, isUpdated.updateResults?.FirstOrDefault()?.GlobalID);
            }

            return isUpdated;
        }

        /// <summary>
        /// Mirrors the update helper with the Delete action. The returned response lets callers
        /// tell a completed call from a null one.
        /// </summary>
        private IRWINUpdateResponse DeletePersonQualification(IRWINUpdateResourceCapability resourceCapability, int qualificationId)
        {
            IRWINUpdateResponse isUpdated = restService.DeletePersonQualification(resourceCapability, qualificationId);
            if (isUpdated != null)
            {
                irwinRepository.UpdateIRWINQualificationUpdateDate(qualificationId, IRWINAction.Delete, isUpdated.updateResults?.FirstOrDefault()?.GlobalID);
            }

            return isUpdated;
        }

        /// <summary>
        /// Syncs the person first and continues only when that sync yields a GUID. Each
        /// qualification row is then processed on its own by UpdateQualificationsForIRWIN, which
        /// reloads the row by qualification ID. Returns false if any message contains "operation
        /// was not successful." in any case.
        /// </summary>
        public bool UpdatePersonQualificationsForIRWIN(int personId)
        {
            bool result = true;
            string isUpdated = null;
            //lets make sure the person is synced
            if (UpdatePersonResourceForIRWIN(personId).HasValue)
            {
                DataSet capabilities = irwinRepository.GetIRWINCapabilities(personId, null);
                if (capabilities != null && capabilities.Tables.Count > 0 && capabilities.Tables[0].Rows.Count > 0)
                {
                    // Only the first row's PersonGlobalID is checked before looping over all rows
                    // for this person.
                    DataRow row = capabilities.Tables[0].Rows[0];
                    //lets make sure the person is synced
                    if (row["PersonGlobalID"] != DBNull.Value)
                    {
                        foreach (DataRow capability in capabilities.Tables[0].Rows)
                        {
                            int qualId = Convert.ToInt32(capability["QualificationId"]);
                            isUpdated = UpdateQualificationsForIRWIN(qualId);
                            // Example: "The integration add operation was not successful."
                            // lower-cases to a match and sets false. "Qual X was not found." and a
                            // null return leave the result true.
                            if (isUpdated != null && isUpdated.ToLower().Contains("operation was not successful."))
                                result = false;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Pushes one qualification to IRWIN. It works out the capability type and the remote
        /// person, then adds, updates or deletes the capability. Returns "Success", a
        /// not-successful message, a not-found message, or null when there is no row, no remote
        /// resource, or an exception occurred.
        /// </summary>
        public string UpdateQualificationsForIRWIN(int qualId)
        {
            try
            {
                DataSet capabilities = irwinRepository.GetIRWINCapabilities(null, qualId);

                if (capabilities != null && capabilities.Tables.Count > 0 && capabilities.Tables[0].Rows.Count > 0)
                {
                    DataRow row = capabilities.Tables[0].Rows[0];
                    Guid? personGuid = null;
                    Guid? jobGuid = null;
                    // PersonID and JobID are read through ToString and Convert, so DBNull in
                    // either column throws and the catch returns null.
                    int personId = Convert.ToInt32(row["PersonID"].ToString());
                    int qualificationId = Convert.ToInt32(row["QualificationId"]);
                    string positionCode = row["PositionCode"].ToString();
                    int jobId = Convert.ToInt32(row["JobID"].ToString());
                    if (row["JobGlobalID"] != DBNull.Value)
                    {
                        jobGuid = new Guid(row["JobGlobalID"].ToString());
                    }

                    //lets make sure the position is mapped locally
                    if (jobGuid == null || jobGuid == Guid.Empty)
                    {
                        IRWINResourceCapabilityType position = GetCapabilityTypeByJobCode((string)positionCode, (int)jobId, jobGuid);
                        if (position != null) jobGuid = new Guid(position.IrwinCTID);
                    }

                    // Still no capability type, so the qualification is queued as a pending Add
                    // and the caller gets a "not found" message instead of a remote call.
                    if (jobGuid == null || jobGuid == Guid.Empty)
                    {
                        //couldn't retrieve jobGuid, so put it in pendingrequest
                        irwinRepository.InsertPendingRequest(currentUserId, "Add", "Qualifications", null, qualId, null, null, null, true);
                        return "Qual " + positionCode + " was not found.";
                    }

                    //lets make sure the person is synced
                    if (row["PersonGlobalID"] != DBNull.Value)
                    {
                        personGuid = new Guid(row["PersonGlobalID"].ToString());
                    }

                    // With no stored PersonGlobalID this can sync or add the person remotely
                    // before the capability is sent.
                    IRWINUpdateResource irwinResource = GetResourceByGuidPersonId(personGuid, personId);

                    if (irwinResource != null)
                    {
                        // lets make sure the person guid is updated if necessary
                        personGuid = new Guid(irwinResource.IrwinRID);

                        IRWINUpdateResourceCapability resourceCapability = mappingService.MapTableToIRWINFormat<IRWINUpdateResourceCapability>(row);
                        resourceCapability.IrwinCTID = Formatter.FormatGuid(new Guid(jobGuid.ToString()));
                        resourceCapability.IrwinRID = Formatter.FormatGuid(new Guid(personGuid.ToString()));
                        // The mapped capability ID must parse as a GUID. Guid.Empty means the
                        // capability is not on IRWIN yet and selects the add branch below.
                        Guid? capabilityGuid = new Guid(resourceCapability.IrwinCID);

                        if (capabilityGuid != null && capabilityGuid != Guid.Empty) //already exist, update using the same CID
                        {
                            //lets make sure we can update in IRWIN
                            bool isPersonActive = IsResourceActive(irwinResource);
                            bool isPersonOnAssignment = IsResourceOnAssignment(irwinResource);
                            // Parsed from the column's text, so the value must read as "True" or
                            // "False".
                            bool isExpired = Convert.ToBoolean(row["IsExpired"].ToString());
                            // Example: remote IsValid 0, local IsExpired true and
                            // OperationalStatus containing "Returned From Assignment" deletes the
                            // capability. The same person still on assignment gets an update
                            // instead.
                            if ((!isPersonActive && isExpired) && !isPersonOnAssignment)
                            {
                                IRWINUpdateResponse response1 = DeletePersonQualification(resourceCapability, qualificationId);
                                if (response1 != null)
                                {
                                    return "The integration operation was successful for invalid qualification.";
                                }
                                return "The integration update operation was not successful.";
                            }
                            IRWINUpdateResponse response = UpdatePersonQualification(resourceCapability, qualificationId);
                            if (response != null)
                            {
                                return "Success";
                            }
                            return "The integration update operation was not successful."; ;
                        }
                        else
                        {
                            // Checks for an existing remote capability before adding, so a
                            // capability IRWIN already has is linked rather than duplicated.
                            capabilityGuid = AddPersonQualification(resourceCapability, qualificationId);
                            if (capabilityGuid == null)
                            {
                                return "The integration add operation was not successful.";
                            }
                            return "Success";
                        }
                    }
                }
            }
            catch
            {
                return null;
            }

            return null;
        }

        /// <summary>
        /// A resource counts as inactive when IsValid is 0 or GeneralStatus contains "unavailable"
        /// in any case. Otherwise, including a null status, it is active.
        /// </summary>
        private bool IsResourceActive(IRWINUpdateResource resource)
        {
            bool isResourceActive = true;
            //if isValid == 0, resource is not active
            if (resource.IsValid == 0) isResourceActive = false;
            //if GeneralStatus contains Unavailable
            if (resource.GeneralStatus != null && resource.GeneralStatus.ToLower().Contains("Unavailable".ToLower())) isResourceActive = false;

            return isResourceActive;
        }

        /// <summary>
        /// Resolves the resource by person ID only, which can sync the person remotely. A resource
        /// that cannot be resolved counts as not on assignment.
        /// </summary>
        public bool IsPersonOnAssignment(int personId)
        {
            IRWINUpdateResource resource = GetResourceByGuidPersonId(null, personId);
            return IsResourceOnAssignment(resource);
        }

        /// <summary>
        /// Example: OperationalStatus "Assigned" returns true. "returned from assignment" in any
        /// case, a null status or a null resource returns false.
        /// </summary>
        private bool IsResourceOnAssignment(IRWINUpdateResource resource)
        {
            //if OperationalStatus contain "Returned From Assignment", resource is not on assignment
            if (resource == null || resource.OperationalStatus == null || resource.OperationalStatus.ToLower().Contains("Returned From Assignment".ToLower()))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Deletes one qualification remotely. Returns true on a non-null delete response, or when
        /// the qualification was never pushed, in which case its pending request is removed.
        /// Returns false when there is no row, the mapping gives null, or the delete returned null.
        /// </summary>
        public bool DeleteQualificationsFromIRWIN(int qualId)
        {
            DataSet capabilities = irwinRepository.GetIRWINCapabilities(null, qualId);

            if (capabilities != null && capabilities.Tables.Count > 0 && capabilities.Tables[0].Rows.Count > 0)
            {
                DataRow row = capabilities.Tables[0].Rows[0];

                //check with irwin if the capability is in there
                if (row["QualGlobalID"] != DBNull.Value)
                {
                    Guid? qualGuid = new Guid(row["QualGlobalID"].ToString());
                    IRWINUpdateResourceCapability resourceCapability = mappingService.MapTableToIRWINFormat<IRWINUpdateResourceCapability>(row);
                    

                    if (resourceCapability != null)
                    {
                        IRWINUpdateResponse response = DeletePersonQualification(resourceCapability, qualId);
                        if (response != null)
                        {
                            //there WAS a qual at IRWIN and it was succesfully deleted
                            return true;
                        }
                        return false;
                    }
                }
                else
                {
                    //it wasn't pushed out to irwin, because it's probably inactive
                    irwinRepository.DeletePendingRequest(null, null, qualId);
                    // A qualification without a QualGlobalID has nothing to remove on IRWIN, so
                    // clearing its queued request is enough to report success.
                    return true;
                }

            }
            return false;
        }

        /// <summary>
        /// Returns null for a null or empty ID and for any exception from the remote lookup.
        /// </summary>
        public IRWINUpdateResourceCapability GetCapabilityByGuid(Guid? capabilityId)
        {
            try
            {
                if (capabilityId != null && capabilityId != Guid.Empty)
                {
                    IRWINUpdateResourceCapability capability = restService.GetResourceCapabilityByGuid((Guid)capabilityId);
                    return capability;
                }
            }
            catch
            {
                return null;
            }
            return null;
        }

        /// <summary>
        /// Queries IRWIN for the capability type with this job code. When it has a non-empty ID
        /// that differs from the known one, including when the known one is null, that ID is saved
        /// onto the local job. When no ID comes back, a "not found" query log entry is written. The
        /// type is returned either way; a null code or an exception returns null.
        /// </summary>
        public IRWINResourceCapabilityType GetCapabilityTypeByJobCode(string jobCode, int jobId, Guid? jobGlobalId)
        {
            try
            {
                if (jobCode != null)
                {

                    IRWINResourceCapabilityType type = restService.GetResourceCapabilityType(jobCode);

                    if (type != null && type.IrwinCTID != null)
                    {
                        Guid guid = new Guid(type.IrwinCTID);
                        // Comparing with a null Guid? is always unequal, so a job with no stored
                        // global ID always gets the found one saved.
                        if (guid != Guid.Empty && guid != jobGlobalId)
                        {
                            irwinRepository.UpdateIRWINJobGlobalId(jobId, guid);
                        }
                    }
                    else
                    {
                        int logID = irwinRepository.InsertLog(currentUserId, jobId, null, "Job", "Query", null, null, "Qual " + jobCode + " was not found.");
                    }
                    return type;
                }
            }
            catch
            {
                return null;
            }
            return null;
        }

        /// <summary>
        /// Loads the persons whose experience should be imported and fetches their newer IRWIN
        /// experience records. Each record becomes a local Experience, inserted or updated, with
        /// its incident resolved or created locally. One result per record is returned. A record
        /// whose incident cannot be resolved is reported as "Incident not found"; it is neither
        /// saved nor logged, and the person's last-import date is not advanced.
        /// </summary>
        public List<ImportExperienceResult> ImportExperience(Incidents existingIncidents, HazardTypes existingHazardTypes, EvaluationTypes existingEvaluationTypes, ExperienceTypes existingExperienceTypes)
        {
            // Taken once before any remote call, so every person updated in this run gets the same
            // last-import time.
            DateTime importDateTime = DateTime.Now;
            List<ImportExperienceResult> experienceImportResults = new List<ImportExperienceResult>();

            List<PersonsToImportExperience> personsToImportExperience = GetPersonsToImportExperience();
            List<IRWINExperience> irwinExperiences = GetUpdatedExperienceRecordsFromIRWIN(personsToImportExperience);

            foreach (IRWINExperience irwinExperience in irwinExperiences)
            {
                string extraComment = null;

                ImportExperienceResult immportExperienceResult = new ImportExperienceResult();
                immportExperienceResult.ImportDate = DateTime.Now;
                immportExperienceResult.IRWINID = new Guid(irwinExperience.IrwinID);
                immportExperienceResult.IRWINEID = new Guid(irwinExperience.IrwinEID);

                Experience experience = new Experience();
                // Imported records are written with user ID "0".
                experience.UserID = "0"; //system import set user id to 0

                // Looks up an existing local experience by its IRWIN experience ID. When one is
                // found, its ID goes into ItemID and the record is updated instead of inserted.
                int? existingExperienceId = EntryExists.ifEntryExistGetId("Experiences", "IrwinGlobalID", irwinExperience.IrwinEID, "ExperienceID");

                if (existingExperienceId != null)
                {
                    experience.ItemID = existingExperienceId.ToString();
                }

                experience.IRWINGlobalID = new Guid(irwinExperience.IrwinEID);
                immportExperienceResult.IRWINEID = new Guid(irwinExperience.IrwinEID);

                if (irwinExperience.ExperienceFromDate != null)
                {
                    // IRWIN dates arrive as epoch values and are stored as DateTime strings.
                    experience.ExperienceDate = timeService.ConvertEpochTimeToDateTime((long)irwinExperience.ExperienceFromDate).ToString();
                }

                extraComment = irwinExperience.EvaluationComments;
                experience.Comments = extraComment;

                // The owning person and job are found by matching the record's capability ID
                // against the QualificationIRWINID values of the import list.
                immportExperienceResult.PersonID = personsToImportExperience.Where(p => p.QualificationIRWINID == new Guid(irwinExperience.IrwinCID)).FirstOrDefault().PersonID;
                experience.PersonID = immportExperienceResult.PersonID.ToString();

                // An evaluation that maps to no local code gets -1, which is stored as the string
                // "-1".
                int evaluationTypeId = QueryDataView(existingEvaluationTypes, "CodeAbbrev", ConvertIRWINEvaluationType(irwinExperience.Evaluation), "CodeID");
                experience.EvaluationID = evaluationTypeId.ToString();

                immportExperienceResult.JobID = personsToImportExperience.Where(p => p.QualificationIRWINID == new Guid(irwinExperience.IrwinCID)).FirstOrDefault().JobID;
                experience.JobID = immportExperienceResult.JobID.ToString();

                if (irwinExperience.ExperienceToDate != null && irwinExperience.ExperienceFromDate != null)
                {
                    // Only set when both dates exist; see CalculateOperationalPeriod for the
                    // inclusive day count.
                    experience.OperationalPeriods = CalculateOperationalPeriod(
                        timeService.ConvertEpochTimeToDateTime((long)irwinExperience.ExperienceFromDate),
                        timeService.ConvertEpochTimeToDateTime((long)irwinExperience.ExperienceToDate)
                    ).ToString();
                }

                experience.ExperienceTypeID = QueryDataView(existingExperienceTypes, "CodeAbbrev", ConvertIRWINCapacity(irwinExperience.Capacity), "CodeID").ToString();

                int incidentId = GetIncidentId(irwinExperience, existingIncidents, existingHazardTypes);
                if (incidentId != -1)
                {
                    experience.IncidentID = incidentId.ToString();

                    // A non-blank ItemID other than "0" means the record exists locally. Updates
                    // keep IRWIN's comment as is; inserts get an "(Imported from IRWIN)" marker.
                    if (!string.IsNullOrWhiteSpace(experience.ItemID) && experience.ItemID != "0")
                    {
                        //update the record
                        experience.Update();
                    }
                    else
                    {
                        //insert new record
                        if (extraComment != null)
                        {
                            experience.Comments = extraComment + " (Imported from IRWIN)";
                        }
                        else
                        {
                            experience.Comments = "(Imported from IRWIN)";
                        }
                        experience.Insert();
                    }

                    // ReturnCode -1 marks a failed write, and the experience's error message
                    // becomes the result. Otherwise the text from MaintainQuals is used, and blank
                    // text becomes "Successfully Imported".
                    if (experience.ReturnCode == -1)
                    {
                        immportExperienceResult.Success = false;
                        immportExperienceResult.Result = experience.ErrorMessage;
                    }
                    else
                    {
                        immportExperienceResult.Result = experience.MaintainQuals();
                        if (String.IsNullOrWhiteSpace(immportExperienceResult.Result))
                        {
                            immportExperienceResult.Result = "Successfully Imported";
                        }
                        immportExperienceResult.Success = true;
                    }

                    irwinRepository.InsertImportExperienceResult(immportExperienceResult.PersonID, immportExperienceResult.JobID,
                        immportExperienceResult.IRWINID, immportExperienceResult.IRWINEID, immportExperienceResult.ImportDate,
                        immportExperienceResult.Result, immportExperienceResult.Success);
                    // Advances the person's last-import date to the run's start time, so the next
                    // run asks IRWIN only for records after it.
                    irwinRepository.UpdatePersonLastImportExperienceDate((int)immportExperienceResult.PersonID, importDateTime);
                }
                else
                {
                    immportExperienceResult.Success = false;
                    immportExperienceResult.Result = "Incident not found";
                }
                experienceImportResults.Add(immportExperienceResult);
            }

            return experienceImportResults;
        }

        /// <summary>
        /// Counts calendar spans inclusively. Example: from the 1st at 08:00 to the 3rd at 20:00 is
        /// 2 days 12 hours; Days gives 2, plus 1 gives 3. The same day gives 1.
        /// </summary>
        private int CalculateOperationalPeriod(DateTime fromDate, DateTime toDate)
        {
            return (toDate - fromDate).Days + 1;
        }

        /// <summary>
        /// Resolves the local incident ID in three steps. It matches by IRWIN ID in the cached
        /// list, then fetches the incident remotely and matches by its UniqueFireIdentifier, and
        /// finally inserts a new local incident. Returns -1 when the remote incident is not found
        /// or any step throws.
        /// </summary>
        private int GetIncidentId(IRWINExperience irwinExperience, Incidents existingIncidents, HazardTypes existingHazardTypes)
        {
            try
            {
                int existingIncidentId = QueryDataView(existingIncidents, "IRWINID", new Guid(irwinExperience.IrwinID), "IncidentID");

                if (existingIncidentId == -1)
                {
                    IRWINIncident irwinIncident = restService.GetIncident(new Guid(irwinExperience.IrwinID));
                    if (irwinIncident != null)
                    {
                        existingIncidentId = QueryDataView(existingIncidents, "IncidentNumber", irwinIncident.UniqueFireIdentifier, "IncidentID");

                        if (existingIncidentId == -1)
                        {
                            Incident localIncident = new Incident();
                            localIncident.IRWINID = new Guid(irwinExperience.IrwinID);
                            localIncident.IncidentNumber = irwinIncident.UniqueFireIdentifier;
                            localIncident.IncidentName = irwinIncident.IncidentName;
                            localIncident.HazardTypesObj = existingHazardTypes;
                            // The local hazard type comes from the incident type category: "WF"
                            // stays "WF", and everything else maps to "AH".
                            localIncident.HazardTypeID = QueryDataView(existingHazardTypes, "CodeAbbrev", ConvertIRWINIncidentType(irwinIncident.IncidentTypeCategory), "CodeID").ToString();
                            // Cast from a nullable value, so an incident with no discovery time
                            // throws here and the method returns -1.
                            localIncident.StartDate = timeService.ConvertEpochTimeToDateTime((long)irwinIncident.FireDiscoveryDateTime).ToString();
                            localIncident.Insert();
                            // The insert's return code is the new incident ID. It is copied into
                            // ItemID before the cached list is updated.
                            localIncident.ItemID = localIncident.ReturnCode.ToString();
                            // Adding the new incident to the shared list lets later experiences
                            // for the same incident in this run match at the first lookup, without
                            // another remote call or a second insert.
                            existingIncidents.UpdateDataTable(localIncident); ////update the local property existing incidents
                            return localIncident.ReturnCode;
                        }

                        return existingIncidentId;
                    }
                }
                else
                {
                    return existingIncidentId;
                }
            }
            catch
            {
                return -1;
            }

            return -1;
        }

        /// <summary>
        /// Looks up a code list through its DataView. It clears any row filter, shows current rows
        /// and sorts on the key column, because FindRows searches only the sort column. The first
        /// match's idField is returned as an int; no match or any exception returns -1.
        /// </summary>
        private int QueryDataView(ListSource source, string sortKey, object value, string idField)
        {
            try
            {
                DataView DV = source.GetDataView();
                DV.RowFilter = "";
                DV.RowStateFilter = DataViewRowState.CurrentRows;
                DV.Sort = sortKey;

                DataRowView[] rowView = DV.FindRows(value);
                if (rowView.Length != 0)
                {
                    return Convert.ToInt32(rowView[0][idField]);
                }
                return -1;
            }
            catch { }
            return -1;
        }

        /// <summary>
        /// Example: " wf " becomes "WF". "AH", any other value, empty or whitespace all become
        /// "AH".
        /// </summary>
        private string ConvertIRWINIncidentType(string incidentType)
        {
            /* IRWIN (Exacty these) 
             * "WF";
                 "AH";
             * Our existing types:
             * AV
               DR
               EQ
               FL
               HU
               SE
               TO
               VO
               WF
             */

            if (String.IsNullOrWhiteSpace(incidentType))
            {
                return "AH";
            }
            else
            {
                switch (incidentType.Trim().ToUpper())
                {
                    case "WF":
                        return "WF";
                    default:
                        return "AH";
                }
            }
        }

        /// <summary>
        /// Example: "trainee" becomes "TRN". "JOB", any other value, empty or whitespace all become
        /// "JOB".
        /// </summary>
        private string ConvertIRWINCapacity(string capacity)
        {
            //IRWIN:
            //JOB
            //TRAINEE
            /*
             *  Our Existing: 
                JOB
                TRN
             */

            if (String.IsNullOrWhiteSpace(capacity))
            {
                return "JOB";
            }
            else
            {
                switch (capacity.Trim().ToUpper())
                {
                    case "TRAINEE":
                        return "TRN";
                    default:
                        return "JOB";
                }
            }
        }

        /// <summary>
        /// Example: " satisfactory" becomes "S". null, an empty string or any other value becomes
        /// "N".
        /// </summary>
        private string ConvertIRWINEvaluationType(string evaluationType)
        {
            //Our Existing: 
            /*AC N
                MG N
                SA S
                TN N */
            if (evaluationType == null)
            {
                return "N";
            }
            else
            {
                switch (evaluationType.Trim().ToUpper())
                {
                    case "SATISFACTORY":
                        return "S";
                    default:
                        return "N";
                }
            }
        }

        /// <summary>
        /// One mapped entry per row of the first table. Several rows can share a person's
        /// IRWINGlobalID, one per qualification, and they are grouped by the next method.
        /// </summary>
        private List<PersonsToImportExperience> GetPersonsToImportExperience()
        {
            DataSet persons = irwinRepository.GetIRWINExperiencePersons();
            List<PersonsToImportExperience> personsToImportExperience = new List<PersonsToImportExperience>();
            foreach (DataRow person in persons.Tables[0].Rows)
            {
                personsToImportExperience.Add(mappingService.MapTableToIRWINFormat<PersonsToImportExperience>(person));
            }
            return personsToImportExperience;
        }

        /// <summary>
        /// Makes one remote query per distinct person GUID, passing all of that person's capability
        /// GUIDs and the last-import date from the first row for that person. Example: three rows
        /// for two persons make two calls. All returned features are flattened into one list.
        /// </summary>
        private List<IRWINExperience> GetUpdatedExperienceRecordsFromIRWIN(List<PersonsToImportExperience> persons)
        {
            List<IRWINExperience> experiences = new List<IRWINExperience>();
            List<Guid> uniquePersonGuidsInList = persons.Select(p => p.IRWINGlobalID).Distinct().ToList();

            foreach (Guid personGuid in uniquePersonGuidsInList)
            {
                List<PersonsToImportExperience> personsWithGivenGuid = persons.Where(p => p.IRWINGlobalID == personGuid).ToList();

                List<Guid> personsCapabilityGuids = personsWithGivenGuid.Select(p => p.QualificationIRWINID).ToList();
                DateTime? lastExperienceImportDate = personsWithGivenGuid.First().LastExperienceImportDate;

                // The response is dereferenced without a null check, so the rest service must
                // return an object even when it finds no records.
                IRWINExperiences experienceRecordsForPerson = restService.GetLatestExperiencesForPerson(personsCapabilityGuids, lastExperienceImportDate);

                if (experienceRecordsForPerson.features != null && experienceRecordsForPerson.features.Length > 0)
                {
                    foreach (ExperienceFeature feature in experienceRecordsForPerson.features)
                    {
                        experiences.Add(feature.attributes);
                    }
                }
            }
            return experiences;
        }

        /// <summary>
        /// Returns null for a null or empty ID and for any exception from the remote call.
        /// </summary>
        public IRWINIncident GetIncidentByGuid(Guid? incidentId)
        {
            try
            {
                if (incidentId != null && incidentId != Guid.Empty)
                {
                    IRWINIncident irwinIncident = restService.GetIncident((Guid)incidentId);
                    return irwinIncident;
                }
            }
            catch
            {
                return null;
            }
            return null;
        }

        /// <summary>
        /// Makes one remote call per experience, with no de-duplication, so experiences sharing an
        /// incident fetch it repeatedly. Incidents not found are left out.
        /// </summary>
        public List<IRWINIncident> GetAllIncidentsByExperiences(List<IRWINExperience> experiences)
        {
            List<IRWINIncident> allIncidents = new List<IRWINIncident>();

            foreach (IRWINExperience experience in experiences)
            {
                IRWINIncident incident = GetIncidentByGuid(new Guid(experience.IrwinID));
                if (incident != null) allIncidents.Add(incident);
            }

            return allIncidents;
        }

        /// <summary>
        /// De-duplicates incident IDs first, then awaits one remote call at a time. FirstOrDefault
        /// gives null for an empty feature set, so the list can hold nulls.
        /// </summary>
        public async System.Threading.Tasks.Task<List<IRWINIncident>> GetAllIncidents(IRWINExperiences experiences)
        {
            List<IRWINExperience> allExperiences = experiences.features.Select(f => f.attributes).ToList();
            List<string> incidentIds = allExperiences.Select(a => a.IrwinID).Distinct().ToList();

            List<IRWINIncident> allIncidents = new List<IRWINIncident>();

            foreach (string incidentId in incidentIds)
            {
                IRWINIncidents results = await restService.GetIncidentAsync(new Guid(incidentId));
                allIncidents.Add(
                    results.features.Select(f => f.attributes).FirstOrDefault()
                );

            }

            return allIncidents;
        }

        /// <summary>
        /// Returns the resource's conflicts, each filled in with both resources. The parent is
        /// fetched by ParentIrwinRID, and a conflict whose parent cannot be found is left out. The
        /// current resource is fetched once and attached as the child when found.
        /// </summary>
        public List<IRWINResourceConflict> GetResourceConflicts(Guid resourceId)
        {
            List<IRWINResourceConflict> result = new List<IRWINResourceConflict>();

            IRWINResourceConflicts response = restService.GetResourceConflicts(resourceId);

            if (response != null && response.features != null && response.features.Count() > 0)
            {
                //let's also get the reference to the parent (current) resource
                IRWINUpdateResource childResource = GetResourceByGuid(resourceId);

                // Features are iterated as dynamic, so assigning attributes to
                // IRWINResourceConflict is checked only at run time.
                foreach (dynamic obj in response.features)
                {
                    IRWINResourceConflict conflict = obj.attributes;

                    //let's get the conflicting resource details
                    Guid? conflictResourceId = null;
                    conflictResourceId = new Guid(conflict.ParentIrwinRID);

                    IRWINUpdateResource conflictingResource = GetResourceByGuid(conflictResourceId);

                    if (conflictingResource != null)
                    {
                        if (childResource != null) conflict.ChildResource = childResource;
                        conflict.ParentResource = conflictingResource;
                        result.Add(conflict);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the resource's remote capabilities, each filled in with its capability type
        /// through one extra remote call per capability. Null attribute entries are skipped.
        /// </summary>
        public List<IRWINUpdateResourceCapability> GetResourceCapabilities(Guid resourceId)
        {
            List<IRWINUpdateResourceCapability> result = new List<IRWINUpdateResourceCapability>();

            IRWINResourceCapabilities response = restService.GetResourceCapabilities(resourceId);

            if (response != null && response.features != null && response.features.Count() > 0)
            {
                foreach (ResourceCapabilityFeature feature in response.features)
                {
                    IRWINUpdateResourceCapability capability = feature.attributes;
                    if (capability != null)
                    {
                        capability.CapabilityType = restService.GetResourceCapabilityTypeByGuid(new Guid(capability.IrwinCTID));
                        result.Add(capability);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Collects the capability IDs of the resource and fetches experiences for all of them in
        /// one call, passing null instead of a last-import date.
        /// </summary>
        public List<IRWINExperience> GetResourceExperiences(Guid resourceId)
        {
            List<IRWINUpdateResourceCapability> capabilities = GetResourceCapabilities(resourceId);
            List<string> capabilityIds = capabilities.Select(p => p.IrwinCID).ToList();

            List<Guid> capabilityGuids = capabilityIds.ConvertAll(g => new Guid(g));

            List<IRWINExperience> experiences = new List<IRWINExperience>();

            //lets get all the experiences to get all the incident id
            IRWINExperiences experienceRecords = restService.GetLatestExperiencesForPerson(capabilityGuids, null);

            if (experienceRecords.features != null && experienceRecords.features.Length > 0)
            {
                foreach (ExperienceFeature feature in experienceRecords.features)
                {
                    experiences.Add(feature.attributes);
                }
            }

            return experiences;
        }

        /// <summary>
        /// The resource argument is read before any null check, so callers must pass an object.
        /// When it has no IrwinRID and a usable GUID is given, it is replaced by the remote
        /// resource. Capabilities are attached when any exist, and experiences are attached when
        /// IRWIN returns some. Each experience gets its incident through one remote call.
        /// </summary>
        public IRWINUpdateResource GetResourceCapabilitiesExperiences(IRWINUpdateResource resource, Guid? resourceId)
        {
            if (resource.IrwinRID == null && resourceId != null && resourceId != Guid.Empty)
                resource = GetResourceByGuid(resourceId);

            if (resource != null)
            {
                //lets get the existing capabilities in IRWIN
                List<IRWINUpdateResourceCapability> capabilities = GetResourceCapabilities(new Guid(resource.IrwinRID));
                if (capabilities.Count > 0)
                {
                    resource.Capabilities = capabilities;

                    List<string> capabilityIds = capabilities.Select(p => p.IrwinCID).ToList();

                    List<Guid> capabilityGuids = capabilityIds.ConvertAll(g => new Guid(g));

                    List<IRWINExperience> experiences = new List<IRWINExperience>();

                    //lets get all the experiences to get all the incident id
                    IRWINExperiences experienceRecords = restService.GetLatestExperiencesForPerson(capabilityGuids, null);

                    if (experienceRecords.features != null && experienceRecords.features.Length > 0)
                    {
                        foreach (ExperienceFeature feature in experienceRecords.features)
                        {
                            IRWINExperience experience = feature.attributes;
                            if (experience != null)
                            {
                                experience.Incident = restService.GetIncident(new Guid(experience.IrwinID));
                                experiences.Add(experience);
                            }
                        }
                        resource.Experiences = experiences;
                    }
                }
            }
            return resource;
        }


        /// <summary>
        /// Runs the local replace-flag update for expired qualifications, logs its start and end
        /// times under the job name, and always returns true.
        /// </summary>
        public bool UpdateQualsReplaceFlag(string jobName)
        {
            //write the start time to the table log
            DateTime startTime = DateTime.Now;

            irwinRepository.UpdateReplaceFlagExpiredQuals();

            // write the end time to the table log
            DateTime completedTime = DateTime.Now;
            int hfLog = irwinRepository.InsertHFLog(null, startTime, completedTime, null, jobName, "Qualification", "Update");

            return true;
        }

        /// <summary>
        /// Chooses the batch by comparing the job name with the HFJobName enum names. An unknown
        /// name returns a new PersonsResults whose lists were never created.
        /// </summary>
        public PersonsResults PersonsToIRWIN(string jobName)
        {
            PersonsResults pResults = new PersonsResults();

            if (jobName == HFJobName.AddPersonsToIRWIN.ToString())
                pResults = AddResourcesToIRWIN(jobName);
            else if (jobName == HFJobName.UpdatePersonsToIRWIN.ToString())
                pResults = UpdateResourcesToIRWIN(jobName);
            else if (jobName == HFJobName.DeletePersonsFromIRWIN.ToString())
                pResults = DeleteResourcesFromIRWIN(jobName);

            return pResults;
        }

        /// <summary>
        /// Adds every person row the job query returns, capped at personMaxLimit rows when one is
        /// given. Example: 250 rows with a limit of 100 processes the first 100. A job log is
        /// written even when there are no rows, with zero totals.
        /// </summary>
        public PersonsResults AddResourcesToIRWIN(string jobName, int? personMaxLimit = null)
        {
            // write the start time to the table log
            DateTime startTime = DateTime.Now;
            int recordsTotal = 0;
            int recordsProcessedTotal = 0;
            int recordsSuccessTotal = 0;
            int recordsFailedTotal = 0;
            List<int> logIds = new List<int>();

            string actionType = "Add";
            string resourceUrl = urlBuilder.BuildUrl(IRWINArea.Persons, IRWINAction.Add);

            PersonsResults pResults = new PersonsResults();
            pResults.logIds = new List<int>();

            pResults.personIds = new List<int>();
            pResults.personIdsSuccess = new List<int>();
            pResults.personIdsError = new List<int>();

            pResults.addPersonIds = new List<int>();
            pResults.resources = new List<IRWINUpdateResource>();
            pResults.addResources = new List<IRWINUpdateResource>();

            pResults.url = resourceUrl;
            pResults.message = "";

            DataSet persons = irwinRepository.GetHFResources(jobName);


            if (persons != null && persons.Tables.Count > 0 && persons.Tables[0].Rows.Count > 0)
            {
                recordsTotal = persons.Tables[0].Rows.Count;

                if (personMaxLimit != null && recordsTotal > personMaxLimit)
                {
                    recordsTotal = (int)personMaxLimit;
                }

                // Fetched once for the run, and only when there are rows to send.
                string resourceSOR = GetResourceSOR();
                for (int i = 0; i < recordsTotal; i++)
                {
                    DataRow person = persons.Tables[0].Rows[i];

                    IRWINUpdateResource resource = mappingService.MapTableToIRWINFormat<IRWINUpdateResource>(person);
                    resource.ResourceSOR = resourceSOR;

                    int personId = Convert.ToInt32(person["PersonID"].ToString());

                    //lets add the person
                    pResults = AddPerson(resource, personId, pResults);
                }

                //update the totals
                recordsProcessedTotal = pResults.personIds.Count;
                recordsSuccessTotal = pResults.personIdsSuccess.Count;
                recordsFailedTotal = pResults.personIdsError.Count;
                logIds = pResults.logIds;
            }

            // write the end time to the table log
            DateTime completedTime = DateTime.Now;
            int hfLog = irwinRepository.InsertHFLog(null, startTime, completedTime, null, jobName, "Persons", actionType, recordsProcessedTotal, recordsSuccessTotal, recordsFailedTotal, resourceUrl, null, null, null, logIds);

            // "Add" lower-cased plus "ed" reads "added" in the summary.
            pResults.message = "Total " + pResults.personIdsSuccess.Count + " out of " + pResults.personIds.Count + " Integration Persons were successfully " + actionType.ToLower() + "ed.";

            return pResults;
        }

        /// <summary>
        /// For each row the job returns, the action is chosen per person: a non-integration row is
        /// removed remotely, an integration row without a global ID is added, and one with an ID is
        /// updated. All the add, update and delete lists are created because any of the three
        /// helpers may run.
        /// </summary>
        public PersonsResults UpdateResourcesToIRWIN(string jobName)
        {
            // write the start time to the table log
            DateTime startTime = DateTime.Now;
            int recordsTotal = 0;
            int recordsProcessedTotal = 0;
            int recordsSuccessTotal = 0;
            int recordsFailedTotal = 0;
            List<int> logIds = new List<int>();

            string resourceUrl = urlBuilder.BuildUrl(IRWINArea.Persons, IRWINAction.Update);

            PersonsResults pResults = new PersonsResults();
            pResults.logIds = new List<int>();

            pResults.personIds = new List<int>();
            pResults.personIdsSuccess = new List<int>();
            pResults.personIdsError = new List<int>();

            pResults.addPersonIds = new List<int>();
            pResults.updatePersonIds = new List<int>();
            pResults.deletePersonIds = new List<int>();
            pResults.resources = new List<IRWINUpdateResource>();
            pResults.addResources = new List<IRWINUpdateResource>();
            pResults.updateResources = new List<IRWINUpdateResource>();
            pResults.deleteResources = new List<IRWINUpdateResource>();

            pResults.url = resourceUrl;
            pResults.message = "";

            DataSet persons = irwinRepository.GetHFResources(jobName);

            if (persons != null && persons.Tables.Count > 0 && persons.Tables[0].Rows.Count > 0)
            {
                recordsTotal = persons.Tables[0].Rows.Count;

                string resourceSOR = GetResourceSOR();
                for (int i = 0; i < recordsTotal; i++)
                {
                    DataRow person = persons.Tables[0].Rows[i];


                    IRWINUpdateResource resource = mappingService.MapTableToIRWINFormat<IRWINUpdateResource>(person);
                    resource.ResourceSOR = resourceSOR;

                    int personId = Convert.ToInt32(person["PersonID"].ToString());

                    // A direct cast, so this job's IsIntegration column must hold a boolean,
                    // unlike the int conversion in the single-person sync.
                    bool IsIntegration = (bool)person["IsIntegration"];

                    Guid? resourceGuid = null;

                    if (person["IRWINGlobalID"] != DBNull.Value)
                    {
                        resourceGuid = new Guid(person["IRWINGlobalID"].ToString());
                    }

                    if (!IsIntegration)
                    {
                        //we need to delete
                        pResults = DeletePerson(resource, personId, pResults);
                    }
                    else
                    {
                        if (resourceGuid == null || resourceGuid == Guid.Empty)
                        {
                            //insert as a new person
                            pResults = AddPerson(resource, personId, pResults);
                        }
                        else
                        {
                            //we need to update
                            pResults = UpdatePerson(resource, personId, pResults);

                        }
                    }
                }

                //update the totals
                recordsProcessedTotal = pResults.personIds.Count;
                recordsSuccessTotal = pResults.personIdsSuccess.Count;
                recordsFailedTotal = pResults.personIdsError.Count;
                logIds = pResults.logIds;
            }

            // write the end time to the table log
            DateTime completedTime = DateTime.Now;
            int hfLog = irwinRepository.InsertHFLog(null, startTime, completedTime, null, jobName, "Persons", "Update", recordsProcessedTotal, recordsSuccessTotal, recordsFailedTotal, resourceUrl, null, null, null, logIds);

            pResults.message = "Total " + pResults.personIdsSuccess.Count + " out of " + pResults.personIds.Count + " Integration Persons were successfully updated.";
            
            return pResults;
        }

        /// <summary>
        /// Removes every person row the job returns. The logged URL is the Persons Update URL, the
        /// same one DeletePerson stores in the results. No ResourceSOR is set here, unlike the add
        /// and update jobs.
        /// </summary>
        public PersonsResults DeleteResourcesFromIRWIN(string jobName)
        {
            // write the start time to the table log
            DateTime startTime = DateTime.Now;
            int recordsTotal = 0;
            int recordsProcessedTotal = 0;
            int recordsSuccessTotal = 0;
            int recordsFailedTotal = 0;
            List<int> logIds = new List<int>();

            string resourceUrl = urlBuilder.BuildUrl(IRWINArea.Persons, IRWINAction.Update);

            PersonsResults pResults = new PersonsResults();
            pResults.logIds = new List<int>();

            pResults.personIds = new List<int>();
            pResults.personIdsSuccess = new List<int>();
            pResults.personIdsError = new List<int>();

            pResults.deletePersonIds = new List<int>();
            pResults.resources = new List<IRWINUpdateResource>();
            pResults.deleteResources = new List<IRWINUpdateResource>();

            pResults.url = resourceUrl;
            pResults.message = "";

            DataSet persons = irwinRepository.GetHFResources(jobName);

            if (persons != null && persons.Tables.Count > 0 && persons.Tables[0].Rows.Count > 0)
            {
                recordsTotal = persons.Tables[0].Rows.Count;

                for (int i = 0; i < recordsTotal; i++)
                {
                    DataRow person = persons.Tables[0].Rows[i];

                    IRWINUpdateResource resource = mappingService.MapTableToIRWINFormat<IRWINUpdateResource>(person);

                    int personId = Convert.ToInt32(person["PersonID"].ToString());

                    //we need to delete
                    pResults = DeletePerson(resource, personId, pResults);
                }

                //update the totals
                recordsProcessedTotal = pResults.personIds.Count;
                recordsSuccessTotal = pResults.personIdsSuccess.Count;
                recordsFailedTotal = pResults.personIdsError.Count;
                logIds = pResults.logIds;
            }

            // write the end time to the table log
            DateTime completedTime = DateTime.Now;
            int hfLog = irwinRepository.InsertHFLog(null, startTime, completedTime, null, jobName, "Persons", "Delete", recordsProcessedTotal, recordsSuccessTotal, recordsFailedTotal, resourceUrl, null, null, null, logIds);

            pResults.message = "Total " + pResults.personIdsSuccess.Count + " out of " + pResults.personIds.Count + " Integration Persons were successfully deleted.";

            return pResults;
        }

        /// <summary>
        /// Adds the person to the processed lists before the remote call, so failures are counted
        /// too. A response with no addResults leaves the person processed but neither succeeded nor
        /// failed. Example: 5 processed, 3 succeeded, 1 failed, 1 with no results gives "3 out of
        /// 5". Any exception counts as a failure.
        /// </summary>
        private PersonsResults AddPerson(IRWINUpdateResource resource, int personId, PersonsResults pr)
        {
            //write to the list of integer
            pr.resources.Add(resource);
            pr.personIds.Add(personId);
            pr.addPersonIds.Add(personId);
            pr.addResources.Add(resource);

            pr.url = urlBuilder.BuildUrl(IRWINArea.Persons, IRWINAction.Add);

            pr.message = "";

            try
            {
                //do the work
                List<AddResourceFeature> features = AddResourceFeature.CreateFeatures(resource);
                IRWINAddResponse response = restService.AddHFPersonResource(features, personId);

                //first check if it returned a result
                int? IsQuarantined = new int?(0);
                // Starts as Guid.Empty and is replaced by the returned IrwinRID only on success.
                Guid? personGuid = new Guid();
                if (response.addResults != null)
                {

                    //add to the logIds list
                    pr.logIds.Add(response.addResults[0].LogId);

                    //then check if the result was a success
                    if (response.addResults[0].success == false)
                    {
                        //keep track of the personIds
                        pr.personIdsError.Add(personId);
                    }
                    else
                    {
                        personGuid = response.addResults[0].IrwinRID;
                        if (response.addResults[0].attributes.IsQuarantined == 1)
                            IsQuarantined = new int?(1);

                        irwinRepository.UpdateIRWINPersonUpdateDate(personId, personGuid, IRWINAction.Add, IsQuarantined);

                        //keep track of the personIds
                        pr.personIdsSuccess.Add(personId);
                    }
                }
            }
            catch
            {
                //log if it reached the catch block, to the personIds
                pr.personIdsError.Add(personId);
            }

            return pr;
        }

        /// <summary>
        /// Same accounting as AddPerson, but sends the resource's update features and records an
        /// Update with the returned IrwinRID and quarantine flag on success.
        /// </summary>
        private PersonsResults UpdatePerson(IRWINUpdateResource resource, int personId, PersonsResults pr)
        {
            //write to the list of integer
            pr.resources.Add(resource);
            pr.personIds.Add(personId);
            pr.updatePersonIds.Add(personId);
            pr.updateResources.Add(resource);

            pr.url = urlBuilder.BuildUrl(IRWINArea.Persons, IRWINAction.Update);

            pr.message = "";

            try
            {
                //do the update
                List<ResourceFeature> features = ResourceFeature.CreateFeatures(resource);
                IRWINUpdateResponse response = restService.UpdateHFPersonResource(features, personId);

                //first check if it returned a result
                int? IsQuarantined = new int?(0);
                Guid? personGuid = new Guid();
                if (response.updateResults != null)
                {
                    //add to the logIds list
                    pr.logIds.Add(response.updateResults[0].LogId);

                    //then check if the result was a success
                    if (response.updateResults[0].success == false)
                    {
                        //keep track of the personIds
                        pr.personIdsError.Add(personId);
                    }
                    else
                    {
                        personGuid = response.updateResults[0].IrwinRID;

                        if (response.updateResults[0].attributes.IsQuarantined == 1)
                            IsQuarantined = new int?(1);

                        irwinRepository.UpdateIRWINPersonUpdateDate(personId, personGuid, IRWINAction.Update, IsQuarantined);

                        //keep track of the personIds
                        pr.personIdsSuccess.Add(personId);
                    }
                }
            }
            catch
            {
                //log if it reached the catch block, to the personIds
                pr.personIdsError.Add(personId);
            }

            return pr;
        }

        /// <summary>
        /// Removes the person remotely by sending validation features with IsValid 0. On success it
        /// stores the Delete action with the IrwinRID IRWIN returns. The single-person paths clear
        /// the stored GUID instead.
        /// </summary>
        private PersonsResults DeletePerson(IRWINUpdateResource resource, int personId, PersonsResults pr)
        {
            //write to the list of integer
            pr.resources.Add(resource);
            pr.personIds.Add(personId);
            pr.deletePersonIds.Add(personId);
            pr.deleteResources.Add(resource);

            pr.url = urlBuilder.BuildUrl(IRWINArea.Persons, IRWINAction.Update);

            pr.message = "";

            try
            {
                //do the update
                List<ValidateResourceFeature> features = ValidateResourceFeature.CreateFeatures(resource, 0, null, null, null, false);
                IRWINUpdateResponse response = restService.DeleteHFPersonResource(features, personId);

                //first check if it returned a result
                int? IsQuarantined = new int?(0);
                Guid? personGuid = new Guid();
                if (response.updateResults != null)
                {
                    //add to the logIds list
                    pr.logIds.Add(response.updateResults[0].LogId);

                    //then check if the result was a success
                    if (response.updateResults[0].success == false)
                    {
                        //keep track of the personIds
                        pr.personIdsError.Add(personId);
                    }
                    else
                    {
                        //update the update person date
                        personGuid = response.updateResults[0].IrwinRID;

                        if (response.updateResults[0].attributes.IsQuarantined == 1)
                            IsQuarantined = new int?(1);

                        irwinRepository.UpdateIRWINPersonUpdateDate(personId, personGuid, IRWINAction.Delete, IsQuarantined);

                        //keep track of the personIds
                        pr.personIdsSuccess.Add(personId);
                    }
                }
            }
            catch
            {
                //log if it reached the catch block, to the personIds
                pr.personIdsError.Add(personId);
            }

            return pr;
        }

        /// <summary>
        /// Chooses the qualification batch by comparing the job name with the HFJobName enum names.
        /// An unknown name returns a new QualsResults whose lists were never created.
        /// </summary>
        public QualsResults QualsToIRWIN(string jobName)
        {
            QualsResults qResults = new QualsResults();

            if (jobName == HFJobName.AddQualificationsToIRWIN.ToString())
                qResults = AddQualificationsToIRWIN(jobName);
            else if (jobName == HFJobName.UpdateQualificationsToIRWIN.ToString())
                qResults = UpdateQualificationsToIRWIN(jobName);
            else if (jobName == HFJobName.DeleteQualificationsFromIRWIN.ToString())
                qResults = DeleteQualificationsFromIRWIN(jobName);

            return qResults;
        }

        /// <summary>
        /// Sends every qualification row the job returns straight to AddCapability, with no
        /// capability-type or person resolution here. The mapped IrwinRID and IrwinCTID must
        /// therefore already parse as GUIDs, otherwise that row is counted as failed. The totals
        /// and job log are written even when no rows come back.
        /// </summary>
        public QualsResults AddQualificationsToIRWIN(string jobName)
        {
            // write the start time to the table log
            DateTime startTime = DateTime.Now;
            int recordsTotal = 0;
            int recordsProcessedTotal = 0;
            int recordsSuccessTotal = 0;
            int recordsFailedTotal = 0;
            List<int> logIds = new List<int>();

            string resourceUrl = urlBuilder.BuildUrl(IRWINArea.Capabilities, IRWINAction.Add);

            QualsResults qResults = new QualsResults();
            qResults.logIds = new List<int>();

            qResults.qualIds = new List<int>();
            qResults.qualIdsSuccess = new List<int>();
            qResults.qualIdsError = new List<int>();

            qResults.addQualIds = new List<int>();
            qResults.resourceCapabilities = new List<IRWINUpdateResourceCapability>();
            qResults.addResourceCapabilities = new List<IRWINUpdateResourceCapability>();

            qResults.url = resourceUrl;
            qResults.message = "";

            DataSet capabilities = irwinRepository.GetHFCapabilities(jobName);

            if (capabilities != null && capabilities.Tables.Count > 0 && capabilities.Tables[0].Rows.Count > 0)
            {
                recordsTotal = capabilities.Tables[0].Rows.Count;

                for (int i = 0; i < recordsTotal; i++)
                {
                    DataRow capability = capabilities.Tables[0].Rows[i];

                    IRWINUpdateResourceCapability resourceCapability = mappingService.MapTableToIRWINFormat<IRWINUpdateResourceCapability>(capability);
                    int qualificationId = Convert.ToInt32(capability["QualificationID"].ToString());

                    //write to the list of integer
                    qResults.qualIds.Add(qualificationId);
                    qResults.resourceCapabilities.Add(resourceCapability);

                    //lets add the qualification
                    qResults = AddCapability(resourceCapability, qualificationId, qResults);
                }
            }

            //update the totals
            recordsProcessedTotal = qResults.qualIds.Count;
            recordsSuccessTotal = qResults.qualIdsSuccess.Count;
            recordsFailedTotal = qResults.qualIdsError.Count;
            logIds = qResults.logIds;

            // write the end time to the table log
            DateTime completedTime = DateTime.Now;
            int hfLog = irwinRepository.InsertHFLog(null, startTime, completedTime, null, jobName, "Qualification", "Add", recordsProcessedTotal, recordsSuccessTotal, recordsFailedTotal, resourceUrl, null, null, null, logIds);


            qResults.message = "Total " + recordsSuccessTotal + " out of " + recordsProcessedTotal + " Integration Qualifications were successfully added.";
            
            return qResults;
        }

        /// <summary>
        /// Updates, adds or deletes each qualification row the job returns. It resolves the
        /// capability type and the remote person, then picks the action from the person's remote
        /// state and the row's expiry and IsRossQual flags. A row without a capability type is
        /// counted as failed; a row whose person cannot be resolved is processed but counted as
        /// neither succeeded nor failed.
        /// </summary>
        public QualsResults UpdateQualificationsToIRWIN(string jobName)
        {
            // write the start time to the table log
            DateTime startTime = DateTime.Now;
            int recordsTotal = 0;
            int recordsProcessedTotal = 0;
            int recordsSuccessTotal = 0;
            int recordsFailedTotal = 0;
            List<int> logIds = new List<int>();

            string resourceUrl = urlBuilder.BuildUrl(IRWINArea.Capabilities, IRWINAction.Update);

            QualsResults qResults = new QualsResults();
            qResults.logIds = new List<int>();

            qResults.qualIds = new List<int>();
            qResults.qualIdsSuccess = new List<int>();
            qResults.qualIdsError = new List<int>();

            qResults.addQualIds = new List<int>();
            qResults.updateQualIds = new List<int>();
            qResults.deleteQualIds = new List<int>();
            qResults.resourceCapabilities = new List<IRWINUpdateResourceCapability>();
            qResults.addResourceCapabilities = new List<IRWINUpdateResourceCapability>();
            qResults.updateResourceCapabilities = new List<IRWINUpdateResourceCapability>();
            qResults.deleteResourceCapabilities = new List<IRWINUpdateResourceCapability>();

            qResults.url = resourceUrl;
            qResults.message = "";

            // Person IDs already resolved in this run. The remote resource is fetched only for the
            // first row of each ID; other rows use whatever irwinResource holds from the most
            // recent fetch.
            List<int> personIds = new List<int>();
            IRWINUpdateResource irwinResource = new IRWINUpdateResource();

            DataSet capabilities = irwinRepository.GetHFCapabilities(jobName);

            if (capabilities != null && capabilities.Tables.Count > 0 && capabilities.Tables[0].Rows.Count > 0)
            {
                recordsTotal = capabilities.Tables[0].Rows.Count;

                for (int i = 0; i < recordsTotal; i++)
                {
                    DataRow capability = capabilities.Tables[0].Rows[i];

                    IRWINUpdateResourceCapability resourceCapability = mappingService.MapTableToIRWINFormat<IRWINUpdateResourceCapability>(capability);
                    int qualificationId = Convert.ToInt32(capability["QualificationID"].ToString());

                    //write to the list of integer
                    qResults.qualIds.Add(qualificationId);
                    qResults.resourceCapabilities.Add(resourceCapability);

                    int personId = Convert.ToInt32(capability["PersonID"].ToString());
                    int jobId = Convert.ToInt32(capability["JobID"].ToString());
                    string positionCode = capability["PositionCode"].ToString();
                    bool isExpired = (bool)capability["IsExpired"];
                    bool isRossQual = (bool)capability["IsRossQual"];

                    // The same as Guid.Empty; it is replaced when the row has a stored
                    // PersonGlobalID.
                    Guid? personGuid = new Guid(System.Guid.Empty.ToString());
                    if (capability["PersonGlobalID"] != DBNull.Value)
                    {
                        personGuid = new Guid(capability["PersonGlobalID"].ToString());
                    }

                    Guid? jobGuid = new Guid(System.Guid.Empty.ToString());
                    Guid? capGuid = new Guid(System.Guid.Empty.ToString());

                    // Without a stored job global ID, the type is looked up by position code. That
                    // lookup also saves the found ID onto the local job.
                    if (capability["JobGlobalID"] != DBNull.Value)
                    {
                        jobGuid = new Guid(capability["JobGlobalID"].ToString());
                    }
                    else
                    {
                        //lets make sure the position is mapped locally
                        IRWINResourceCapabilityType position = GetCapabilityTypeByJobCode((string)positionCode, (int)jobId, jobGuid);
                        if (position != null && !String.IsNullOrWhiteSpace(position.IrwinCTID))
                        {
                            jobGuid = new Guid(position.IrwinCTID);
                        }
                    }

                    capGuid = new Guid(System.Guid.Empty.ToString());
                    if (capability["QualGlobalID"] != DBNull.Value)
                    {
                        capGuid = new Guid(capability["QualGlobalID"].ToString());
                    }

                    // No capability type means nothing can be sent, so the row is counted as
                    // failed without any remote call.
                    if (jobGuid != null && jobGuid != Guid.Empty)
                    {
                        //start of condition to get irwin resource & update resource capability

                        if (!personIds.Contains(personId))
                        {
                            personIds.Add(personId);
                            // May sync or add the person remotely when no PersonGlobalID is
                            // stored.
                            irwinResource = GetResourceByGuidPersonId(personGuid, personId);
                        }

                        if (irwinResource != null)
                        {
                            // lets make sure the person guid is updated if necessary
                            personGuid = new Guid(irwinResource.IrwinRID);

                            resourceCapability.IrwinCTID = Formatter.FormatGuid(new Guid(jobGuid.ToString()));
                            resourceCapability.IrwinRID = Formatter.FormatGuid(new Guid(personGuid.ToString()));

                            // A mapped capability ID means the capability is already on IRWIN, so
                            // it is updated or deleted rather than added.
                            if (resourceCapability.IrwinCID != null)
                            {
                                //lets make sure we can update in IRWIN
                                bool isPersonActive = IsResourceActive(irwinResource);
                                bool isPersonOnAssignment = IsResourceOnAssignment(irwinResource);

                                // && binds tighter than ||, so this deletes when (the person is
                                // inactive and the qual expired, or it is not a Ross qual) and the
                                // person is not on assignment. Example: active, not expired,
                                // IsRossQual false and not on assignment deletes; the same person
                                // on assignment updates.
                                if ((!isPersonActive && isExpired != false || !isRossQual) && !isPersonOnAssignment)
                                {
                                    //lets delete the qualification at IRWIN
                                    qResults = DeleteCapability(resourceCapability, qualificationId, qResults);
                                }
                                else
                                {
                                    //lets update the qualification at IRWIN
                                    qResults = UpdateCapability(resourceCapability, qualificationId, qResults);
                                }
                            }
                            else
                            {
                                // Adds only a current Ross qual with no stored QualGlobalID. Other
                                // rows reach no helper and are counted as processed only.
                                if (isExpired == false && capGuid == Guid.Empty && isRossQual)
                                {
                                    //lets add the qualification
                                    qResults = AddCapability(resourceCapability, qualificationId, qResults);
                                }
                            }
                        }
                    }
                    else
                    {
                        //record not updated
                        qResults.qualIdsError.Add(qualificationId);
                    }
                }
            }

            //update the totals
            recordsProcessedTotal = qResults.qualIds.Count;
            recordsSuccessTotal = qResults.qualIdsSuccess.Count;
            recordsFailedTotal = qResults.qualIdsError.Count;
            logIds = qResults.logIds;

            // write the end time to the table log
            DateTime completedTime = DateTime.Now;
            int hfLog = irwinRepository.InsertHFLog(null, startTime, completedTime, null, jobName, "Qualification", "Update", recordsProcessedTotal, recordsSuccessTotal, recordsFailedTotal, resourceUrl, null, null, null, logIds);

            qResults.message = "Total " + recordsSuccessTotal + " out of " + recordsProcessedTotal + " Integration Qualifications were successfully updated.";
            
            return qResults;
        }

        /// <summary>
        /// Deletes each qualification row the job returns, unless its person is on assignment. In
        /// that case nothing is sent: a "Resource At Incident" log entry is written with the
        /// prepared delete request's URL and form content, and the row is counted as failed. A
        /// person who cannot be resolved counts as not on assignment, so the delete is attempted.
        /// </summary>
        public QualsResults DeleteQualificationsFromIRWIN(string jobName)
        {
            // write the start time to the table log
            DateTime startTime = DateTime.Now;
            int recordsTotal = 0;
            int recordsProcessedTotal = 0;
            int recordsSuccessTotal = 0;
            int recordsFailedTotal = 0;
            List<int> logIds = new List<int>();

            string resourceUrl = urlBuilder.BuildUrl(IRWINArea.Capabilities, IRWINAction.Update);

            QualsResults qResults = new QualsResults();
            qResults.logIds = new List<int>();

            qResults.qualIds = new List<int>();
            qResults.qualIdsSuccess = new List<int>();
            qResults.qualIdsError = new List<int>();

            qResults.deleteQualIds = new List<int>();
            qResults.resourceCapabilities = new List<IRWINUpdateResourceCapability>();
            qResults.deleteResourceCapabilities = new List<IRWINUpdateResourceCapability>();

            qResults.url = resourceUrl;
            qResults.message = "";

            List<int> personIds = new List<int>();
            IRWINUpdateResource irwinResource = new IRWINUpdateResource();

            DataSet capabilities = irwinRepository.GetHFCapabilities(jobName);

            if (capabilities != null && capabilities.Tables.Count > 0 && capabilities.Tables[0].Rows.Count > 0)
            {
                recordsTotal = capabilities.Tables[0].Rows.Count;

                for (int i = 0; i < recordsTotal; i++)
                {
                    DataRow capability = capabilities.Tables[0].Rows[i];

                    IRWINUpdateResourceCapability resourceCapability = mappingService.MapTableToIRWINFormat<IRWINUpdateResourceCapability>(capability);
                    int qualificationId = Convert.ToInt32(capability["QualificationID"].ToString());

                    //write to the list of integer
                    qResults.qualIds.Add(qualificationId);
                    qResults.resourceCapabilities.Add(resourceCapability);

                    int personId = Convert.ToInt32(capability["PersonID"].ToString());
                    Guid? personGuid = null;

                    if (capability["PersonGlobalID"] != DBNull.Value)
                    {
                        personGuid = new Guid(capability["PersonGlobalID"].ToString());
                    }

                    if (!personIds.Contains(personId))
                    {
                        personIds.Add(personId);
                        // Fetched only for the first row of each person ID; later rows use the
                        // resource from the most recent fetch.
                        irwinResource = GetResourceByGuidPersonId(personGuid, personId);
                    }

                    bool isPersonOnAssignment = IsResourceOnAssignment(irwinResource);
                    if (!isPersonOnAssignment)
                    {
                        //lets delete the qualification at IRWIN
                        qResults = DeleteCapability(resourceCapability, qualificationId, qResults);
                    }
                    else
                    {
                        //nothing to delete from irwin, record the message in the log table
                        RestRequest request = restService.PrepareUpdatePersonQualificationRequest(resourceCapability, IRWINAction.Delete);
                        int logID = irwinRepository.InsertLog(currentUserId, qualificationId, null, "Qualifications", "Delete", request.Url, request.FormContent, "Resource At Incident");
                        qResults.logIds.Add(logID);
                        qResults.qualIdsError.Add(qualificationId);
                    }
                }

                //update the totals
                recordsProcessedTotal = qResults.qualIds.Count;
                recordsSuccessTotal = qResults.qualIdsSuccess.Count;
                recordsFailedTotal = qResults.qualIdsError.Count;
                logIds = qResults.logIds;
            }

            // write the end time to the table log
            DateTime completedTime = DateTime.Now;
            int hfLog = irwinRepository.InsertHFLog(null, startTime, completedTime, null, jobName, "Qualification", "Delete", recordsProcessedTotal, recordsSuccessTotal, recordsFailedTotal, resourceUrl, null, null, null, logIds);
           
            qResults.message = "Total " + recordsSuccessTotal + " out of " + recordsProcessedTotal + " Integration Qualifications were successfully deleted.";
            
            return qResults;
        }

        /// <summary>
        /// Records the qualification in the add lists, then looks for an existing remote capability
        /// with the same resource and capability type. A match is linked locally with the Add
        /// action and counted as a success, without adding a log ID. Otherwise the add is sent, and
        /// the first result decides success or failure. An exception counts as a failure.
        /// </summary>
        private QualsResults AddCapability(IRWINUpdateResourceCapability resourceCapability, int qualId, QualsResults qr)
        {
            qr.addResourceCapabilities.Add(resourceCapability);
            qr.addQualIds.Add(qualId);

            qr.url = urlBuilder.BuildUrl(IRWINArea.Capabilities, IRWINAction.Add);

            try
            {
                Guid? capabilityGuid = new Guid();
                // Check if already have capability, get the cID
                IRWINUpdateResourceCapability response = restService.GetResourceCapability(new Guid(resourceCapability.IrwinRID), new Guid(resourceCapability.IrwinCTID));

                if (response != null)
                {
                    capabilityGuid = new Guid(response.IrwinCID);
                    irwinRepository.UpdateIRWINQualificationUpdateDate(qualId, IRWINAction.Add, capabilityGuid);
                    qr.qualIdsSuccess.Add(qualId);
                }
                else
                {
                    //do the work
                    IRWINAddResponse addResponse = restService.AddHFQualification(resourceCapability, qualId);

                    //first check if it returned a result
                    if (addResponse.addResults != null)
                    {
                        //add to the logIds list
                        qr.logIds.Add(addResponse.addResults[0].LogId);

                        //then check if the result was a success
                        if (addResponse.addResults[0].success == false)
                        {
                            //keep track of the qualIds
                            qr.qualIdsError.Add(qualId);
                        }
                        else
                        {
                            capabilityGuid = addResponse.addResults[0].GlobalID;
                            irwinRepository.UpdateIRWINQualificationUpdateDate(qualId, IRWINAction.Add, capabilityGuid);

                            //keep track of the qualIds
                            qr.qualIdsSuccess.Add(qualId);
                        }
                    }
                }
            }
            catch
            {
                //log if it reached the catch block, to the qualIds
                qr.qualIdsError.Add(qualId);
            }

            return qr;
        }

        /// <summary>
        /// Sends the update and, from the first result, adds its log ID and records success with
        /// the returned GlobalID, or failure. An exception counts as a failure, and a response
        /// without results counts as neither.
        /// </summary>
        private QualsResults UpdateCapability(IRWINUpdateResourceCapability resourceCapability, int qualId, QualsResults qr)
        {
            qr.updateResourceCapabilities.Add(resourceCapability);
            qr.updateQualIds.Add(qualId);

            qr.url = urlBuilder.BuildUrl(IRWINArea.Capabilities, IRWINAction.Update);

            try
            {
                //do the work
                IRWINUpdateResponse response = restService.UpdateHFQualification(resourceCapability, qualId);

                Guid? capabilityGuid = new Guid();
                //first check if it returned a result
                if (response.updateResults != null)
                {
                    //add to the logIds list
                    qr.logIds.Add(response.updateResults[0].LogId);

                    //then check if the result was a success
                    if (response.updateResults[0].success == false)
                    {
                        //keep track of the qualIds
                        qr.qualIdsError.Add(qualId);
                    }
                    else
                    {
                        capabilityGuid = response.updateResults[0].GlobalID;
                        irwinRepository.UpdateIRWINQualificationUpdateDate(qualId, IRWINAction.Update, capabilityGuid);

                        //keep track of the qualIds
                        qr.qualIdsSuccess.Add(qualId);
                    }
                }
            }
            catch
            {
                //log if it reached the catch block, to the qualIds
                qr.qualIdsError.Add(qualId);
            }

            return qr;
        }

        /// <summary>
        /// Same accounting as UpdateCapability, but sends the delete request and records the Delete
        /// action with the returned GlobalID on success.
        /// </summary>
        private QualsResults DeleteCapability(IRWINUpdateResourceCapability resourceCapability, int qualId, QualsResults qr)
        {
            qr.deleteResourceCapabilities.Add(resourceCapability);
            qr.deleteQualIds.Add(qualId);

            // Stores the Capabilities Update URL, the same one logged by the delete job.
            qr.url = urlBuilder.BuildUrl(IRWINArea.Capabilities, IRWINAction.Update);

            try
            {
                //do the work
                IRWINUpdateResponse response = restService.DeleteHFQualification(resourceCapability, qualId);

                Guid? capabilityGuid = new Guid();
                //first check if it returned a result
                if (response.updateResults != null)
                {
                    //add to the logIds list
                    qr.logIds.Add(response.updateResults[0].LogId);

                    //then check if the result was a success
                    if (response.updateResults[0].success == false)
                    {
                        //keep track of the qualIds
                        qr.qualIdsError.Add(qualId);
                    }
                    else
                    {
                        capabilityGuid = response.updateResults[0].GlobalID;
                        irwinRepository.UpdateIRWINQualificationUpdateDate(qualId, IRWINAction.Delete, capabilityGuid);

                        //keep track of the qualIds
                        qr.qualIdsSuccess.Add(qualId);
                    }
                }
            }
            catch
            {
                //log if it reached the catch block, to the qualIds
                qr.qualIdsError.Add(qualId);
            }

            return qr;
        }

        /// <summary>
        /// Pulls every capability type from IRWIN and saves each non-null type's GlobalID onto the
        /// local job with the same position code. Returns false when nothing comes back. The job
        /// log is written either way, with every feature counted as a success and zero failures.
        /// </summary>
        public bool UpdateJobsFromIRWIN()
        {
            //write the start time to the table log
            DateTime startTime = DateTime.Now;

            bool isOK;
            int recordsTotal = 0;

            //let's update all the capabilityType (Jobs)
            IRWINResourceCapabilityTypes irwinResponse = restService.GetAllResourceCapabilityTypes();

            if (irwinResponse != null && irwinResponse.features != null && irwinResponse.features.Count() > 0)
            {
                recordsTotal = irwinResponse.features.Count();
                //lets update the values in local IQS
                foreach (ResourceCapabilityTypeFeature feature in irwinResponse.features)
                {
                    IRWINResourceCapabilityType type = feature.attributes;
                    if (type != null)
                    {
                        // Matching is by position code only, so a code with no local job changes
                        // nothing here.
                        irwinRepository.UpdateHFJobGlobalId(type.PositionCode, type.GlobalID);
                    }
                }
                isOK = true;
            }
            else
                isOK = false;

            // write the end time to the table log
            DateTime completedTime = DateTime.Now;
            int hfLog = irwinRepository.InsertHFLog(null, startTime, completedTime, null, "ImportIRWINJobs", "CapabilityTypes", "Update", recordsTotal, recordsTotal, 0, urlBuilder.BuildUrl(IRWINArea.CapabilityTypes, IRWINAction.Query));
            
            return isOK;
        }

        /// <summary>
        /// Builds fresh lookup lists for incidents, hazard types, evaluation types and experience
        /// types, and runs the import with them. It then refreshes the replace flag on expired
        /// qualifications and logs the totals. Example: 10 results with 7 successes logs 7
        /// succeeded and 3 failed. Always returns true.
        /// </summary>
        public bool ImportIRWINExperiences()
        {
            //write the start time to the table log
            DateTime startTime = DateTime.Now;

            // These lists are shared across the whole import, so incidents created during the run
            // are added to this same Incidents object.
            Incidents existingIncidents = new Incidents();
            HazardTypes existingHazardTypes = new HazardTypes();
            EvaluationTypes existingEvaluationTypes = new EvaluationTypes();
            ExperienceTypes existingExperienceTypes = new ExperienceTypes();

            List<ImportExperienceResult> experienceImportResults = ImportExperience(existingIncidents, existingHazardTypes, existingEvaluationTypes, existingExperienceTypes);

            // Runs after the import, so expired-qualification flags reflect the experiences just
            // written.
            irwinRepository.UpdateReplaceFlagExpiredQuals();

            // write the end time to the table log
            DateTime completedTime = DateTime.Now;
            int recordsTotal = experienceImportResults.Count;
            int recordsProcessedTotal = experienceImportResults.Count;
            int recordsSuccessTotal = experienceImportResults.Count(r => r.Success == true);
            int recordsFailedTotal = experienceImportResults.Count - experienceImportResults.Count(r => r.Success == true);
            int hfLog = irwinRepository.InsertHFLog(null, startTime, completedTime, null, "ImportIRWINExperience", "Experience", "Add", recordsProcessedTotal, recordsSuccessTotal, recordsFailedTotal, urlBuilder.BuildUrl(IRWINArea.Experience, IRWINAction.Query));

            return true;
        }
    }
}
