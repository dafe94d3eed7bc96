// Data types of the ROSS notifications service (resource_order_notification/1.1) used by the site's RossService.
namespace LORNEVO.ROSSNotificationsWS {

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Service)]
    public partial class GetNotificationsReq {
        public ApplicationSystemType SystemOfOrigin;
        /// <summary>
        /// MaxRecordsToReturn is a string, so the count goes out as whatever text the caller sets;
        /// a null value leaves the element out.
        /// </summary>
        public string MaxRecordsToReturn;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=RossXmlNs.Service)]
    public partial class GetNotificationsResp {
        public ResponseStatus ResponseStatus;
        /// <summary>
        /// NotificationMessages is read as a wrapper element that holds repeated
        /// NotificationMessage children.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("NotificationMessage", IsNullable=false)]
        public GetNotificationsRespNotificationMessage[] NotificationMessages;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace=RossXmlNs.Service)]
    public partial class GetNotificationsRespNotificationMessage {
        /// <summary>
        /// The content of each NotificationMessage is kept as a raw XmlElement, whatever its
        /// element name, for the caller to parse.
        /// </summary>
        [System.Xml.Serialization.XmlAnyElementAttribute()]
        public System.Xml.XmlElement Item;
    }
}
