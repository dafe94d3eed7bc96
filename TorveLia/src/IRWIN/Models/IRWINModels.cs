/*
 * Builds lists of feature wrappers, each holding one attributes object with resource or capability
 * data, and defines the shapes that such data and query responses take. CreateFeatures returns a
 * one-item list; the plural factories return one wrapper per input, in input order. Edit and add
 * payloads are filled by copying same-named properties through reflection. Delete, validate and
 * transfer payloads copy only a few chosen fields. IRWINToken pairs a token string with its expiry
 * and decides whether the token can still be used.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TorveLia.IRWIN.Services;

namespace TorveLia.IRWIN.Models
{
    #region IRWIN resources

    /// <summary>
    /// Wraps the subset of capability fields that an edit carries; its factories fill that subset
    /// from a full IRWINUpdateResourceCapability.
    /// </summary>
    public class EditResourceCapabilityFeature
    {
        public IRWINEditResourceCapability attributes { get; set; }
        
        /// <summary>
        /// Returns a one-element list, so a single edit has the same list shape as the batch built
        /// by CreateUpdateFeatures.
        /// </summary>
        public static List<EditResourceCapabilityFeature> CreateFeatures(IRWINUpdateResourceCapability resourceCapability)
        {
            
            var serializeResource = new EditResourceCapabilityFeature();

            var editResourceCapability = new IRWINEditResourceCapability();
            // The converter fills the object passed in and returns that same reference, so this
            // reassignment keeps the same instance.
            editResourceCapability = ConvertToEditResourceCapability(resourceCapability, editResourceCapability);

            serializeResource.attributes = editResourceCapability;

            
            var resourceToSerialize = new List<EditResourceCapabilityFeature>();
            resourceToSerialize.Add(serializeResource);

            return resourceToSerialize;
        }

        public static List<EditResourceCapabilityFeature> CreateUpdateFeatures(List<IRWINUpdateResourceCapability> resourceCapabilities)
        {

            var resourceCapabilityToSerialize = new List<EditResourceCapabilityFeature>();

            // An empty input gives an empty list; a null input throws when the loop starts.
            foreach (var resourceCapability in resourceCapabilities)
            { 
                var serializeResource = new EditResourceCapabilityFeature();

                var editResourceCapability = new IRWINEditResourceCapability();
                editResourceCapability = ConvertToEditResourceCapability(resourceCapability, editResourceCapability);

                serializeResource.attributes = editResourceCapability;
                resourceCapabilityToSerialize.Add(serializeResource);

            }

            return resourceCapabilityToSerialize;
        }

        /// <summary>
        /// Copies, by name, every public property of the target's runtime type from the source. A
        /// property added to IRWINEditResourceCapability needs a same-named property of a
        /// compatible type on the source; otherwise GetProperty returns null and the copy throws.
        /// Today all six target properties exist on IRWINUpdateResourceCapability, five of them
        /// inherited. Source-only fields such as IrwinCTID, GlobalID and Experiences are left out.
        /// </summary>
        public static IRWINEditResourceCapability ConvertToEditResourceCapability(IRWINUpdateResourceCapability updateResourceCapability, IRWINEditResourceCapability resourceCapability)
        {
            var updateResourceCapabilityType = updateResourceCapability.GetType();
            var resourceCapabilityType = resourceCapability.GetType();
            foreach (var propertyInfo in resourceCapabilityType.GetProperties())
            {
                var pi = updateResourceCapabilityType.GetProperty(propertyInfo.Name);
                propertyInfo.SetValue(resourceCapability, pi.GetValue(updateResourceCapability, null));
            }

            return resourceCapability;
        }
    }

    /// <summary>
    /// Builds deactivation payloads: only the capability's IrwinCID is taken and IsActive is set to
    /// 0, so no other capability field appears in the payload.
    /// </summary>
    public class DeleteResourceCapabilityFeature
    {
        public IRWINDeleteResourceCapability attributes { get; set; }

        public static List<DeleteResourceCapabilityFeature> CreateFeatures(IRWINUpdateResourceCapability resourceCapability)
        {

            var serializeResource = new DeleteResourceCapabilityFeature();
            var deleteResourceCapability = new IRWINDeleteResourceCapability();
            
            deleteResourceCapability.IrwinCID = resourceCapability.IrwinCID;
            deleteResourceCapability.IsActive = 0;

            serializeResource.attributes = deleteResourceCapability;

            var resourceToSerialize = new List<DeleteResourceCapabilityFeature>();
            resourceToSerialize.Add(serializeResource);

            return resourceToSerialize;
        }
        /// <summary>
        /// Produces one payload per input capability, each carrying that capability's IrwinCID with
        /// IsActive 0.
        /// </summary>
        public static List<DeleteResourceCapabilityFeature> CreateDeleteFeatures(List<IRWINUpdateResourceCapability> resourceCapabilities)
        {
            var resourceCapabilityToSerialize = new List<DeleteResourceCapabilityFeature>();

            foreach (var resourceCapability in resourceCapabilities)
            {
                var serializeResource = new DeleteResourceCapabilityFeature();
                var deleteResourceCapability = new IRWINDeleteResourceCapability();

                deleteResourceCapability.IrwinCID = resourceCapability.IrwinCID;
                deleteResourceCapability.IsActive = 0;

                serializeResource.attributes = deleteResourceCapability;

                resourceCapabilityToSerialize.Add(serializeResource);
            }
            return resourceCapabilityToSerialize;
        }
    }

    /// <summary>
    /// IsActive is nullable, but the factories in this file always set it to 0.
    /// </summary>
    public class IRWINDeleteResourceCapability
    {
        public string IrwinCID { get; set; }
        public int? IsActive { get; set; }
    }

    /// <summary>
    /// Its property names are exactly the ones ConvertToEditResourceCapability looks up on the
    /// source, so renaming one breaks the copy unless the source is renamed too.
    /// </summary>
    public class IRWINEditResourceCapability
    {
        public string IrwinCID { get; set; }
        public string Capacity { get; set; }
        public string DispatchLevel { get; set; }
        public int? IsValid { get; set; }
        public int? IsActive { get; set; }
        public double? CapabilityExpirationDate { get; set; }
    }

    /// <summary>
    /// Full capability record with audit fields; it is the source for both edit and delete
    /// payloads.
    /// </summary>
    public class IRWINUpdateResourceCapability : IRWINResourceCapability
    {
        //Used to insert a resource capability or edit one - no geometry is needed, but attributes are still the same as resource itself
        public string CreatedBySystem { get; set; }
        public double? CreatedOnDateTime { get; set; }
        public string IrwinCID { get; set; }
        public string ModifiedBySystem { get; set; }
        public double? ModifiedOnDateTime { get; set; }
        public string GlobalID { get; set; }
        /// <summary>
        /// Holds only 0 or 1, since the setter writes nothing else. Being private, it is not among
        /// the public properties that reflection copies.
        /// </summary>
        private int _IsPrimaryCapability { get; set; }
        public int? IsPrimaryCapability
        {
            // Reads always return 1 or 0, never null. Setting null or 2 reads back as 0; setting 1
            // reads back as 1.
            get
            {
                if (_IsPrimaryCapability > 0)
                    return 1;
                else
                    return 0;
            }
            set
            {
                //Only exactly 1 counts as true; anything else counts as false
                if (value == 1)
                {
                    _IsPrimaryCapability = 1;
                }
                else
                {
                    _IsPrimaryCapability = 0;
                }
            }
        }
    }

    /// <summary>
    /// Capability data shared with the update type; CapabilityType, Resource and Experiences link
    /// it to related records.
    /// </summary>
    public class IRWINResourceCapability
    {
        public string Capacity { get; set; }
        public string IrwinCTID { get; set; }
        public string IrwinRID { get; set; }
        public string IncidentTypeEndorsement { get; set; }
        public string DispatchLevel { get; set; }
        public double? CapabilityExpirationDate { get; set; }
        public int? IsValid { get; set; }
        public int? IsActive { get; set; }
        public IRWINResourceCapabilityType CapabilityType { get; set; }
        public IRWINUpdateResource Resource { get; set; }
        public List<IRWINExperience> Experiences { get; set; }

    }

    public class IRWINResourceCapabilityType
    {
        public string IrwinCTID { get; set; }
        public string Kind { get; set; }
        public string Category { get; set; }
        public string Type { get; set; }
        public string PositionCode { get; set; }
        public long OBJECTID { get; set; }
        public string GlobalID { get; set; }
        public string CreatedBySystem { get; set; }
        public double? CreatedOnDateTime { get; set; }
        public string ModifiedBySystem { get; set; }
        public double? ModifiedOnDateTime { get; set; }
        public int? IsValid { get; set; }
    }

    /// <summary>
    /// Shape of a capability-type query result: field metadata plus features that each wrap one
    /// IRWINResourceCapabilityType.
    /// </summary>
    public class IRWINResourceCapabilityTypes
    {
        public string objectIdFieldName { get; set; }
        public string globalIdFieldName { get; set; }
        public Field[] fields { get; set; }
        public ResourceCapabilityTypeFeature[] features { get; set; }
    }

    public class ResourceCapabilityTypeFeature
    {
        public IRWINResourceCapabilityType attributes { get; set; }
    }

    /// <summary>
    /// Carries both a features array and an addfeatures array, so one shape can hold resources read
    /// back and resources prepared for adding.
    /// </summary>
    public class IRWINResources
    {
        public string objectIdFieldName { get; set; }
        public string globalIdFieldName { get; set; }
        public string geometryType { get; set; }
        public SpatialReference spatialReference { get; set; }
        public Field[] fields { get; set; }
        public ResourceFeature[] features { get; set; }
        public AddResourceFeature[] addfeatures { get; set; }
    }

    public class ResourceFeature
    {
        public IRWINUpdateResource attributes { get; set; }

        /// <summary>
        /// Puts the given resource itself into the wrapper without copying it, so later changes to
        /// the resource show up in the payload.
        /// </summary>
        public static List<ResourceFeature> CreateFeatures(IRWINUpdateResource resource)
        {
            var serializeResource = new ResourceFeature();
            serializeResource.attributes = resource;
            var resourceToSerialize = new List<ResourceFeature>();
            resourceToSerialize.Add(serializeResource);

            return resourceToSerialize;
        }

        /// <summary>
        /// Each wrapper shares its resource instance with the input list; an empty list gives an
        /// empty result.
        /// </summary>
        public static List<ResourceFeature> CreateUpdateFeatures(List<IRWINUpdateResource> resources)
        {
            var resourcesToSerialize = new List<ResourceFeature>();

            foreach (var resource in resources)
            {
                var serializeResource = new ResourceFeature();
                serializeResource.attributes = resource;
                resourcesToSerialize.Add(serializeResource);
            }

            return resourcesToSerialize;
        }
    }

    public class ValidateResourceFeature
    {
        public IRWINValidateResource attributes { get; set; }

        /// <summary>
        /// IsValid is written to the payload only when overwriteIsValid is true and IsValid has a
        /// value; otherwise it stays null. A non-null IsQuarantined argument overrides the
        /// resource's own value.
        /// </summary>
        public static List<ValidateResourceFeature> CreateFeatures(IRWINUpdateResource resource, int? IsValid, int? IsQuarantined, string resourceSOR = null, string generalStatus = null, bool overwriteIsValid = false)
        {
            var serializeResource = new ValidateResourceFeature();

            var validateResource = new IRWINValidateResource();

            if(overwriteIsValid && IsValid.HasValue)
            {
                validateResource.IsValid = IsValid.Value;
            }

            if (IsQuarantined != null) validateResource.IsQuarantined = IsQuarantined;
            else validateResource.IsQuarantined = resource.IsQuarantined;

            // IsValid 0 forces NONE and Unavailable whatever overwriteIsValid is. Otherwise both
            // strings must be non-blank to be used, or both come from the resource. Example:
            // IsValid 1, resourceSOR set and generalStatus null takes the resource's ResourceSOR
            // and GeneralStatus.
            if (IsValid == 0)
            {
                validateResource.ResourceSOR = "NONE";
                validateResource.GeneralStatus = "Unavailable";
            }
            else if (!string.IsNullOrWhiteSpace(resourceSOR) && !string.IsNullOrWhiteSpace(generalStatus))
            {
                validateResource.ResourceSOR = resourceSOR;
                validateResource.GeneralStatus = generalStatus;
            }
            else
            {
                validateResource.ResourceSOR = resource.ResourceSOR;
                validateResource.GeneralStatus = resource.GeneralStatus;
            }

            validateResource.IrwinRID = resource.IrwinRID;
            validateResource.GlobalID = resource.GlobalID;

            serializeResource.attributes = validateResource;

            var resourceToSerialize = new List<ValidateResourceFeature>();
            resourceToSerialize.Add(serializeResource);

            return resourceToSerialize;
        }

        /// <summary>
        /// Unlike CreateFeatures, every payload here gets IsValid 1, and there are no override
        /// strings. The IsValid argument only chooses the NONE/Unavailable pair (when 0) or the
        /// resource's own ResourceSOR and GeneralStatus (any other value, null included). Example:
        /// IsValid 0 gives IsValid 1 with ResourceSOR NONE.
        /// </summary>
        public static List<ValidateResourceFeature> CreateValidateFeatures(List<IRWINUpdateResource> resources, int? IsValid, int? IsQuarantined)
        {
            var validateResourcesToSerialize = new List<ValidateResourceFeature>();

            foreach (var resource in resources)
            {
                var serializeResource = new ValidateResourceFeature();

                var validateResource = new IRWINValidateResource();
                validateResource.IsValid = 1;

                if (IsQuarantined != null) validateResource.IsQuarantined = IsQuarantined;
                else validateResource.IsQuarantined = resource.IsQuarantined;

                if (IsValid == 0)
                {
                    validateResource.ResourceSOR = "NONE";
                    validateResource.GeneralStatus = "Unavailable";
                }
                else
                {
                    validateResource.ResourceSOR = resource.ResourceSOR;
                    validateResource.GeneralStatus = resource.GeneralStatus;
                }

                validateResource.IrwinRID = resource.IrwinRID;
                validateResource.GlobalID = resource.GlobalID;

                serializeResource.attributes = validateResource;

                validateResourcesToSerialize.Add(serializeResource);
            }

            return validateResourcesToSerialize;
        }
    }

    public class TransferResourceFeature
    {
        public IRWINTransferResource attributes { get; set; }

        /// <summary>
        /// Sends only the two identifiers and the given ResourceSOR; the resource's current
        /// ResourceSOR is not read.
        /// </summary>
        public static List<TransferResourceFeature> CreateFeatures(IRWINUpdateResource resource, string ResourceSOR)
        {
            var serializeResource = new TransferResourceFeature();

            var transferResource = new IRWINTransferResource();
            transferResource.ResourceSOR = ResourceSOR;
            transferResource.IrwinRID = resource.IrwinRID;
            transferResource.GlobalID = resource.GlobalID;

            serializeResource.attributes = transferResource;

            var resourceToSerialize = new List<TransferResourceFeature>();
            resourceToSerialize.Add(serializeResource);

            return resourceToSerialize;
        }
    }

    public class AddResourceFeature
    {
        public IRWINResource attributes { get; set; }
        public Geometry geometry { get; set; }

        /// <summary>
        /// Copies only the IRWINResource part of the update record and attaches a point at 0,0.
        /// Fields that exist only on IRWINUpdateResource, such as IrwinRID, GlobalID and the audit
        /// fields, are not in the attributes.
        /// </summary>
        public static List<AddResourceFeature> CreateFeatures(IRWINUpdateResource resource)
        {
            var serializeResource = new AddResourceFeature();

            var addResource = new IRWINResource();

            addResource = ConvertToAddResource(resource, addResource);

            serializeResource.attributes = addResource;
            serializeResource.geometry = new Geometry();
            serializeResource.geometry.x = 0.0f;
            serializeResource.geometry.y = 0.0f;

            var resourceToSerialize = new List<AddResourceFeature>();
            resourceToSerialize.Add(serializeResource);

            return resourceToSerialize;
        }

        public static List<AddResourceFeature> CreateAddFeatures(List<IRWINUpdateResource> resources)
        {
            var resourcesToSerialize = new List<AddResourceFeature>();

            foreach (var resource in resources)
            {
                var serializeResource = new AddResourceFeature();

                var addResource = new IRWINResource();
                addResource = ConvertToAddResource(resource, addResource);

                serializeResource.attributes = addResource;
                serializeResource.geometry = new Geometry();
                serializeResource.geometry.x = 0.0f;
                serializeResource.geometry.y = 0.0f;

                resourcesToSerialize.Add(serializeResource);
            }

            return resourcesToSerialize;
        }

        /// <summary>
        /// Because IRWINUpdateResource derives from IRWINResource, every target property exists on
        /// the source by name. List properties such as Capabilities are assigned by reference, so
        /// the payload and the source share those lists.
        /// </summary>
        public static IRWINResource ConvertToAddResource(IRWINUpdateResource updateResource, IRWINResource resource)
        {
            var updateType = updateResource.GetType();
            var resourceType = resource.GetType();
            foreach (var propertyInfo in resourceType.GetProperties())
            {
                var pi = updateType.GetProperty(propertyInfo.Name);
                propertyInfo.SetValue(resource, pi.GetValue(updateResource, null));
            }

            return resource;
        }
    }

    /// <summary>
    /// Properties the factories leave unset, such as IsValid from CreateFeatures without
    /// overwriteIsValid, stay null.
    /// </summary>
    public class IRWINValidateResource
    {

        public string IrwinRID { get; set; }
        public string GlobalID { get; set; }
        public string GeneralStatus { get; set; }
        public string ResourceSOR { get; set; }
        public int? IsValid { get; set; }
        public int? IsQuarantined { get; set; }
    }

    public class IRWINTransferResource
    {
        public string IrwinRID { get; set; }
        public string GlobalID { get; set; }
        public string ResourceSOR { get; set; }
    }

    /// <summary>
    /// Adds identifiers, the quarantine flag and audit fields to IRWINResource; these are the
    /// fields the add payload drops.
    /// </summary>
    public class IRWINUpdateResource : IRWINResource
    {
        public string CreatedBySystem { get; set; }
        public double? CreatedOnDateTime { get; set; }

        public string IrwinRID { get; set; }
        public int? IsQuarantined { get; set; }

        public string ModifiedBySystem { get; set; }
        public double? ModifiedOnDateTime { get; set; }

        public string GlobalID { get; set; }
    }

    public class IRWINResource
    {
        public string ApparatusNumber { get; set; }
        public string BirthMonthDay { get; set; }
        public string CurrentDispatchUnit { get; set; }
        public string EmploymentCategoryCode { get; set; }
        public string FitnessLevel { get; set; }
        public string GeneralStatus { get; set; }
        public string HomeDispatchUnit { get; set; }
        public string HomeUnit { get; set; }
        public int? IsLocationTrackingEnabled { get; set; }
        public int? IsNationalResource { get; set; }
        public int? IsValid { get; set; }
        public string JetPort { get; set; }
        public string ResourceKind { get; set; }
        public string LicensePlateNumber { get; set; }
        public string ResourceSOR { get; set; }
        public string ManagerContactInfo { get; set; }
        public string NameFirst { get; set; }
        public string NameLast { get; set; }
        public string NameMiddle { get; set; }
        public string OperationalStatus { get; set; }
        public string OwnerVendor { get; set; }
        public string PrimaryEmail { get; set; }
        public string PrimaryPhone { get; set; }
        public string ProviderUnit { get; set; }
        public int? ResourceClearinghouseID { get; set; }
        public string TailNumber { get; set; }
        public string VIN { get; set; }
        public string SerialNumber { get; set; }
        public double? LocationTimestamp { get; set; }
        public string HIN { get; set; }
        public string GroupName { get; set; }
        public string CallSign { get; set; }
        public string SecondaryPhone { get; set; }
        public double? FitnessExpirationDate { get; set; }
        public List<IRWINUpdateResourceCapability> Capabilities { get; set; }
        public List<IRWINResourceConflict> ParentConflicts { get; set; }
        public List<IRWINResourceConflict> ChildConflicts { get; set; }
        public List<IRWINExperience> Experiences { get; set; }

    }

    #endregion

    #region RelationshipTypes

    /// <summary>
    /// The validity dates are kept as strings and are not parsed here.
    /// </summary>
    public class IRWINResourceTypeRelationship
    {
        public long OBJECTID { get; set; }
        public string TypeID { get; set; }
        public string ResourceID { get; set; }
        public int? RelationshipRank { get; set; }
        public string ValidFromDate { get; set; }
        public string ValidToDate { get; set; }
    }

    public class RelationshipTypeFeature
    {
        public IRWINResourceTypeRelationship attributes { get; set; }
    }

    #endregion

    #region Generic supporting objects

    public class IRWINSuccessResponse
    {
        public bool success { get; set; }
    }

    /// <summary>
    /// Each instance creates its own TimeService, which the expiry conversions use.
    /// </summary>
    public class IRWINToken
    {
        TimeService timeService;

        public string Token { get; set; }
        public long Expires { get; set; }

        /// <summary>
        /// Computed on every read from Expires, so changing Expires changes the result at once.
        /// </summary>
        public DateTime ExpirationDateUTC { get {
                return timeService.ConvertEpochTimeToDateTime(Expires); } }

        public IRWINToken()
        {
            timeService = new TimeService();
        }

        /// <summary>
        /// Returns false for null. Otherwise it treats the token as expiring one minute early: with
        /// expiry 10:00:00, a check at 09:59:30 compares 09:59:00 &gt; 09:59:30, which is false, so
        /// the token counts as invalid.
        /// </summary>
        public static bool IsValid(IRWINToken token)
        {
            return token != null && token.ExpirationDateUTC.AddMinutes(-1) > DateTime.UtcNow;
        }

        /// <summary>
        /// Applies the same conversion as ExpirationDateUTC to any epoch value passed in.
        /// </summary>
        public DateTime FromUnixTime(long unixTime)
        {
            return timeService.ConvertEpochTimeToDateTime(unixTime);
        }
    }

    #endregion
}
