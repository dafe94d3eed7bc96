/*
 * Parses one ROSS notification element into a type, clearinghouse ID, provider and dispatch unit
 * codes and an external GUID, all read-only after construction. The constructor walks the
 * element's children by position. It starts at the second child, reads Action, then steps forward
 * two siblings per field, with previousSibling as the cursor. The type decides which blocks run,
 * so the fields that get filled vary. An update fills the clearinghouse ID and both unit codes.
 * Create or merge fills the clearinghouse ID, provider unit and GUID, and delete fills the
 * provider unit and GUID.
 */
namespace TorveLia
{
    using System;
    using System.Xml;

    public class RossNotification
    {
        private RossNotificationType _notificationType;
        private String _clearinghouseId;
        private String _providerUnitCode;
        private string _dispatchUnitCode;
        private string _guid;

        public RossNotificationType NotificationType { get { return _notificationType; } }
        public string ClearinghouseId { get { return _clearinghouseId; } }
        public string ProviderUnitCode { get { return _providerUnitCode; } }
        public string DispatchUnitCode { get { return _dispatchUnitCode; } }
        public string GUID { get { return _guid; } }

        public RossNotification(XmlElement notificationMessageXml)
        {
            // FirstChild.NextSibling is the element's second child node, which holds the Action
            // node.
            XmlNode firstSibling = notificationMessageXml.FirstChild.NextSibling;
            XmlNode actionNode = firstSibling.SelectSingleNode("Action");
            // An Action value other than these four leaves _notificationType at its enum default.
            switch (actionNode.InnerText)
            {
                case "Update":
                    _notificationType = RossNotificationType.UpdateResourceOrganization;
                    break;
                case "Create":
                case "Merge": // We don't differentiate between merge and create
                    _notificationType = RossNotificationType.RegisterPersonResourceAccepted;
                    break;
                case "Delete":
                    _notificationType = RossNotificationType.RegisterPersonResourceRejected;
                    break;
            }

            // Do fancy dance to extract xml values
            XmlNode previousSibling = firstSibling;
            if (_notificationType == RossNotificationType.RegisterPersonResourceAccepted || _notificationType == RossNotificationType.UpdateResourceOrganization)
            {
                // Calling NextSibling twice skips one intervening node, so the layout must place
                // exactly one node between consecutive fields.
                XmlNode registerPersonResourceOrUpdateResourceOrganizationNode = firstSibling.NextSibling.NextSibling;
                // A path starting with // searches from the document root, not just this node, so
                // the first EntityID match anywhere is used.
                XmlNode entityIDNode = registerPersonResourceOrUpdateResourceOrganizationNode.SelectSingleNode("//ResourceID/EntityID");
                // An empty or absent EntityID leaves _clearinghouseId null.
                if (entityIDNode != null && entityIDNode.InnerText != "")
                    _clearinghouseId = entityIDNode.InnerText;

                previousSibling = registerPersonResourceOrUpdateResourceOrganizationNode;
            }

            if (_notificationType == RossNotificationType.UpdateResourceOrganization)
            {
                XmlNode providerUnitIDNode = previousSibling.NextSibling.NextSibling;
                if (providerUnitIDNode != null)
                {
                    XmlNode prefixNode = providerUnitIDNode.SelectSingleNode("UnitIDPrefix");
                    XmlNode suffixNode = providerUnitIDNode.SelectSingleNode("UnitIDSuffix");
                    // Prefix and suffix are joined with no separator; for example, "AB" and "CDE"
                    // give "ABCDE".
                    _providerUnitCode = prefixNode.InnerText + suffixNode.InnerText;
                }
                XmlNode dispatchUnitIDNode = providerUnitIDNode.NextSibling.NextSibling;
                if (dispatchUnitIDNode != null)
                {
                    XmlNode prefixNode = dispatchUnitIDNode.SelectSingleNode("UnitIDPrefix");
                    XmlNode suffixNode = dispatchUnitIDNode.SelectSingleNode("UnitIDSuffix");
                    _dispatchUnitCode = prefixNode.InnerText + suffixNode.InnerText;
                }
                previousSibling = dispatchUnitIDNode;
            }

            if (_notificationType == RossNotificationType.RegisterPersonResourceAccepted || _notificationType == RossNotificationType.RegisterPersonResourceRejected)
            {
                XmlNode providerUnitIDNode = previousSibling.NextSibling.NextSibling;

                // In register and delete messages the unit sits in a ProviderUnitID child of the
                // located node, whereas in updates the located node holds the prefix and suffix
                // directly.
                XmlNode providerUnitNode = providerUnitIDNode.SelectSingleNode("ProviderUnitID");
                if (providerUnitNode != null)
                {
                    XmlNode prefixNode = providerUnitNode.SelectSingleNode("UnitIDPrefix");
                    XmlNode suffixNode = providerUnitNode.SelectSingleNode("UnitIDSuffix");
                    _providerUnitCode = prefixNode.InnerText + suffixNode.InnerText;
                }
                previousSibling = providerUnitIDNode;
            }

            if (_notificationType == RossNotificationType.RegisterPersonResourceAccepted || _notificationType == RossNotificationType.RegisterPersonResourceRejected)
            {
                XmlNode entityNumberNode = previousSibling.NextSibling.NextSibling;
                // The GUID is the ExternalEntityID child's text; if that child is absent, _guid
                // stays null.
                XmlNode guidNode = entityNumberNode.SelectSingleNode("ExternalEntityID");
                if (guidNode != null)
                    _guid = guidNode.InnerText;
                previousSibling = entityNumberNode;
            }
        }
    }
}
