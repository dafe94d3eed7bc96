/*
 * Models an incident query result for JSON binding with Newtonsoft. IRWINIncidents holds
 * result-level metadata, the field list and the features. Each IncidentFeature pairs an
 * IRWINIncident attribute set with its geometry. IRWINIncident is a flat record of incident
 * properties, each tied to a JSON key by JsonProperty. Nothing here validates, converts or
 * cross-checks values: dates stay numeric, Is and Has fields stay integers, and related fields
 * such as counts and their Has flags are stored independently.
 */
using Newtonsoft.Json;
using System.Web;

namespace TorveLia.IRWIN.Models
{
    /// <summary>
    /// Lowercase names serialize as written; geometryType and spatialReference are set once for the
    /// whole result rather than per feature.
    /// </summary>
    public class IRWINIncidents
    {
        public string objectIdFieldName { get; set; }

        public string globalIdFieldName { get; set; }

        public string geometryType { get; set; }

        public SpatialReference spatialReference { get; set; }

        public Field[] fields { get; set; }

        public IncidentFeature[] features { get; set; }
    }

    /// <summary>
    /// attributes and geometry are separate objects, so this code does not tie the InitialLatitude
    /// and InitialLongitude inside attributes to geometry.
    /// </summary>
    public class IncidentFeature
    {
        public IRWINIncident attributes { get; set; }

        public Geometry geometry { get; set; }

    }

    /// <summary>
    /// Every property carries a JsonProperty with its own name, which keeps the key fixed even
    /// under a naming strategy. Most value types are nullable, so absent keys leave null instead of
    /// a default.
    /// </summary>
    public class IRWINIncident
    {
        [JsonProperty("ABCDMisc")]
        public string ABCDMisc { get; set; }

        [JsonProperty("AdditionalFuelModel")]
        public string AdditionalFuelModel { get; set; }

        [JsonProperty("ADSPermissionState")]
        public string ADSPermissionState { get; set; }

        /// <summary>
        /// The acreage fields (calculated, daily, discovery, final, initial response) are separate
        /// double? values; none is computed from another here.
        /// </summary>
        [JsonProperty("CalculatedAcres")]
        public double? CalculatedAcres { get; set; }

        /// <summary>
        /// Date-time fields throughout are double? with no conversion in this class. Turning one
        /// into a DateTime needs the epoch and unit of the source data, which this class does not
        /// record.
        /// </summary>
        [JsonProperty("ContainmentDateTime")]
        public double? ContainmentDateTime { get; set; }

        [JsonProperty("ControlDateTime")]
        public double? ControlDateTime { get; set; }

        [JsonProperty("CreatedBySystem")]
        public string CreatedBySystem { get; set; }

        [JsonProperty("CreatedOnDateTime")]
        public double? CreatedOnDateTime { get; set; }

        [JsonProperty("CriticalResourceNeeds")]
        public string CriticalResourceNeeds { get; set; }

        [JsonProperty("DailyAcres")]
        public double? DailyAcres { get; set; }

        [JsonProperty("DiscoveryAcres")]
        public double? DiscoveryAcres { get; set; }

        [JsonProperty("DispatchCenterID")]
        public string DispatchCenterID { get; set; }

        [JsonProperty("EstimatedContainmentDate")]
        public double? EstimatedContainmentDate { get; set; }

        [JsonProperty("EstimatedCostToDate")]
        public double? EstimatedCostToDate { get; set; }

        /// <summary>
        /// Fatalities and Injuries are counts held apart from HasFatalities and HasInjuries.
        /// Setting one does not update the other, so a record may carry Fatalities of 2 with
        /// HasFatalities null.
        /// </summary>
        [JsonProperty("Fatalities")]
        public int? Fatalities { get; set; }

        [JsonProperty("FinalAcres")]
        public double? FinalAcres { get; set; }

        [JsonProperty("FinalFireReportApprovedBy")]
        public string FinalFireReportApprovedBy { get; set; }

        [JsonProperty("FinalFireReportApprovedByTitle")]
        public string FinalFireReportApprovedByTitle { get; set; }

        [JsonProperty("FinalFireReportApprovedByUnit")]
        public string FinalFireReportApprovedByUnit { get; set; }

        [JsonProperty("FinalFireReportApprovedDate")]
        public double? FinalFireReportApprovedDate { get; set; }

        [JsonProperty("FinalFireReportNarrative")]
        public string FinalFireReportNarrative { get; set; }

        [JsonProperty("FinalStrategyAttainedDateTime")]
        public double? FinalStrategyAttainedDateTime { get; set; }

