// Data types of the ROSS resource clearinghouse service (resource_clearinghouse/1.1) used by the site's RossService.
namespace LORNEVO.ROSSResourceClearinghouseWS {

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Service)]
    public partial class RegisterPersonResourceReq {
        /// <summary>
        /// Fields go out as child elements in declaration order, and null fields are left out.
        /// </summary>
        public MessageOriginatorType MessageOriginator;
        public PersonResourceRegisterType PersonResource;
        public ExternalIDType ExternalResourceID;
        /// <summary>
        /// The contact info fields here and in PersonResourceRegisterType are plain strings, with
        /// no structure set by the type.
        /// </summary>
        public string ResourceManagerContactInfo;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Service)]
    public partial class PersonResourceRegisterType {
        public string FirstName;
        public string MiddleName;
        public string LastName;
        /// <summary>
        /// ProviderUnitID is sent as the prefix and suffix elements of UnitIDType.
        /// </summary>
        public UnitIDType ProviderUnitID;
        public string ResourceContactInfo;
    }
}
