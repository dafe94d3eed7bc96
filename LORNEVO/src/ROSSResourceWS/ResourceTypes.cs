// Data types of the ROSS resource service (resource/1.1) used by ResourceService and the site's RossService.
namespace LORNEVO.ROSSResourceWS {

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Service)]
    public partial class RegisterDeregisterSystemRequestType {
        /// <summary>
        /// MessageOriginator is the only member of this request, so a null reference sends an empty
        /// request element.
        /// </summary>
        public MessageOriginatorType MessageOriginator;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Service)]
    public partial class CreatePersonResourceReq {
        public MessageOriginatorType MessageOriginator;
        public CompositeResourceKeyType ResourceKey;
        public PersonResourceCreateType PersonResource;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Service)]
    public partial class UpdatePersonResourceReq {
        public MessageOriginatorType MessageOriginator;
        public CompositeResourceKeyType ResourceKey;
        public PersonResourceUpdateType PersonResource;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Service)]
    public partial class ReplacePersonResourceQualificationsReq {
        public MessageOriginatorType MessageOriginator;
        public CompositeResourceKeyType ResourceKey;
        [System.Xml.Serialization.XmlElementAttribute("ResourceQualification")]
        public ResourceQualificationType[] ResourceQualification;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Service)]
    public partial class DeletePersonResourceReq {
        public MessageOriginatorType MessageOriginator;
        public CompositeResourceKeyType ResourceKey;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Service)]
    public partial class DeleteDuplicatePersonResourceReq {
        public MessageOriginatorType MessageOriginator;
        public CompositeResourceKeyType ResourceKey;
        /// <summary>
        /// DuplicateResourceKey has the same composite key shape as ResourceKey. The two keys
        /// serialize in declaration order, ResourceKey first.
        /// </summary>
        public CompositeResourceKeyType DuplicateResourceKey;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Service)]
    public partial class ResourceExistsReq {
        public MessageOriginatorType MessageOriginator;
        public CompositeResourceKeyType ResourceKey;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Service)]
    public partial class ResourceExistsResp {
        /// <summary>
        /// OwningSystem and ResourceKey stay null when a response leaves them out. Code reading
        /// this type must null-check them as well as ResponseStatus.
        /// </summary>
        public ResponseStatus ResponseStatus;
        public ApplicationSystemType OwningSystem;
        public CompositeResourceKeyType ResourceKey;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Service)]
    public partial class CompositeResourceKeyType {
        /// <summary>
        /// ResourceType is a non-nullable enum, so it is always written; it defaults to competency
        /// when unset. ResourceID is omitted when null.
        /// </summary>
        public CatalogSimpleType ResourceType;
        public IDType ResourceID;
        /// <summary>
        /// Item is typed object, but the only type the serializer accepts here is
        /// PersonResourceNaturalKeyType, written as a PersonKey element. Assigning any other type
        /// makes serialization throw. On reading, a PersonKey element arrives as that type, and
        /// null means no PersonKey was present.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("PersonKey", typeof(PersonResourceNaturalKeyType))]
        public object Item;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Service)]
    public partial class PersonResourceNaturalKeyType {
        public string FirstName;
        public string MiddleName;
        public string LastName;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Service)]
    public partial class PersonResourceCreateType {
        public UnitIDType ProviderUnitID;
        public string EmploymentClass;
        /// <summary>
        /// Contacts serializes as a Contacts wrapper element with one Contact child per array
        /// entry. IsNullable=false means null entries are skipped rather than written as nil
        /// elements. A null array omits the wrapper entirely.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("Contact", IsNullable=false)]
        public PersonOrOrganizationContact[] Contacts;
        public AirportNaturalKeyType PreferredJetport;
        /// <summary>
        /// Gender is written only when GenderSpecified is true, so setting Gender alone leaves the
        /// element out. On reading, the serializer sets GenderSpecified to true when the element
        /// was present.
        /// </summary>
        public GenderSimpleType Gender;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GenderSpecified;
        /// <summary>
        /// BodyWeight is paired with BodyWeightSpecified in the same way. With the flag false
        /// nothing is sent; with the flag true, whatever value is set is sent, including 0.
        /// </summary>
        public int BodyWeight;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BodyWeightSpecified;
        /// <summary>
        /// Qualifications uses the same wrapper layout as Contacts, with each entry a Qualification
        /// element. It is the one member this type has that PersonResourceUpdateType lacks, while
        /// the update type carries three name fields this type does not.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("Qualification", IsNullable=false)]
        public ResourceQualificationType[] Qualifications;
        public PersonResourceFitnessType Fitness;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Service)]
    public partial class PersonResourceUpdateType {
        /// <summary>
        /// The create type has no name fields, so a new person's names can only travel in the
        /// PersonKey element of the request's ResourceKey. Here they can be sent in the body.
        /// </summary>
        public string FirstName;
        public string MiddleName;
        public string LastName;
        public UnitIDType ProviderUnitID;
        public string EmploymentClass;
        [System.Xml.Serialization.XmlArrayItemAttribute("Contact", IsNullable=false)]
        public PersonOrOrganizationContact[] Contacts;
        public AirportNaturalKeyType PreferredJetport;
        public GenderSimpleType Gender;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GenderSpecified;
        public int BodyWeight;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BodyWeightSpecified;
        public PersonResourceFitnessType Fitness;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Service)]
    public partial class PersonOrOrganizationContact {
        /// <summary>
        /// Item is written under one of two element names, ContactType or EXPresourceContactType.
        /// Both carry a string, so the value cannot decide the name; XmlChoiceIdentifier takes the
        /// name from ItemElementName instead.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("ContactType", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("EXPresourceContactType", typeof(string))]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemElementName")]
        public string Item;
        /// <summary>
        /// ItemElementName must be set to the intended element before serializing; left at its
        /// default, it names ContactType, the first member. On reading, the serializer fills it
        /// from the element that was present.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ItemChoiceType ItemElementName;
        public string Description;
        public string Priority;
    }

    /// <summary>
    /// IncludeInSchema=false keeps this enum out of generated schemas. It only drives the choice on
    /// PersonOrOrganizationContact.Item, and its member names must match the XmlElement names there
    /// exactly.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Service, IncludeInSchema=false)]
    public enum ItemChoiceType {
        ContactType,
        EXPresourceContactType,
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Service)]
    public partial class AirportNaturalKeyType {
        /// <summary>
        /// Only destinationCode is declared for this choice, so Item is always written under that
        /// element name.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("destinationCode", typeof(string))]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemElementName")]
        public string Item;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ItemChoiceType1 ItemElementName;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Service, IncludeInSchema=false)]
    public enum ItemChoiceType1 {
        destinationCode,
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Service)]
    public enum GenderSimpleType {
        male,
        female,
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Service)]
    public partial class PersonResourceFitnessType {
        /// <summary>
        /// FitnessCode has no Specified flag, so every Fitness element carries a code, arduous if
        /// it was never set.
        /// </summary>
        public PersonResourceFitnessCodeSimpleType FitnessCode;
        /// <summary>
        /// DataType="date" writes only the calendar-date part as xs:date and drops any time of day.
        /// A value of 14:30 on some day serializes the same as midnight on that day.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime FitnessExpirationDate;
        /// <summary>
        /// The expiration date is sent only when this flag is true; otherwise the element is left
        /// out.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FitnessExpirationDateSpecified;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Service)]
    public enum PersonResourceFitnessCodeSimpleType {
        arduous,
        moderate,
        light,
        none,
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Service)]
    public partial class ResourceQualificationType {
        public CatalogItemType CatalogItem;
        /// <summary>
        /// QualificationStatus has no Specified flag, so it is always written, as AD when unset.
        /// </summary>
        public ResourceQualificationStatusSimpleType QualificationStatus;
        /// <summary>
        /// The date-only xs:date handling and the Specified pairing work the same way as for the
        /// fitness expiration date.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime QualificationExpirationDate;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool QualificationExpirationDateSpecified;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Service)]
    public partial class CatalogItemType {
        /// <summary>
        /// CatalogType and CatalogName are non-nullable enums, so both are always written. With a
        /// single member, CatalogType can only be diet. The two string fields are omitted when
        /// null.
        /// </summary>
        public CatalogTypeSimpleType CatalogType;
        public CatalogSimpleType CatalogName;
        public string CatalogItemMnemonic;
        public string CatalogItemDescription;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Service)]
    public enum CatalogTypeSimpleType {
        diet,
    }

    /// <summary>
    /// This enum types both CatalogItemType.CatalogName and CompositeResourceKeyType.ResourceType,
    /// so adding or renaming a member changes the wire values of both.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Service)]
    public enum CatalogSimpleType {
        competency,
        qualification,
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Service)]
    public enum ResourceQualificationStatusSimpleType {
        AD,
        T,
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Service)]
    public partial class AddPersonResourceQualificationReq {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Service)]
    public partial class DeletePersonResourceQualificationReq {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Service)]
    public partial class ReleaseResourceReq {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Service)]
    public partial class ReplaceMasterRosterReq {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Service)]
    public partial class UpdatePersonResourceQualificationReq {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Service)]
    public partial class UpdateResourceAvailabilityReq {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Service)]
    public partial class UpdateResourceTravelReq {
    }
}