        [JsonProperty("FireBehaviorDescription")]
        public string FireBehaviorDescription { get; set; }

        /// <summary>
        /// The three numbered FireBehaviorGeneral fields are independent strings beside
        /// FireBehaviorGeneral, not a list; another slot would need its own property.
        /// </summary>
        [JsonProperty("FireBehaviorGeneral")]
        public string FireBehaviorGeneral { get; set; }

        [JsonProperty("FireBehaviorGeneral1")]
        public string FireBehaviorGeneral1 { get; set; }

        [JsonProperty("FireBehaviorGeneral2")]
        public string FireBehaviorGeneral2 { get; set; }

        [JsonProperty("FireBehaviorGeneral3")]
        public string FireBehaviorGeneral3 { get; set; }

        [JsonProperty("FireCause")]
        public string FireCause { get; set; }

        [JsonProperty("FireCauseGeneral")]
        public string FireCauseGeneral { get; set; }

        [JsonProperty("FireCauseSpecific")]
        public string FireCauseSpecific { get; set; }

        [JsonProperty("FireCode")]
        public string FireCode { get; set; }

        [JsonProperty("FireDepartmentID")]
        public string FireDepartmentID { get; set; }

        /// <summary>
        /// Unlike the other dates, this is a non-nullable double. An absent key leaves 0, a JSON
        /// null fails deserialization, and serialization always writes a number.
        /// </summary>
        [JsonProperty("FireDiscoveryDateTime")]
        public double FireDiscoveryDateTime { get; set; }

        [JsonProperty("FireGrowthCessationDateTime")]
        public double? FireGrowthCessationDateTime { get; set; }

        [JsonProperty("FireIgnitionDateTime")]
        public double? FireIgnitionDateTime { get; set; }

        [JsonProperty("FireMgmtComplexity")]
        public string FireMgmtComplexity { get; set; }

        [JsonProperty("FireOutDateTime")]
        public double? FireOutDateTime { get; set; }

        /// <summary>
        /// The four strategy percents are separate int? values with no range or total check here,
        /// so a value such as 150 binds as is.
        /// </summary>
        [JsonProperty("FireStrategyConfinePercent")]
        public int? FireStrategyConfinePercent { get; set; }

        [JsonProperty("FireStrategyFullSuppPercent")]
        public int? FireStrategyFullSuppPercent { get; set; }

        [JsonProperty("FireStrategyMonitorPercent")]
        public int? FireStrategyMonitorPercent { get; set; }

        [JsonProperty("FireStrategyPointZonePercent")]
        public int? FireStrategyPointZonePercent { get; set; }

        [JsonProperty("FiscallyResponsibleUnit")]
        public string FiscallyResponsibleUnit { get; set; }

        [JsonProperty("FSJobCode")]
        public string FSJobCode { get; set; }

        [JsonProperty("FSOverrideCode")]
        public string FSOverrideCode { get; set; }

        [JsonProperty("GACC")]
        public string GACC { get; set; }

        /// <summary>
        /// Has and Is fields are int? rather than bool, so numeric values bind directly and null
        /// marks a value that was not supplied.
        /// </summary>
        [JsonProperty("HasFatalities")]
        public int? HasFatalities { get; set; }

        [JsonProperty("HasInjuries")]
        public int? HasInjuries { get; set; }

        [JsonProperty("ICS209Remarks")]
        public string ICS209Remarks { get; set; }

        [JsonProperty("ICS209ReportDateTime")]
        public double? ICS209ReportDateTime { get; set; }

        [JsonProperty("ICS209ReportForTimePeriodFrom")]
        public double? ICS209ReportForTimePeriodFrom { get; set; }

        [JsonProperty("ICS209ReportForTimePeriodTo")]
        public double? ICS209ReportForTimePeriodTo { get; set; }

        [JsonProperty("ICS209ReportStatus")]
        public string ICS209ReportStatus { get; set; }

        [JsonProperty("IncidentCommanderName")]
        public string IncidentCommanderName { get; set; }

        [JsonProperty("IncidentManagementOrganization")]
        public string IncidentManagementOrganization { get; set; }

        [JsonProperty("IncidentName")]
        public string IncidentName { get; set; }

        [JsonProperty("IncidentShortDescription")]
        public string IncidentShortDescription { get; set; }

        [JsonProperty("IncidentTypeCategory")]
        public string IncidentTypeCategory { get; set; }

        [JsonProperty("IncidentTypeKind")]
        public string IncidentTypeKind { get; set; }

