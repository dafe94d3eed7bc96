/*
 * Result structs returned by the IControlService person and qualification sync jobs, holding IDs,
 * payload lists, the endpoint URL and a message.
 */
namespace TorveLia.IRWIN.Models
{
    using System.Collections.Generic;

    /// <summary>
    /// Person IDs are grouped by outcome (success, error) and by action (add, update, delete), with
    /// matching IRWINUpdateResource lists; as a struct, copies share the same list references.
    /// </summary>
    public struct PersonsResults
    {
        public List<int> logIds;
        public List<int> personIds;
        public List<int> personIdsSuccess;
        public List<int> personIdsError;
        public List<int> deletePersonIds;
        public List<int> updatePersonIds;
        public List<int> addPersonIds;
        public string url;
        public List<IRWINUpdateResource> resources;
        public List<IRWINUpdateResource> addResources;
        public List<IRWINUpdateResource> updateResources;
        public List<IRWINUpdateResource> deleteResources;
        public string message;
    }

    /// <summary>
    /// Same layout as PersonsResults, keyed by qualification IDs and carrying
    /// IRWINUpdateResourceCapability payloads.
    /// </summary>
    public struct QualsResults
    {
        public List<int> logIds;
        public List<int> qualIds;
        public List<int> qualIdsSuccess;
        public List<int> qualIdsError;
        public List<int> deleteQualIds;
        public List<int> updateQualIds;
        public List<int> addQualIds;
        public string url;
        public List<IRWINUpdateResourceCapability> resourceCapabilities;
        public List<IRWINUpdateResourceCapability> addResourceCapabilities;
        public List<IRWINUpdateResourceCapability> updateResourceCapabilities;
        public List<IRWINUpdateResourceCapability> deleteResourceCapabilities;
        public string message;
    }
}
