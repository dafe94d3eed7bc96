// Shared ROSS common_types (SOAP headers, system identity, acknowledgement) as used through the resource proxy, plus the XML namespace constants.
namespace LORNEVO.ROSSResourceWS {

    /// <summary>
    /// The XmlType and XmlRoot attributes below take their namespace URIs from these constants:
    /// Common for the shared header and status types, Service for the per-operation types. The
    /// serializer matches elements against these exact strings. Changing one moves every type
    /// declared with it into a new namespace, and XML in the old namespace no longer binds to those
    /// types.
    /// </summary>
    public static class RossXmlNs {
        public const string Common = "http://nwcg.gov/services/ross/common_types/1.1";
        public const string Service = "http://nwcg.gov/services/ross/resource/1.1";
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Common)]
    [System.Xml.Serialization.XmlRootAttribute("Security", Namespace=RossXmlNs.Common, IsNullable=false)]
    public partial class SecurityType : System.Web.Services.Protocols.SoapHeader {
        /// <summary>
        /// UsernameToken is serialized as a child element inside the Security header. When it is
        /// null, the header is sent without it.
        /// </summary>
        public UsernameTokenType UsernameToken;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Common)]
    public partial class UsernameTokenType {
        public string Username;
        public PasswordType Password;
        public string Nonce;
        /// <summary>
        /// Created is a non-nullable DateTime with no Specified flag, so it is always written. If
        /// it is never set, it goes out as DateTime.MinValue.
        /// </summary>
        public System.DateTime Created;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Common)]
    public partial class PasswordType {
        /// <summary>
        /// Type is written as an XML attribute on the Password element rather than as a child
        /// element. The enum has a single member, so the attribute value is always Password.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public PasswordTypeType Type;
        /// <summary>
        /// XmlText makes Value the text content of the Password element, next to the Type
        /// attribute.
        /// </summary>
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value;
    }

    /// <summary>
    /// The serializer writes enum members by name, so each member name is its wire value. A field
    /// of this type left unset holds the first member.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Common)]
    public enum PasswordTypeType {
        Password,
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Common)]
    [System.Xml.Serialization.XmlRootAttribute("MessageContext", Namespace=RossXmlNs.Common, IsNullable=false)]
    public partial class MessageContextType : System.Web.Services.Protocols.SoapHeader {
        /// <summary>
        /// The serializer uses these lower camel case field names verbatim as element names.
        /// Renaming any field of this header therefore changes the XML it writes and reads.
        /// </summary>
        public string namespaceName;
        public System.DateTime dateTimeSent;
        public string distributionID;
        public string senderID;
        public string username;
        public string password;
        public string systemID;
        public SystemTypeSimpleType systemType;
        public string userOrganization;
        public string messageName;
    }

    /// <summary>
    /// Member names, including the mixed case ROSS and IQS, are written verbatim. An unset field
    /// holds agency_level_local because it is the first member.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Common)]
    public enum SystemTypeSimpleType {
        agency_level_local,
        standalone,
        ROSS,
        IQS,
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Common)]
    public partial class ApplicationSystemType {
        public SystemTypeSimpleType SystemType;
        public string SystemID;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Common)]
    public partial class UnitIDType {
        public string UnitIDPrefix;
        public string UnitIDSuffix;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Common)]
    public partial class MessageOriginatorType {
        public ApplicationSystemType SystemOfOrigin;
        public UnitIDType DispatchUnitID;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Common)]
    public partial class MessageAcknowledgement {
        public string DistributionID;
        public ResponseStatus ResponseStatus;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Common)]
    public partial class ResponseStatus {
        /// <summary>
        /// ReturnCode is a plain int, so it is always written, and it reads as 0 when the element
        /// is absent.
        /// </summary>
        public int ReturnCode;
        /// <summary>
        /// XmlElement on the array makes each entry a repeated ResponseMessage element directly
        /// inside ResponseStatus, with no wrapper element. A null array writes none.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("ResponseMessage")]
        public ResponseMessageType[] ResponseMessage;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Common)]
    public partial class ResponseMessageType {
        public string Code;
        public string Description;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Common)]
    public partial class ServicePingReq {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Common)]
    public partial class ServicePingResp {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Common)]
    public partial class IDType {
        public EntityTypeSimpleType EntityType;
        public string EntityID;
        public ApplicationSystemType ApplicationSystem;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Common)]
    public enum EntityTypeSimpleType {
        resourceID,
        personID,
    }
}