        [JsonProperty("INFORMUserName")]
        public string INFORMUserName { get; set; }

        [JsonProperty("InFuelTreatment")]
        public int? InFuelTreatment { get; set; }

        [JsonProperty("InitialFireStrategy")]
        public string InitialFireStrategy { get; set; }

        /// <summary>
        /// Initial coordinates are nullable doubles with no range check, so a value beyond ±90 or
        /// ±180 is stored as is.
        /// </summary>
        [JsonProperty("InitialLatitude")]
        public double? InitialLatitude { get; set; }

        [JsonProperty("InitialLongitude")]
        public double? InitialLongitude { get; set; }

        [JsonProperty("InitialResponseAcres")]
        public double? InitialResponseAcres { get; set; }

        [JsonProperty("InitialResponseDateTime")]
        public double? InitialResponseDateTime { get; set; }

        [JsonProperty("Injuries")]
        public int? Injuries { get; set; }

        [JsonProperty("InNFPORS")]
        public int? InNFPORS { get; set; }

        /// <summary>
        /// IrwinID is a string, so unlike the Guid? IDs in the result types it is not checked for
        /// GUID format when read.
        /// </summary>
        [JsonProperty("IrwinID")]
        public string IrwinID { get; set; }

        [JsonProperty("IsFireCauseInvestigated")]
        public int? IsFireCauseInvestigated { get; set; }

        /// <summary>
        /// IsFireCodeRequested is a non-nullable int. Unlike the nullable Is fields, a missing key
        /// reads as 0, and the field is always written back.
        /// </summary>
        [JsonProperty("IsFireCodeRequested")]
        public int IsFireCodeRequested { get; set; }

        [JsonProperty("IsFSAssisted")]
        public int? IsFSAssisted { get; set; }

        [JsonProperty("IsInitialFireStrategyMet")]
        public int? IsInitialFireStrategyMet { get; set; }

        [JsonProperty("IsMultiJurisdictional")]
        public int? IsMultiJurisdictional { get; set; }

        [JsonProperty("IsQuarantined")]
        public int? IsQuarantined { get; set; }

        [JsonProperty("IsReimbursable")]
        public int? IsReimbursable { get; set; }

        [JsonProperty("IsTrespass")]
        public int? IsTrespass { get; set; }

        [JsonProperty("IsUnifiedCommand")]
        public int? IsUnifiedCommand { get; set; }

        [JsonProperty("IsValid")]
        public int? IsValid { get; set; }

        [JsonProperty("LocalIncidentIdentifier")]
        public string LocalIncidentIdentifier { get; set; }

        [JsonProperty("ModifiedBySystem")]
        public string ModifiedBySystem { get; set; }

        [JsonProperty("ModifiedOnDateTime")]
        public double? ModifiedOnDateTime { get; set; }

        /// <summary>
        /// OBJECTID is a non-nullable long, so a missing key reads as 0 and a JSON null fails
        /// conversion.
        /// </summary>
        [JsonProperty("OBJECTID")]
        public long OBJECTID { get; set; }

        [JsonProperty("OtherStructuresDestroyed")]
        public int? OtherStructuresDestroyed { get; set; }

        [JsonProperty("OtherStructuresThreatened")]
        public int? OtherStructuresThreatened { get; set; }

        /// <summary>
        /// Containment percents are double?, while the strategy percents above are int?.
        /// </summary>
        [JsonProperty("PercentContained")]
        public double? PercentContained { get; set; }

        [JsonProperty("PercentPerimeterToBeContained")]
        public double? PercentPerimeterToBeContained { get; set; }

        [JsonProperty("PlannedActions")]
        public string PlannedActions { get; set; }

        [JsonProperty("POOCity")]
        public string POOCity { get; set; }

        [JsonProperty("POOCounty")]
        public string POOCounty { get; set; }

        [JsonProperty("POODispatchCenterID")]
        public string POODispatchCenterID { get; set; }

        [JsonProperty("POOFips")]
        public string POOFips { get; set; }

        [JsonProperty("POOJurisdictionalAgency")]
        public string POOJurisdictionalAgency { get; set; }

        [JsonProperty("POOJurisdictionalUnit")]
        public string POOJurisdictionalUnit { get; set; }

        [JsonProperty("POOJurisdictionalUnitParentUnit")]
        public string POOJurisdictionalUnitParentUnit { get; set; }

        [JsonProperty("POOLandownerCategory")]
        public string POOLandownerCategory { get; set; }

        [JsonProperty("POOLandownerKind")]
        public string POOLandownerKind { get; set; }

