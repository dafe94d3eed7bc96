/*
 * Copies a ROSS ResourceExistsResp into flat, settable properties: the return code, the owning
 * system, the first response message, and the person's clearinghouse ID and ROSS name. OwnerIsMe
 * then compares the owning system with this installation's IQS system ID.
 */
namespace TorveLia
{
    using System;
    using LORNEVO.ROSSResourceWS;

    public class RossRecordExists
    {
        private String _clearinghouseID;
        private String _rossFirstName;
        private String _rossMiddleName;
        private String _rossLastName;
        private SystemTypeSimpleType _owner;
        private String _owningSystemId;
        private int _returnCode;
        private String _responseCode;
        private String _responseMessage;

        public String ClearinghouseID { get { return _clearinghouseID; } set { _clearinghouseID = value; } }
        public String RossFirstName { get { return _rossFirstName; } set { _rossFirstName = value; } }
        public String RossMiddleName { get { return _rossMiddleName; } set { _rossMiddleName = value; } }
        public String RossLastName { get { return _rossLastName; } set { _rossLastName = value; } }
        public SystemTypeSimpleType Owner { get { return _owner; } set { _owner = value; } }
        public String OwningSystemId { get { return _owningSystemId; } set { _owningSystemId = value; } }
        public int ReturnCode { get { return _returnCode; } set { _returnCode = value; } }
        public String ResponseCode { get { return _responseCode; } set { _responseCode = value; } }
        public String ResponseMessage { get { return _responseMessage; } set { _responseMessage = value; } }
        
        public RossRecordExists(ResourceExistsResp response)
        {
            // The return code is always copied, so ResponseStatus must be present.
            _returnCode = response.ResponseStatus.ReturnCode;

            // Without an owning system, _owner keeps its enum default and _owningSystemId stays
            // null.
            if (response.OwningSystem != null)
            {
                _owner = response.OwningSystem.SystemType;
                _owningSystemId = response.OwningSystem.SystemID;
            }

            // Only the first message's code and description are kept; any further messages are
            // dropped.
            if (response.ResponseStatus.ResponseMessage.Length > 0)
            {
                _responseCode = response.ResponseStatus.ResponseMessage[0].Code;
                _responseMessage = response.ResponseStatus.ResponseMessage[0].Description;
            }

            if (response.ResourceKey != null)
            {
                _clearinghouseID = response.ResourceKey.ResourceID.EntityID;
                // The key's Item is cast to PersonResourceNaturalKeyType, so any other item type
                // throws InvalidCastException.
                _rossFirstName = ((PersonResourceNaturalKeyType)(response.ResourceKey.Item)).FirstName;
                _rossMiddleName = ((PersonResourceNaturalKeyType)(response.ResourceKey.Item)).MiddleName;
                _rossLastName = ((PersonResourceNaturalKeyType)(response.ResourceKey.Item)).LastName;
            }
            return;
        }

        public Boolean OwnerIsMe
        {
            get
            {
                IqsProperties iqsProp = new IqsProperties();
                // True only when the owner type is IQS and the ID matches SystemID; the properties
                // are read fresh on each call.
                if (_owner == SystemTypeSimpleType.IQS && _owningSystemId == iqsProp.SystemID) return true; 
                return false;
            }
        }
    }
}
