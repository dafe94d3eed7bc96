using TorveLia.IRWIN.Models;
using System.Collections.Generic;

namespace TorveLia.IRWIN.Services
{
    /// <summary>
    /// Replaces the whole SOAP web service with a stub (incl. all methods) for the jobs so that it doesn't sync with IRWIN
    /// </summary>
    public class StubControlService : IControlService
    {

        #region Person (Singular) Methods
        /// <summary>
        /// Stub out the default method to always return true
        /// </summary>
        /// <param name="personId"></param>
        /// <param name="IsValid"></param>
        /// <param name="IsQuarantined"></param>
        /// <param name="type"></param>
        /// <param name="overwriteResourceSOR"></param>
        /// <param name="generalStatus"></param>
        /// <param name="overwriteIsValid"></param>
        /// <returns></returns>
        public bool ValidatePersonResourceForIRWIN(int personId, int? IsValid, int? IsQuarantined, string type = "Delete", bool? overwriteResourceSOR = null, string generalStatus = null, bool overwriteIsValid = false)
        {
            // Every stub returns a success or empty value and makes no call, so jobs run to
            // completion without touching the external service.
            return true;
        }

        /// <summary>
        /// Stub out the default method to always return true
        /// </summary>
        /// <param name="qualId"></param>
        /// <returns></returns>
        public bool DeleteQualificationsFromIRWIN(int qualId)
        {
            return true;
        }
        #endregion

        #region Person & Qual (Singular) Methods

        /// <summary>
        /// Stub out the default method to always return true
        /// </summary>
        /// <param name="personId"></param>
        /// <param name="ResourceSOR"></param>
        /// <returns></returns>
        public bool TransferPersonResourceForIRWIN(int personId, string ResourceSOR)
        {
            return true;
        }

        /// <summary>
        /// Stub out the default method to always return false so a person can be directly edited without an alert popping up
        /// </summary>
        /// <param name="personId"></param>
        /// <returns></returns>
        public bool IsPersonOnAssignment(int personId)
        {
            // Returning false means no person is ever treated as being on assignment while this
            // stub is in use.
            return false;
        }

        /// <summary>
        /// Stub out the default method to always return a list of empty IRWINIncident
        /// </summary>
        /// <param name="experiences"></param>
        /// <returns></returns>
        public List<IRWINIncident> GetAllIncidentsByExperiences(List<IRWINExperience> experiences)
        {
            var irwinIncidents = new List<IRWINIncident>();
            return irwinIncidents;
        }

        /// <summary>
        /// Stub out the default method to always return a list of empty ImportExperienceResult
        /// </summary>
        /// <param name="existingIncidents"></param>
        /// <param name="existingHazardTypes"></param>
        /// <param name="existingEvaluationTypes"></param>
        /// <param name="existingExperienceTypes"></param>
        /// <returns></returns>
        public List<ImportExperienceResult> ImportExperience(Incidents existingIncidents, HazardTypes existingHazardTypes, EvaluationTypes existingEvaluationTypes, ExperienceTypes existingExperienceTypes)
        {
            var importExperienceResult = new List<ImportExperienceResult>();
            return importExperienceResult;
        }

        /// <summary>
        /// Stub out the default method to always return a list of empty IRWINResourceConflict
        /// </summary>
        /// <param name="resourceId"></param>
        /// <returns></returns>
        public List<IRWINResourceConflict> GetResourceConflicts(System.Guid resourceId)
        {
            var irwinResourceConflicts = new List<IRWINResourceConflict>();
            return irwinResourceConflicts;
        }

        /// <summary>
        /// Stub out the default method to always return a list of empty IRWINUpdateResourceCapability
        /// </summary>
        /// <param name="resourceId"></param>
        /// <returns></returns>
        public List<IRWINUpdateResourceCapability> GetResourceCapabilities(System.Guid resourceId)
        {
            var irwinUpdateResourceCapabilities = new List<IRWINUpdateResourceCapability>();
            return irwinUpdateResourceCapabilities;
        }

        /// <summary>
        /// Stub out the default method to always return a list of empty IRWINExperience
        /// </summary>
        /// <param name="resourceId"></param>
        /// <returns></returns>
        public List<IRWINExperience> GetResourceExperiences(System.Guid resourceId)
        {
            var irwinExperiences = new List<IRWINExperience>();
            return irwinExperiences;
        }