        [JsonProperty("POOLegalDescPrincipalMeridian")]
        public string POOLegalDescPrincipalMeridian { get; set; }

        [JsonProperty("POOLegalDescQtr")]
        public string POOLegalDescQtr { get; set; }

        [JsonProperty("POOLegalDescQtrQtr")]
        public string POOLegalDescQtrQtr { get; set; }

        [JsonProperty("POOLegalDescRange")]
        public string POOLegalDescRange { get; set; }

        /// <summary>
        /// POOLegalDescSection is int? while the other legal-description parts are strings, so a
        /// numeric string binds but a non-numeric one fails deserialization.
        /// </summary>
        [JsonProperty("POOLegalDescSection")]
        public int? POOLegalDescSection { get; set; }

        [JsonProperty("POOLegalDescTownship")]
        public string POOLegalDescTownship { get; set; }

        [JsonProperty("POOPredictiveServiceAreaID")]
        public string POOPredictiveServiceAreaID { get; set; }

        [JsonProperty("POOProtectingAgency")]
        public string POOProtectingAgency { get; set; }

        [JsonProperty("POOProtectingUnit")]
        public string POOProtectingUnit { get; set; }

        [JsonProperty("POOState")]
        public string POOState { get; set; }

        [JsonProperty("PredominantFuelGroup")]
        public string PredominantFuelGroup { get; set; }

        [JsonProperty("PredominantFuelModel")]
        public string PredominantFuelModel { get; set; }

        [JsonProperty("PrimaryFuelModel")]
        public string PrimaryFuelModel { get; set; }

        /// <summary>
        /// Projected activity is held as five fixed string fields suffixed 12, 24, 48, 72 and
        /// 72Plus rather than as a keyed collection.
        /// </summary>
        [JsonProperty("ProjectedIncidentActivity12")]
        public string ProjectedIncidentActivity12 { get; set; }

        [JsonProperty("ProjectedIncidentActivity24")]
        public string ProjectedIncidentActivity24 { get; set; }

        [JsonProperty("ProjectedIncidentActivity48")]
        public string ProjectedIncidentActivity48 { get; set; }

        [JsonProperty("ProjectedIncidentActivity72")]
        public string ProjectedIncidentActivity72 { get; set; }

        [JsonProperty("ProjectedIncidentActivity72Plus")]
        public string ProjectedIncidentActivity72Plus { get; set; }

        [JsonProperty("ResidencesDestroyed")]
        public int? ResidencesDestroyed { get; set; }

        [JsonProperty("ResidencesThreatened")]
        public int? ResidencesThreatened { get; set; }

        [JsonProperty("SecondaryFuelModel")]
        public string SecondaryFuelModel { get; set; }

        [JsonProperty("SignificantEvents")]
        public string SignificantEvents { get; set; }

        [JsonProperty("SummaryFuelModel")]
        public string SummaryFuelModel { get; set; }

        [JsonProperty("TotalIncidentPersonnel")]
        public int? TotalIncidentPersonnel { get; set; }

        [JsonProperty("UniqueFireIdentifier")]
        public string UniqueFireIdentifier { get; set; }

        [JsonProperty("WeatherConcerns")]
        public string WeatherConcerns { get; set; }

        [JsonProperty("WFDSSDecisionStatus")]
        public string WFDSSDecisionStatus { get; set; }

        /// <summary>
        /// GlobalID is a plain string here, so any text binds without a format check.
        /// </summary>
        [JsonProperty("GlobalID")]
        public string GlobalID { get; set; }

        [JsonProperty("IsDispatchComplete")]
        public int? IsDispatchComplete { get; set; }

        [JsonProperty("EstimatedFinalCost")]
        public double? EstimatedFinalCost { get; set; }

        [JsonProperty("OrganizationalAssessment")]
        public string OrganizationalAssessment { get; set; }

        [JsonProperty("RelativeRiskRating")]
        public string RelativeRiskRating { get; set; }

        /// <summary>
        /// WFDSSStrategySliderValue is int? with no range check in this class.
        /// </summary>
        [JsonProperty("WFDSSStrategySliderValue")]
        public int? WFDSSStrategySliderValue { get; set; }

        [JsonProperty("StrategicDecisionPublishDate")]
        public double? StrategicDecisionPublishDate { get; set; }

        /// <summary>
        /// ArchivedOn is null both when the key is missing and when it is an explicit JSON null, so
        /// the value alone cannot tell the two apart.
        /// </summary>
        [JsonProperty("ArchivedOn")]
        public double? ArchivedOn { get; set; }
    }
}
