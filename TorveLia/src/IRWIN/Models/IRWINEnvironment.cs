/*
 * Holds one IRWIN environment's URLs and layer paths, and maps a layer number back to the name of
 * an IRWINArea.
 */
namespace TorveLia.IRWIN.Models
{
    /// <summary>One IRWIN environment row: base URL, service paths, layer names and the system ID sent as referer.</summary>
    public class IRWINEnvironment
    {
        public int EnvironmentID { get; set; }
        public string EnvironmentCode { get; set; }
        public string BaseUrl { get; set; }
        public string TokenPath { get; set; }
        public string IncidentPath { get; set; }
        public string ResourcePath { get; set; }
        public string Incident { get; set; }
        public string Person { get; set; }
        public string Experience { get; set; }
        public string Capability { get; set; }
        public string CapabilityType { get; set; }
        public string ResourceConflict { get; set; }
        public string SystemID { get; set; }

        /// <summary>
        /// Compares areaNum with each layer path after trimming its slashes. For example, a Person
        /// path of "/3/" matches areaNum 3 and returns "Persons"; no match returns null.
        /// </summary>
        public string GetAreaName(int areaNum, string url)
        {
            string layer = areaNum.ToString();

            // For URLs under the incident service, only the Incident layer is considered. A number
            // that matches a resource layer there still returns null.
            if (url != null && !string.IsNullOrEmpty(IncidentPath) && url.Contains(BaseUrl + IncidentPath))
            {
                return Incident?.Trim('/') == layer ? IRWINArea.Incidents.ToString() : null;
            }

            // The checks run in this order and the first match wins, so two layers with the same
            // number resolve to the earlier one.
            if (Person?.Trim('/') == layer) return IRWINArea.Persons.ToString();
            if (Experience?.Trim('/') == layer) return IRWINArea.Experience.ToString();
            if (Capability?.Trim('/') == layer) return IRWINArea.Capabilities.ToString();
            if (CapabilityType?.Trim('/') == layer) return IRWINArea.CapabilityTypes.ToString();
            if (ResourceConflict?.Trim('/') == layer) return IRWINArea.ResourceConflicts.ToString();

            return null;
        }
    }
}
