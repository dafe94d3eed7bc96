/*
 * Holds one experience record for JSON binding with Newtonsoft.Json. Scalar fields bind to keys
 * fixed by JsonProperty, and three object properties can hold the related capability, incident and
 * resource beside the string ID fields. The class has no methods, so it neither checks nor
 * converts any value.
 */
using Newtonsoft.Json;

namespace TorveLia.IRWIN.Models
{
    public class IRWINExperience
    {
        /// <summary>
        /// Each JsonProperty names the key explicitly, so the key stays exactly as written even
        /// when the serializer uses a naming strategy such as camel case.
        /// </summary>
        [JsonProperty("Capacity")]
        public string Capacity { get; set; }

        [JsonProperty("CreatedBySystem")]
        public string CreatedBySystem { get; set; }

        /// <summary>
        /// Date-time fields here are double? with no conversion in this class; a missing key leaves
        /// null.
        /// </summary>
        [JsonProperty("CreatedOnDateTime")]
        public double? CreatedOnDateTime { get; set; }

        [JsonProperty("Evaluation")]
        public string Evaluation { get; set; }

        [JsonProperty("EvaluationComments")]
        public string EvaluationComments { get; set; }

        [JsonProperty("EvaluatorName")]
        public string EvaluatorName { get; set; }

        [JsonProperty("EvaluationTimestamp")]
        public double? EvaluationTimestamp { get; set; }

        [JsonProperty("ExperienceFromDate")]
        public double? ExperienceFromDate { get; set; }

        [JsonProperty("ExperienceToDate")]
        public double? ExperienceToDate { get; set; }

        [JsonProperty("IrwinCID")]
        public string IrwinCID { get; set; }

        [JsonProperty("IrwinEID")]
        public string IrwinEID { get; set; }

        [JsonProperty("IrwinID")]
        public string IrwinID { get; set; }

        /// <summary>
        /// IsValid is int? rather than bool, so any integer or null binds as is.
        /// </summary>
        [JsonProperty("IsValid")]
        public int? IsValid { get; set; }

        [JsonProperty("ModifiedBySystem")]
        public string ModifiedBySystem { get; set; }

        [JsonProperty("ModifiedOnDateTime")]
        public double? ModifiedOnDateTime { get; set; }

        /// <summary>
        /// OBJECTID is a non-nullable long: a missing key leaves 0, and a JSON null fails
        /// conversion.
        /// </summary>
        [JsonProperty("OBJECTID")]
        public long OBJECTID { get; set; }

        [JsonProperty("GlobalID")]
        public string GlobalID { get; set; }

        /// <summary>
        /// These three have no attribute, so Newtonsoft keys them by property name; nothing here
        /// ties them to the string ID fields.
        /// </summary>
        public IRWINResourceCapability Capability { get; set; }

        public IRWINIncident Incident { get; set; }

        public IRWINUpdateResource Resource { get; set; }
    }
}
