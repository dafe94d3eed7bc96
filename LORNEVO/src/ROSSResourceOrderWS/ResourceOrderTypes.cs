// Data types of the ROSS resource order service (resource_order/1.1) used by ResourceOrderService and the site's RossService.
namespace LORNEVO.ROSSResourceOrderWS {

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Service)]
    public partial class GetOperationResultsReq {
        /// <summary>
        /// DistributionID is a plain string that the XML serializer writes as a DistributionID
        /// element in the service namespace. The element name is taken verbatim from the field
        /// name, so renaming this field changes the element the service receives. A null value
        /// leaves the element out of the request altogether.
        /// </summary>
        public string DistributionID;
        /// <summary>
        /// SystemOfOrigin is written after DistributionID because the serializer follows
        /// declaration order. The fields of its own type form the nested content, and a null
        /// reference omits the element.
        /// </summary>
        public ApplicationSystemType SystemOfOrigin;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Service)]
    public partial class GetOperationResultsResp {
        /// <summary>
        /// XmlAnyElement with no name makes this field a catch-all. On reading, a child element
        /// that matches no other member of this class is handed over as a raw XmlElement instead of
        /// a typed object, so the caller must check its LocalName and NamespaceURI and read its
        /// content by hand. On writing, the stored element is emitted unchanged, and a null Item
        /// writes nothing. Because the field is a single XmlElement rather than an array, it holds
        /// at most one such element.
        /// </summary>
        [System.Xml.Serialization.XmlAnyElementAttribute()]
        public System.Xml.XmlElement Item;
        /// <summary>
        /// ResponseStatus is the typed part of the response and follows Item in declaration order.
        /// It stays null when a response has no ResponseStatus element, so code reading the result
        /// must null-check it before looking inside.
        /// </summary>
        public ResponseStatus ResponseStatus;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Service)]
    public partial class AddIncidentDocumentationReq {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Service)]
    public partial class AuthenticateUserReq {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Service)]
    public partial class AuthenticateUserResp {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Service)]
    public partial class CancelResourceRequestReq {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Service)]
    public partial class CreateIncidentReq {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Service)]
    public partial class CreateIncidentAndRequestReq {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Service)]
    public partial class CreateIncidentRequestAndFillReq {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Service)]
    public partial class CreateIncidentRequestAndPlaceReq {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Service)]
    public partial class CreateRequestAndFillReq {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Service)]
    public partial class CreateRequestAndPlaceReq {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Service)]
    public partial class CreateResourceRequestReq {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Service)]
    public partial class FillResourceRequestReq {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Service)]
    public partial class GetIncidentReq {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Service)]
    public partial class GetIncidentAndRequestsReq {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Service)]
    public partial class GetIncidentAviationHazardsReq {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Service)]
    public partial class GetIncidentDocumentationReq {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Service)]
    public partial class GetIncidentRadioFrequenciesReq {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Service)]
    public partial class GetIncidentsRequestsByStatusReq {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Service)]
    public partial class GetResourceRequestReq {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Service)]
    public partial class NotifyResourceRequestReq {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Service)]
    public partial class PlaceResourceRequestReq {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Service)]
    public partial class RegisterIncidentInterestReq {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Service)]
    public partial class UpdateIncidentStatusReq {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Service)]
    public partial class ReplaceIncidentAviationHazardsReq {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Service)]
    public partial class ReplaceIncidentRadioFrequenciesReq {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Service)]
    public partial class SetIncidentActivationReq {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Service)]
    public partial class UpdateIncidentDetailsReq {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Service)]
    public partial class UpdateIncidentNumberReq {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Service)]
    public partial class UtfResourceRequestReq {
    }
}
