using System;
using System.Collections.Generic;
using TorveLia.IRWIN.Models;

namespace TorveLia.IRWIN.Services
{
    /// <summary>
    /// Contract for the IRWIN sync work. Several HFJobName members share names with methods here.
    /// DeleteQualificationsFromIRWIN has two overloads: an int qualId returns bool, and a string
    /// jobName returns QualsResults, so the argument type picks which one runs.
    /// UpdatePersonResourceForIRWIN returns a nullable Guid, so callers must handle null.
    /// ValidatePersonResourceForIRWIN has type default to "Delete" when omitted. Its
    /// overwriteResourceSOR and generalStatus default to null and overwriteIsValid to false, so
    /// passing only the first three arguments uses all of those defaults. AddResourcesToIRWIN takes
    /// an optional personMaxLimit that defaults to null. GetResourceCapabilitiesExperiences accepts
    /// a null resourceId. Batch methods return PersonsResults or QualsResults structs whose list
    /// fields may be null.
    /// </summary>
    public interface IControlService
    {
        /// <summary>
        /// Sets status and gets a new resource id and access code
        /// </summary>
        /// <param name="personId"></param>
        /// <returns></returns>
        Guid? UpdatePersonResourceForIRWIN(int personId);

        /// <summary>
        /// Sets whether or not the person's resource is valid for IRWIN
        /// </summary>
        /// <param name="personId"></param>
        /// <param name="IsValid"></param>
        /// <param name="IsQuarantined"></param>
        /// <param name="type"></param>
        /// <param name="overwriteResourceSOR"></param>
        /// <param name="generalStatus"></param>
        /// <param name="overwriteIsValid"></param>
        /// <returns></returns>
        bool ValidatePersonResourceForIRWIN(int personId, int? IsValid, int? IsQuarantined, string type = "Delete", bool? overwriteResourceSOR = null, string generalStatus = null, bool overwriteIsValid = false);

        /// <summary>
        /// Updates
        /// </summary>
        /// <param name="personId"></param>
        /// <param name="ResourceSOR"></param>
        /// <returns></returns>
        bool TransferPersonResourceForIRWIN(int personId, string ResourceSOR);

        /// <summary>
        /// Checks to see if a person is on assignment.
        /// </summary>
        /// <param name="personId"></param>
        /// <returns></returns>
        bool IsPersonOnAssignment(int personId);

        /// <summary>
        /// Updates qualified for this person's qualifications
        /// </summary>
        /// <param name="personId"></param>
        /// <returns></returns>
        bool UpdatePersonQualificationsForIRWIN(int personId);

        /// <summary>
        /// Updates a qualification with the result from IRWIN
        /// </summary>
        /// <param name="qualId"></param>
        /// <returns></returns>
        string UpdateQualificationsForIRWIN(int qualId);

        /// <summary>
        /// Deletes qualifications from IRWIN
        /// </summary>
        /// <param name="qualId"></param>
        /// <returns></returns>
        bool DeleteQualificationsFromIRWIN(int qualId);

        /// <summary>
        /// Gets IRWIN Incidents
        /// </summary>
        /// <param name="experiences"></param>
        /// <returns></returns>
        List<IRWINIncident> GetAllIncidentsByExperiences(List<IRWINExperience> experiences);

        /// <summary>
        /// Imports data from IRWIN into the IQS database
        /// </summary>
        /// <param name="existingIncidents"></param>
        /// <param name="existingHazardTypes"></param>
        /// <param name="existingEvaluationTypes"></param>
        /// <param name="existingExperienceTypes"></param>
        /// <returns></returns>
        List<ImportExperienceResult> ImportExperience(Incidents existingIncidents, HazardTypes existingHazardTypes,
            EvaluationTypes existingEvaluationTypes, ExperienceTypes existingExperienceTypes);

        /// <summary>
        /// Gets resource conflicts
        /// </summary>
        /// <param name="resourceId"></param>
        /// <returns></returns>
        List<IRWINResourceConflict> GetResourceConflicts(Guid resourceId);

        /// <summary>
        /// Gets capabilities for a resource id
        /// </summary>
        /// <param name="resourceId"></param>
        /// <returns></returns>
        List<IRWINUpdateResourceCapability> GetResourceCapabilities(Guid resourceId);

        /// <summary>
        /// Gets experiences for a resource id
        /// </summary>
        /// <param name="resourceId"></param>
        /// <returns></returns>
        List<IRWINExperience> GetResourceExperiences(Guid resourceId);

        /// <summary>
        /// Gets a resource from IRWIN and sets up capabilities and experiences lists
        /// </summary>
        /// <param name="resource"></param>
        /// <param name="resourceId"></param>
        /// <returns></returns>
        IRWINUpdateResource GetResourceCapabilitiesExperiences(IRWINUpdateResource resource, Guid? resourceId);

        /// <summary>
        /// Updates quals with replace flag
        /// </summary>
        /// <param name="jobName"></param>
        /// <returns></returns>
        bool UpdateQualsReplaceFlag(string jobName);

        /// <summary>
        /// Adds, updates and verifies persons to IRWIN
        /// </summary>
        /// <param name="jobName"></param>
        /// <returns></returns>
        PersonsResults PersonsToIRWIN(string jobName);

        /// <summary>
        /// Adds persons to IRWIN
        /// </summary>
        /// <param name="jobName"></param>
        /// <param name="personMaxLimit"></param>
        /// <returns></returns>
        PersonsResults AddResourcesToIRWIN(string jobName, int? personMaxLimit = null);

        /// <summary>
        /// Updates persons in IRWIN
        /// </summary>
        /// <param name="jobName"></param>
        /// <returns></returns>
        PersonsResults UpdateResourcesToIRWIN(string jobName);

        /// <summary>
        /// Deletes persons from IRWIN
        /// </summary>
        /// <param name="jobName"></param>
        /// <returns></returns>
        PersonsResults DeleteResourcesFromIRWIN(string jobName);

        /// <summary>
        /// Adds, updates and verifies qualifications to IRWIN
        /// </summary>
        /// <param name="jobName"></param>
        /// <returns></returns>
        QualsResults QualsToIRWIN(string jobName);

        /// <summary>
        /// Adds qualifications to IRWIN
        /// </summary>
        /// <param name="jobName"></param>
        /// <returns></returns>
        QualsResults AddQualificationsToIRWIN(string jobName);

        /// <summary>
        /// Updates qualifications in IRWIN
        /// </summary>
        /// <param name="jobName"></param>
        /// <returns></returns>
        QualsResults UpdateQualificationsToIRWIN(string jobName);

        /// <summary>
        /// Deletes qualifications from IRWIN
        /// </summary>
        /// <param name="jobName"></param>
        /// <returns></returns>
        QualsResults DeleteQualificationsFromIRWIN(string jobName);

        /// <summary>
        /// Updates jobs and persons
        /// </summary>
        /// <returns></returns>
        bool UpdateJobsFromIRWIN();

        /// <summary>
        /// Imports IRWIN experiences
        /// </summary>
        /// <returns></returns>
        bool ImportIRWINExperiences();
    }
}