        /// <summary>
        /// Stub out the default method to always return an object with no capabilities and no irwin experiences
        /// </summary>
        /// <param name="resource"></param>
        /// <param name="resourceId"></param>
        /// <returns></returns>
        public IRWINUpdateResource GetResourceCapabilitiesExperiences(IRWINUpdateResource resource, System.Guid? resourceId)
        {
            // The given resource is passed back unchanged, with nothing added to it.
            return resource;
        }
        #endregion

        #region Person Methods

        /// <summary>
        /// Stub out the default method to always return true
        /// </summary>
        /// <param name="personId"></param>
        /// <returns></returns>
        public bool UpdatePersonQualificationsForIRWIN(int personId)
        {
            return true;
        }

        /// <summary>
        /// Stub out the default method to always return null indicating for test case scenario no unexpected error occurred.
        /// </summary>
        /// <param name="personId"></param>
        /// <returns></returns>
        public System.Guid? UpdatePersonResourceForIRWIN(int personId)
        {
            // Null here stands for no error, not for a missing resource.
            return null;
        }

        #endregion

        #region Qualification Methods
        /// <summary>
        /// Stub out the default method to always return an empty singular string (no error was encountered)
        /// </summary>
        /// <param name="qualId"></param>
        /// <returns></returns>
        public string UpdateQualificationsForIRWIN(int qualId)
        {
            // An empty string is the no-error result for this method.
            return string.Empty;
        }

        /// <summary>
        /// Stub out the default method to always return true 
        /// </summary>
        /// <param name="jobName"></param>
        /// <returns></returns>
        public bool UpdateQualsReplaceFlag(string jobName)
        {
            return true;
        }

        #endregion

        #region Jobs methods


        /// <summary>
        /// Stub out the default method to always return true 
        /// </summary>
        /// <returns></returns>
        public bool UpdateJobsFromIRWIN()
        {
            return true;
        }

        /// <summary>
        /// Stub out the default method to always return true 
        /// </summary>
        /// <returns></returns>
        public bool ImportIRWINExperiences()
        {
            return true;
        }


        #endregion

        #region Person Process Combo Methods

        /// <summary>
        /// Stub out the default method to always return an emapty PersonsResults object
        /// </summary>
        /// <param name="jobName"></param>
        /// <returns></returns>
        public PersonsResults PersonsToIRWIN(string jobName)
        {
            // A new empty result is made on every call, so callers may change it without affecting
            // later calls.
            return new PersonsResults();
        }

        /// <summary>
        /// Stub out the default method to always return an emapty PersonsResults object
        /// </summary>
        /// <param name="jobName"></param>
        /// <param name="personMaxLimit"></param>
        /// <returns></returns>
        public PersonsResults AddResourcesToIRWIN(string jobName, int? personMaxLimit = null)
        {
            return new PersonsResults();
        }

        /// <summary>
        /// Stub out the default method to always return an emapty PersonsResults object
        /// </summary>
        /// <param name="jobName"></param>
        /// <returns></returns>
        public PersonsResults UpdateResourcesToIRWIN(string jobName)
        {
            return new PersonsResults();
        }

        /// <summary>
        /// Stub out the default method to always return an emapty PersonsResults object
        /// </summary>
        /// <param name="jobName"></param>
        /// <returns></returns>
        public PersonsResults DeleteResourcesFromIRWIN(string jobName)
        {
            return new PersonsResults();
        }

        #endregion

        #region Qual Process Combo Methods

        /// <summary>
        /// Stub out the default method to always return an empty QualsResults object
        /// </summary>
        /// <param name="jobName"></param>
        /// <returns></returns>
        public QualsResults QualsToIRWIN(string jobName)
        {
            return new QualsResults();
        }

        /// <summary>
        /// Stub out the default method to always return an empty QualsResults object
        /// </summary>
        /// <param name="jobName"></param>
        /// <returns></returns>
        public QualsResults AddQualificationsToIRWIN(string jobName)
        {
            return new QualsResults();
        }

        /// <summary>
        /// Stub out the default method to always return an empty QualsResults object
        /// </summary>
        /// <param name="jobName"></param>
        /// <returns></returns>
        public QualsResults UpdateQualificationsToIRWIN(string jobName)
        {
            return new QualsResults();
        }

        /// <summary>
        /// Stub out the default method to always return an empty QualsResults object
        /// </summary>
        /// <param name="jobName"></param>
        /// <returns></returns>
        public QualsResults DeleteQualificationsFromIRWIN(string jobName)
        {
            return new QualsResults();
        }

        #endregion
    }
}
