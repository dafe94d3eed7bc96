/*
 * Wraps a set of generated SOAP proxies so a caller can register this system and create, check,
 * update, re-qualify or delete a person record, then poll for the final results and fetch
 * notifications. Callers first fill the write-only properties, then run an operation. Each
 * operation builds a request from those fields and sends it inside a retry loop. On every pass,
 * SetupService points the proxy at the connection controller's current connection and attaches
 * credentials. A WebException mentioning TLS moves the controller to the next connection. Other
 * failures become a text return code, and sends leave a distribution ID that RetrieveResults later
 * uses.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using LORNEVO.ROSSResourceWS;

namespace TorveLia
{
    /// <summary>
    /// Client for the ROSS web services
    /// </summary>
    public class RossService
    {
        /// <summary>
        /// Outcome of CheckConnection. Numbering starts at 1, so Successful is 1, Firewall 2,
        /// Certificate 3 and Network 4, and a default-initialised variable of this type holds 0,
        /// which matches none of the named values.
        /// </summary>
        public enum ConnectivityError
        {
            Successful = 1,
            Firewall,
            Certificate,
            Network
        }

        /// <summary>
        /// One namespace per proxy family; each SetupService overload writes its own constant into
        /// MessageContext.namespaceName, so a proxy carries the right one only when it is set up
        /// through the overload that matches its type.
        /// </summary>
        private const string ROSSRESOURCENAMESPACE = "http://nwcg.gov/services/ross/resource/1.1";
        private const string ROSSCLEARINGHOUSENAMESPACE = "http://nwcg.gov/services/ross/resource_clearinghouse/1.1";
        private const string ROSSSRESOURCEORDERNAMESPACE = "http://nwcg.gov/services/ross/resource_order/1.1";
        private const string ROSSNOTIFICATIONNAMESPACE = "http://nwcg.gov/services/ross/resource_order_notification/1.1";
        /// <summary>
        /// Page size sent as MaxRecordsToReturn. GetNotifications treats a batch of exactly this
        /// many as a sign that more may be waiting and asks again; any smaller batch ends the
        /// fetching.
        /// </summary>
        private const int MAXNOTIFICATIONS = 50;


        #region "local vars"
        /// <summary>
        /// Shared failover cursor. SetupService, LoadCertificate and SetSecurityProtocol all read
        /// its current connection, so once HandleConnectionException or CheckConnection advances
        /// it, every later call on this instance uses the new endpoint, certificate serial and
        /// protocol.
        /// </summary>
        private RossConnectionsController connectionController;
        /// <summary>
        /// Selects the operation SendUpdate runs. Left unset it holds 0, which is RegisterSystem.
        /// </summary>
        private UpdateTypeEnum _UpdateType;
        private string _SystemID;
        // nasso requirements
        private string _RossUsername;
        private string _RossUserPassword;

        /// <summary>
        /// Resource identifier placed in the EntityID of person keys. The caller may set it, and
        /// CheckResults overwrites it after a successful RegisterPerson with whatever ExtractRCID
        /// finds, which can be null.
        /// </summary>
        private string _RCID;
        private string _LastName;
        private string _FirstName;
        private string _MiddleName;
        /// <summary>
        /// Names as the remote side holds the person. UpdatePerson, ReplacePersonQualifications,
        /// DeletePerson and DeleteDuplicatePerson key their requests on these rather than on the
        /// local names, so a profile update can send new local names while still locating the
        /// existing record. ExtractPersonKey refreshes them after a successful update.
        /// </summary>
        private string _RossLastName;
        private string _RossFirstName;
        private string _RossMiddleName;
        private string _GUID;
        /// <summary>
        /// Unit codes are kept split. The ProviderUnitCode and HomeDispatchCode setters store the
        /// first two characters as the prefix and the rest as the suffix. The request builders send
        /// each part upper-cased, and only when it is non-null.
        /// </summary>
        private string _ProviderUnitPrefix;
        private string _ProviderUnitSuffix;
        private string _DispatchUnitPrefix;
        private string _DispatchUnitSuffix;
        private string _ResourceContactInfo;
        private string _ResourceManagerContactInfo;
        private string _EmploymentStatusCode;
        private string _JetPortCode;
        private string _Gender;
        private string _PersonWeight;
        private string _FitnessCode;
        /// <summary>
        /// Null means no expiration date, so the fitness element is sent without one.
        /// </summary>
        private DateTime? _FitnessExpirationDate;
        /// <summary>
        /// These contact fields start null and their setters only replace them with non-empty
        /// values, so CreateContact emits an entry only for channels a caller supplied.
        /// </summary>
        private string _WorkPhone1 = null;
        private string _WorkPhone2 = null;
        private string _CellPhone = null;
        private string _Pager = null;
        private string _Fax = null;
        private string _HomePhone = null;
        private string _Email = null;
        /// <summary>
        /// Identifier returned by each send and read by CheckResults to ask for that operation's
        /// final result, so a send has to come before RetrieveResults.
        /// </summary>
        private string _DistributionID;
        /// <summary>
        /// Qualifications accumulate through AddQualification and this class never clears them, so
        /// every later CreatePerson or ReplacePersonQualifications on the same instance sends all
        /// of them.
        /// </summary>
        private List<RossQual> _Quals = new List<RossQual>();

        /// <summary>
        /// Parallel lists: each acknowledgement message, parsed message or handled exception
        /// appends one code and one message together. Every SetupService call clears both, so after
        /// an operation they describe only its last attempt.
        /// </summary>
        private List<string> _ResponseCode = new List<string>();
        private List<string> _ResponseMessage = new List<string>();
        /// <summary>
        /// Holds the service's numeric return code as text, "-2" from ParseResultsResponse, or an
        /// "ex_" code from HandleException.
        /// </summary>
        private string _ReturnCode;
        /// <summary>
        /// Filled by GetNotifications, including its follow-up batches, and not cleared in this
        /// class, so repeated polling on one instance keeps appending.
        /// </summary>
        private List<RossNotification> _Notifications = new List<RossNotification>();
        #endregion

        #region "Constructors"
        /// <summary>
        /// constructor
        /// </summary>
        public RossService()
        {
            // Every operation and CheckConnection ask this controller for the current connection,
            // so it has to exist before any call.
            connectionController = new RossConnectionsController();
        }
        #endregion

        #region "Properties"

        /// <summary>
        /// Gets or sets the update type.
        /// </summary>
        /// <value>The update type.</value>
        public RossService.UpdateTypeEnum UpdateType
        {
            set
            {
                _UpdateType = value;
            }
        }

        /// <summary>
        /// Sets ross system id.
        /// </summary>
        /// <value>The system ID.</value>
        public string SystemID
        {
            set
            {
                _SystemID = value;
            }
        }

        public string RossUsername
        {
            set { _RossUsername = value; }
        }

        public string RossUserPassword
        {
            set { _RossUserPassword = value; }
        }

        /// <summary>
        /// Gets or sets the RCID.
        /// </summary>
        /// <value>The RCID.</value>
        public string RCID
        {
            set
            {
                _RCID = value;
            }
            get
            {
                return _RCID;
            }
        }

        /// <summary>
        /// Sets the last name.
        /// </summary>
        /// <value>The last name.</value>
        public string LastName
        {
            set
            {
                _LastName = value;
            }
        }

        /// <summary>
        /// Sets the first name.
        /// </summary>
        /// <value>The first name.</value>
        public string FirstName
        {
            set
            {
                _FirstName = value;
            }
        }

        /// <summary>
        /// Sets the middle name.
        /// </summary>
        /// <value>The middle name.</value>
        public string MiddleName
        {
            set
            {
                _MiddleName = value;
            }
        }
        /// <summary>
        /// Gets or sets the name of the ross last.
        /// </summary>
        /// <value>The name of the ross last.</value>
        public string RossLastName
        {
            get
            {
                return _RossLastName;
            }
            set
            {
                _RossLastName = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the ross first.
        /// </summary>
        /// <value>The name of the ross first.</value>
        public string RossFirstName
        {
            get { return _RossFirstName; }
            set { _RossFirstName = value; }
        }

        /// <summary>
        /// Gets or sets the name of the ross middle.
        /// </summary>
        /// <value>The name of the ross middle.</value>
        public string RossMiddleName
        {
            get
            {
                return _RossMiddleName;
            }
            set
            {
                _RossMiddleName = value;
            }
        }

        /// <summary>
        /// Sets the GUID.
        /// </summary>
        /// <value>The GUID.</value>
        public string GUID
        {
            // Sent only by RegisterPerson, as the external entity ID of the person.
            set
            {
                this._GUID = value;
            }
        }

        /// <summary>
        /// Sets the provider unit prefix.
        /// </summary>
        /// <value>The provider unit prefix.</value>
        public string ProviderUnitCode
        {
            set
            {
                // Splits at a fixed position: "ABCDE" gives prefix "AB" and suffix "CDE". A value
                // shorter than two characters makes Substring throw ArgumentOutOfRangeException,
                // and null throws NullReferenceException; in both cases neither part changes.
                _ProviderUnitPrefix = value.Substring(0, 2);
                _ProviderUnitSuffix = value.Substring(2);
            }
            get
            {
                // String concatenation treats null as empty, so this returns "" when no code has
                // been set.
                return _ProviderUnitPrefix + _ProviderUnitSuffix;
            }
        }

        /// <summary>
        /// Sets the dispatch unit prefix.
        /// </summary>
        /// <value>The dispatch unit prefix.</value>
        public string HomeDispatchCode
        {
            set
            {
                // Same fixed split as ProviderUnitCode. These two parts also form the
                // userOrganization value that SetupService sends, so "abcde" becomes "AB-CDE"
                // there.
                _DispatchUnitPrefix = value.Substring(0, 2);
                _DispatchUnitSuffix = value.Substring(2);
            }
            get
            {
                return _DispatchUnitPrefix + _DispatchUnitSuffix;
            }
        }

        /// <summary>
        /// Sets the employment status code.
        /// </summary>
        /// <value>The employment status code.</value>
        public string EmploymentStatusCode
        {
            set
            {
                // Only the empty string is ignored, so assigning "" keeps the previous value,
                // while null passes the check and clears it. The phone, email, jetport, gender,
                // weight, fitness-code and contact setters below follow the same rule.
                if (value != "")
                    _EmploymentStatusCode = value;
            }
        }

        /// <summary>
        /// Sets the work phone1.
        /// </summary>
        /// <value>The work phone1.</value>
        public string WorkPhone1
        {
            set
            {
                if (value != "")
                    _WorkPhone1 = value;
            }
        }

        /// <summary>
        /// Sets the work phone2.
        /// </summary>
        /// <value>The work phone2.</value>
        public string WorkPhone2
        {
            set
            {
                if (value != "")
                    _WorkPhone2 = value;
            }
        }

        /// <summary>
        /// Sets the cell phone.
        /// </summary>
        /// <value>The cell phone.</value>
        public string CellPhone
        {
            set
            {
                if (value != "")
                    _CellPhone = value;
            }
        }

        /// <summary>
        /// Sets the pager.
        /// </summary>
        /// <value>The pager.</value>
        public string Pager
        {
            set
            {
                if (value != "")
                    _Pager = value;
            }
        }

        /// <summary>
        /// Sets the fax.
        /// </summary>
        /// <value>The fax.</value>
        public string Fax
        {
            set
            {
                if (value != "")
                    _Fax = value;
            }
        }

        /// <summary>
        /// Sets the home phone.
        /// </summary>
        /// <value>The home phone.</value>
        public string HomePhone
        {
            set
            {
                if (value != "")
                    _HomePhone = value;
            }
        }

        /// <summary>
        /// Sets the email.
        /// </summary>
        /// <value>The email.</value>
        public string Email
        {
            set
            {
                if (value != "")
                    _Email = value;
            }
        }

        /// <summary>
        /// Sets the jetport code.
        /// </summary>
        /// <value>The jetport code.</value>
        public string JetPortCode
        {
            set
            {
                if (value != "")
                    _JetPortCode = value;
            }
        }

        /// <summary>
        /// Sets the gender.
        /// </summary>
        /// <value>The gender.</value>
        public string Gender
        {
            set
            {
                if (value != "")
                    _Gender = value;
            }
        }

        /// <summary>
        /// Sets the weight of the person.
        /// </summary>
        /// <value>The weight of the person.</value>
        public string PersonWeight
        {
            set
            {
                if (value != "")
                    _PersonWeight = value;
            }
        }

        /// <summary>
        /// Sets the resource contact info.
        /// </summary>
        /// <value>The resource contact info.</value>
        public string ResourceContactInfo
        {
            set
            {
                if (value != "")
                    _ResourceContactInfo = value;
            }
        }

        /// <summary>
        /// Sets the resource manager contact info.
        /// </summary>
        /// <value>The resource manager contact info.</value>
        public string ResourceManagerContactInfo
        {
            set
            {
                if (value != "")
                    _ResourceManagerContactInfo = value;
            }
        }

        public string FitnessExpirationDate
        {
            set
            {
                // Both null and empty are ignored here. Convert.ToDateTime parses with the current
                // culture, so a string it cannot read throws FormatException out of the setter and
                // leaves the previous date in place.
                if (!string.IsNullOrEmpty(value))
                    _FitnessExpirationDate = Convert.ToDateTime(value);
            }
        }

        /// <summary>
        /// Sets the fitness code.
        /// </summary>
        /// <value>The fitness code.</value>
        public string FitnessCode
        {
            set
            {
                if (value != "")
                    _FitnessCode = value;
            }
        }

        /// <summary>
        /// Gets or sets the same id.
        /// </summary>
        /// <value>The same id.</value>
        public string DistributionID
        {
            get
            {
                return _DistributionID;
            }
            set
            {
                // Setting this before RetrieveResults makes CheckResults ask about that
                // distribution instead of the one from this instance's last send.
                _DistributionID = value;
            }
        }

        /// <summary>
        /// Gets or sets the response code.
        /// </summary>
        /// <value>The response code.</value>
        public List<string> ResponseCode
        {
            get
            {
                // The getter hands out the field's own list, so a caller holding it sees it
                // cleared and refilled by the next operation.
                return _ResponseCode;
            }
        }

        /// <summary>
        /// Gets or sets the response message.
        /// </summary>
        /// <value>The response message.</value>
        public List<string> ResponseMessage
        {
            get
            {
                return _ResponseMessage;
            }
        }

        /// <summary>
        /// Gets or sets the return code.
        /// </summary>
        /// <value>The return code.</value>
        public string ReturnCode
        {
            get
            {
                return _ReturnCode;
            }
        }
        #endregion

        public void AddQualification(RossQual qual)
        {
            // Appends without checking for duplicates; a qualification added twice is sent twice.
            _Quals.Add(qual);
        }

        /// <summary>
        /// Gets the notifications.
        /// </summary>
        /// <value>The notifications.</value>
        public List<RossNotification> Notifications
        {
            get
            {
                return _Notifications;
            }
        }

        /// <summary>
        /// Attempts to connect to the Ross web services 
        /// </summary>
        /// <returns>A ConnectivityError value</returns>
        public ConnectivityError CheckConnection()
        {
            // Opens the machine's trusted root store read-only. The loop below requires the
            // current connection's certificate serial to be found there before any network call is
            // tried.
            X509Store store = new X509Store(StoreName.Root, StoreLocation.LocalMachine);
            store.Open(OpenFlags.ReadOnly);
            RossConnection connection = null;
            try
            {
                //Use a while loop to try each connection until we run out of connections
                ConnectionAttempts attempts = ConnectionAttempts.Attempting;

                X509Certificate2Collection certificates = null;
                // Walks the connection list. A connection whose certificate is missing is marked
                // inactive and the controller advances; the first connection with a matching
                // certificate is marked active and ends the loop.
                while (attempts == ConnectionAttempts.Attempting)
                {
                    connection = connectionController.GetCurrentConnection();

                    // With validOnly set to true, Find returns only certificates that pass chain
                    // validation, so an expired or untrusted certificate with the right serial
                    // counts as missing.
                    certificates = store.Certificates.Find(X509FindType.FindBySerialNumber, connection.CertificateSerial, true);

                    // if there are no certificates we need to revert to the next connection
                    if (certificates.Count == 0)
                    {
                        connectionController.GetCurrentConnection().MakeInactive();

                        bool success = connectionController.TryNextConnection();

                        // if we've run out of connections in the array, then the certificate could not be found
                        if (!success)
                        {
                            attempts = ConnectionAttempts.Failed;
                            // Running out of connections at this stage means none had a usable
                            // certificate, so no ping is tried.
                            return ConnectivityError.Certificate;
                        }

                    }
                    else
                    {
                        attempts = ConnectionAttempts.Successful;
                        connectionController.GetCurrentConnection().MakeActive();
                    }

                }

                WebClient wb = new WebClient();
                try
                {
                    ResourceServiceWM resourceService = new ResourceServiceWM();
                    ServicePingReq request = new ServicePingReq();
                    resourceService.PreAuthenticate = true;

                    ConnectionAttempts pingAttempts = ConnectionAttempts.Attempting;
                    // Pings with the same failover loop the operations use. A TLS-related
                    // WebException moves to the next connection and retries; any other
                    // WebException escapes to the catch below.
                    while (pingAttempts == ConnectionAttempts.Attempting)
                    {
                        SetupService(resourceService);
                        // Set after SetupService because SetupService replaces MessageContext with
                        // a new object on every pass; a value set earlier would be lost.
                        resourceService.MessageContext.messageName = "ServicePingReq";

                        resourceService.Credentials = LoadCredentials(resourceService.Url);
                        try
                        {
                            ServicePingResp response = resourceService.ServicePing(request);
                            pingAttempts = ConnectionAttempts.Successful;
                            connectionController.GetCurrentConnection().MakeActive();
                        }
                        // if ping failed, check if we're using TLS1.0 and see if the firewall is blocking
                        catch (WebException wex)
                        {
                            pingAttempts = HandleConnectionException(pingAttempts, wex);
                        }
                    }

                    // Failed here means every remaining connection raised a TLS error during the
                    // ping.
                    if (pingAttempts == ConnectionAttempts.Failed)
                    {
                        return ConnectivityError.Firewall;
                    }
                }
                // if a normal excpetion, check if we cannot resolve the service url
                // return appropriate value
                catch (Exception ex)
                {
                    // Classifies by message text. A name-resolution failure starting with this
                    // phrase is reported as Network; any other failure in the ping block,
                    // including a rethrown non-TLS WebException, is reported as Firewall.
                    if (Regex.IsMatch(ex.Message, "^The remote name could not be resolved"))
                    {
                        return ConnectivityError.Network;
                    }
                    else
                    {
                        return ConnectivityError.Firewall;
                    }
                }
            }
            catch (Exception)
            {
                // Anything thrown outside the ping block, such as from opening the store or
                // querying the controller, is reported as Certificate.
                return ConnectivityError.Certificate;
            }
            return ConnectivityError.Successful;
        }

        /// <summary>
        /// Sends the update depending on the value of _UpdateType
        /// </summary>
        /// <returns>The return code from the NWCG service</returns>
        public String SendUpdate()
        {
            // Dispatches on _UpdateType and returns the immediate acknowledgement code. The final
            // outcome is fetched separately through RetrieveResults, using the distribution ID
            // this call stored. DeregisterSystem, DeleteDuplicatePerson and CheckPersonExists are
            // not reachable from this switch and are called directly.
            switch (_UpdateType)
            {
                case UpdateTypeEnum.RegisterSystem:
                    RegisterSystem();
                    break;
                case UpdateTypeEnum.RegisterPerson:
                    RegisterPerson();
                    break;
                case UpdateTypeEnum.CreatePerson:
                    CreatePerson();
                    break;
                case UpdateTypeEnum.UpdateProfile:
                    UpdatePerson();
                    break;
                case UpdateTypeEnum.ReplaceQuals:
                    ReplacePersonQualifications();
                    break;
                case UpdateTypeEnum.DeletePerson:
                    DeletePerson();
                    break;
                default:
                    break;
            }
            return _ReturnCode;
        }

        /// <summary>
        /// Registers this system instance. Only SystemID goes into the originator; no dispatch unit
        /// or person data is sent.
        /// </summary>
        public void RegisterSystem()
        {
            try
            {
                ResourceServiceWM resourceService = new ResourceServiceWM();

                RegisterDeregisterSystemRequestType request = new RegisterDeregisterSystemRequestType();

                // Create MessageOriginator
                request.MessageOriginator = new MessageOriginatorType();
                request.MessageOriginator.SystemOfOrigin = new ApplicationSystemType();
                request.MessageOriginator.SystemOfOrigin.SystemType = SystemTypeSimpleType.agency_level_local;
                request.MessageOriginator.SystemOfOrigin.SystemType = SystemTypeSimpleType.standalone;
                request.MessageOriginator.SystemOfOrigin.SystemID = _SystemID;

                // Call RegisterSystemInstance web-service, with failover if necessary
                MessageAcknowledgement response = null;
                ConnectionAttempts attempts = ConnectionAttempts.Attempting;
                // SetupService re-reads the current connection on each pass. When
                // HandleConnectionException advances the controller after a TLS error, the next
                // pass therefore targets the new URL. A successful call marks that connection
                // active and ends the loop; Failed ends it once no connection is left. The same
                // loop shape appears in every operation below.
                while (attempts == ConnectionAttempts.Attempting)
                {
                    SetupService(resourceService);
                    resourceService.MessageContext.messageName = "RegisterSystemInstanceReq";
                    // Set after SetupService, so it replaces any dispatch-unit organization
                    // SetupService filled in; registration goes out with an empty organization.
                    resourceService.MessageContext.userOrganization = "";

                    try
                    {
                        response = resourceService.RegisterSystemInstance(request);
                        attempts = ConnectionAttempts.Successful;
                        connectionController.GetCurrentConnection().MakeActive();
                    }
                    catch (WebException wex)
                    {
                        attempts = HandleConnectionException(attempts, wex);
                    }
                }

                // The acknowledgement carries the distribution ID that CheckResults later needs.
                // Its messages are copied into the paired response lists.
                _DistributionID = response.DistributionID;
                _ReturnCode = response.ResponseStatus.ReturnCode.ToString();

                foreach (ResponseMessageType responseMessage in response.ResponseStatus.ResponseMessage)
                {
                    _ResponseMessage.Add(responseMessage.Description);
                    _ResponseCode.Add(responseMessage.Code);
                }
            }
            catch (Exception exception)
            {
                HandleException(exception);
            }
        }

        /// <summary>
        /// Mirror of RegisterSystem using the deregistration call. It shares the same request type
        /// and stores the acknowledgement the same way, but SendUpdate cannot reach it.
        /// </summary>
        public void DeregisterSystem()
        {
            try
            {
                ResourceServiceWM resourceService;
                RegisterDeregisterSystemRequestType request;
                MessageAcknowledgement response = null;
                ConnectionAttempts attempts;

                resourceService = new ResourceServiceWM();

                request = new RegisterDeregisterSystemRequestType();

                // Create MessageOriginator
                request.MessageOriginator = new MessageOriginatorType();
                request.MessageOriginator.SystemOfOrigin = new ApplicationSystemType();
                request.MessageOriginator.SystemOfOrigin.SystemType = SystemTypeSimpleType.agency_level_local;
                request.MessageOriginator.SystemOfOrigin.SystemType = SystemTypeSimpleType.standalone;
                request.MessageOriginator.SystemOfOrigin.SystemID = _SystemID;

                // Call DeregisterSystemInstance web-service, with failover if necessary
                attempts = ConnectionAttempts.Attempting;
                while (attempts == ConnectionAttempts.Attempting)
                {
                    SetupService(resourceService);
                    resourceService.MessageContext.messageName = "DeregisterSystemInstanceReq";
                    resourceService.MessageContext.userOrganization = "";

                    try
                    {
                        response = resourceService.DeregisterSystemInstance(request);
                        attempts = ConnectionAttempts.Successful;
                        connectionController.GetCurrentConnection().MakeActive();
                    }
                    catch (WebException wex)
                    {
                        attempts = HandleConnectionException(attempts, wex);
                    }
                }

                _DistributionID = response.DistributionID;
                _ReturnCode = response.ResponseStatus.ReturnCode.ToString();

                foreach (ResponseMessageType responseMessage in response.ResponseStatus.ResponseMessage)
                {
                    _ResponseMessage.Add(responseMessage.Description);
                    _ResponseCode.Add(responseMessage.Code);
                }
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        /// <summary>
        /// Registers the person through the clearinghouse proxy, so it uses that proxy family's
        /// types and the clearinghouse SetupService overload. It sends the local names, provider
        /// unit, contact info and _GUID as the external ID. The RCID assigned remotely is only
        /// learned later, when RetrieveResults runs with UpdateType still set to RegisterPerson.
        /// </summary>
        public void RegisterPerson()
        {
            try
            {
                LORNEVO.ROSSResourceClearinghouseWS.ClearinghouseServiceWM resourceClearinghouseService = new LORNEVO.ROSSResourceClearinghouseWS.ClearinghouseServiceWM();

                LORNEVO.ROSSResourceClearinghouseWS.RegisterPersonResourceReq request = new LORNEVO.ROSSResourceClearinghouseWS.RegisterPersonResourceReq();

                // Create MessageOriginator
                request.MessageOriginator = new LORNEVO.ROSSResourceClearinghouseWS.MessageOriginatorType();
                request.MessageOriginator.SystemOfOrigin = new LORNEVO.ROSSResourceClearinghouseWS.ApplicationSystemType();
                request.MessageOriginator.SystemOfOrigin.SystemType = LORNEVO.ROSSResourceClearinghouseWS.SystemTypeSimpleType.agency_level_local;
                request.MessageOriginator.SystemOfOrigin.SystemType = LORNEVO.ROSSResourceClearinghouseWS.SystemTypeSimpleType.standalone;
                request.MessageOriginator.SystemOfOrigin.SystemID = _SystemID;
                request.MessageOriginator.DispatchUnitID = new LORNEVO.ROSSResourceClearinghouseWS.UnitIDType();
                // Each unit part is upper-cased before sending; a null part leaves the matching
                // request field unset. Every request builder below repeats this block.
                if (_DispatchUnitPrefix != null)
                {
                    request.MessageOriginator.DispatchUnitID.UnitIDPrefix = _DispatchUnitPrefix.ToUpper();
                }
                if (_DispatchUnitSuffix != null)
                {
                    request.MessageOriginator.DispatchUnitID.UnitIDSuffix = _DispatchUnitSuffix.ToUpper();
                }

                request.PersonResource = new LORNEVO.ROSSResourceClearinghouseWS.PersonResourceRegisterType();
                request.PersonResource.FirstName = _FirstName;
                request.PersonResource.LastName = _LastName;
                request.PersonResource.MiddleName = _MiddleName;

                request.PersonResource.ProviderUnitID = new LORNEVO.ROSSResourceClearinghouseWS.UnitIDType();
                if (_ProviderUnitPrefix != null)
                {
                    request.PersonResource.ProviderUnitID.UnitIDPrefix = _ProviderUnitPrefix.ToUpper();
                }
                if (_ProviderUnitSuffix != null)
                {
                    request.PersonResource.ProviderUnitID.UnitIDSuffix = _ProviderUnitSuffix.ToUpper();
                }
                request.PersonResource.ResourceContactInfo = _ResourceContactInfo;

                request.ExternalResourceID = new LORNEVO.ROSSResourceClearinghouseWS.ExternalIDType();
                request.ExternalResourceID.ApplicationSystem = new LORNEVO.ROSSResourceClearinghouseWS.ApplicationSystemType();
                request.ExternalResourceID.ApplicationSystem.SystemType = LORNEVO.ROSSResourceClearinghouseWS.SystemTypeSimpleType.ROSS;
                request.ExternalResourceID.ExternalEntityID = this._GUID;
                request.ExternalResourceID.EntityType = LORNEVO.ROSSResourceClearinghouseWS.EntityTypeSimpleType.resourceID;
                request.ExternalResourceID.EntityType = LORNEVO.ROSSResourceClearinghouseWS.EntityTypeSimpleType.personID;


                request.ResourceManagerContactInfo = _ResourceManagerContactInfo;

                // Call RegisterPersonResource web-service, with failover if necessary
                LORNEVO.ROSSResourceClearinghouseWS.MessageAcknowledgement response = null;
                ConnectionAttempts attempts = ConnectionAttempts.Attempting;
                while (attempts == ConnectionAttempts.Attempting)
                {
                    SetupService(resourceClearinghouseService);
                    resourceClearinghouseService.MessageContext.messageName = "RegisterPersonResourceReq";

                    try
                    {
                        response = resourceClearinghouseService.RegisterPersonResource(request);
                        attempts = ConnectionAttempts.Successful;
                        connectionController.GetCurrentConnection().MakeActive();
                    }
                    catch (WebException wex)
                    {
                        attempts = HandleConnectionException(attempts, wex);
                    }
                }

                // Assigned through the property, which writes the same field RegisterSystem sets
                // directly.
                DistributionID = response.DistributionID;
                _ReturnCode = response.ResponseStatus.ReturnCode.ToString();

                foreach (LORNEVO.ROSSResourceClearinghouseWS.ResponseMessageType responseMessage in response.ResponseStatus.ResponseMessage)
                {
                    _ResponseMessage.Add(responseMessage.Description);
                    _ResponseCode.Add(responseMessage.Code);
                }
            }
            catch (Exception exception)
            {
                HandleException(exception);
            }
        }

        /// <summary>
        /// Creates the full person record. The key uses the local names and the current RCID. The
        /// body carries employment class, provider unit, contacts, jetport, weight, gender, all
        /// accumulated qualifications and fitness.
        /// </summary>
        public void CreatePerson()
        {
            try
            {
                ResourceServiceWM resourceService = new ResourceServiceWM();

                CreatePersonResourceReq request = new CreatePersonResourceReq();

                // Create MessageOriginator
                request.MessageOriginator = new MessageOriginatorType();
                request.MessageOriginator.SystemOfOrigin = new ApplicationSystemType();
                request.MessageOriginator.SystemOfOrigin.SystemType = LORNEVO.ROSSResourceWS.SystemTypeSimpleType.agency_level_local;
                request.MessageOriginator.SystemOfOrigin.SystemType = LORNEVO.ROSSResourceWS.SystemTypeSimpleType.standalone;
                request.MessageOriginator.SystemOfOrigin.SystemID = _SystemID;
                request.MessageOriginator.DispatchUnitID = new UnitIDType();
                if (_DispatchUnitPrefix != null)
                {
                    request.MessageOriginator.DispatchUnitID.UnitIDPrefix = _DispatchUnitPrefix.ToUpper();
                }
                if (_DispatchUnitSuffix != null)
                {
                    request.MessageOriginator.DispatchUnitID.UnitIDSuffix = _DispatchUnitSuffix.ToUpper();
                }

                request.ResourceKey = CreatePersonKey(_RCID, _FirstName, _MiddleName, _LastName);

                request.PersonResource = new PersonResourceCreateType();
                if (_EmploymentStatusCode != null)
                {
                    request.PersonResource.EmploymentClass = _EmploymentStatusCode.ToUpper();
                }
                request.PersonResource.ProviderUnitID = new UnitIDType();
                if (_ProviderUnitPrefix != null)
                {
                    request.PersonResource.ProviderUnitID.UnitIDPrefix = _ProviderUnitPrefix.ToUpper();
                }
                if (_ProviderUnitSuffix != null)
                {
                    request.PersonResource.ProviderUnitID.UnitIDSuffix = _ProviderUnitSuffix.ToUpper();
                }

                request.PersonResource.Contacts = CreateContact();

                // The preferred jetport is included only when a code was set; otherwise the
                // element stays null.
                if (!string.IsNullOrEmpty(_JetPortCode))
                {
                    request.PersonResource.PreferredJetport = new AirportNaturalKeyType();
                    request.PersonResource.PreferredJetport.ItemElementName = ItemChoiceType1.destinationCode;
                    request.PersonResource.PreferredJetport.ItemElementName = ItemChoiceType1.destinationCode;
                    request.PersonResource.PreferredJetport.Item = _JetPortCode;
                }

                // Convert.ToInt32 requires a whole number. "180" becomes 180 with
                // BodyWeightSpecified true, while "180.5" or text throws FormatException, which
                // the outer catch turns into a return code. An unset weight leaves the flag false,
                // so XML serialization omits the element.
                if (!string.IsNullOrEmpty(_PersonWeight))
                {
                    request.PersonResource.BodyWeight = Convert.ToInt32(_PersonWeight);
                    request.PersonResource.BodyWeightSpecified = true;
                }
                else
                {
                    request.PersonResource.BodyWeightSpecified = false;
                }

                // Gender rule: "M" or "m" means male; any other non-empty value, such as "F" or
                // "X", means female. An empty or null value sends no gender, because
                // GenderSpecified stays false.
                request.PersonResource.Gender = GenderSimpleType.male;
                if (!string.IsNullOrEmpty(_Gender) && _Gender.ToUpper() == "M")
                {
                    request.PersonResource.Gender = GenderSimpleType.male;
                    request.PersonResource.GenderSpecified = true;
                }
                else if (!string.IsNullOrEmpty(_Gender))
                {
                    request.PersonResource.Gender = GenderSimpleType.female;
                    request.PersonResource.GenderSpecified = true;
                }
                else
                {
                    request.PersonResource.GenderSpecified = false;
                }

                // One array slot per stored qualification, in the order they were added; with none
                // added, an empty array is sent.
                request.PersonResource.Qualifications = new ResourceQualificationType[_Quals.Count];
                for (int i = 0; i < _Quals.Count; i++)
                {
                    request.PersonResource.Qualifications[i] = CreateQualification(_Quals[i]);
                }

                request.PersonResource.Fitness = CreateFitness(_FitnessCode, _FitnessExpirationDate);

                // Call CreatePersonResource web-service, with failover if necessary
                MessageAcknowledgement response = null;
                ConnectionAttempts attempts = ConnectionAttempts.Attempting;
                while (attempts == ConnectionAttempts.Attempting)
                {
                    SetupService(resourceService);
                    resourceService.MessageContext.messageName = "CreatePersonResourceReq";
                    try
                    {
                        response = resourceService.CreatePersonResource(request);
                        attempts = ConnectionAttempts.Successful;
                        connectionController.GetCurrentConnection().MakeActive();
                    }
                    catch (WebException wex)
                    {
                        attempts = HandleConnectionException(attempts, wex);
                    }
                }

                DistributionID = response.DistributionID;
                _ReturnCode = response.ResponseStatus.ReturnCode.ToString();
                foreach (ResponseMessageType responseMessage in response.ResponseStatus.ResponseMessage)
                {
                    _ResponseMessage.Add(responseMessage.Description);
                    _ResponseCode.Add(responseMessage.Code);
                }
            }
            catch (Exception exception)
            {
                HandleException(exception);
            }
        }

        /// <summary>
        /// Finds the record by RCID and the remote names but writes the local names into the body,
        /// so a change of name travels through this call. Unlike CreatePerson, it sends no
        /// qualifications; those go through ReplacePersonQualifications.
        /// </summary>
        public void UpdatePerson()
        {
            try
            {
                ResourceServiceWM resourceService = new ResourceServiceWM();

                UpdatePersonResourceReq request = new UpdatePersonResourceReq();

                // Create MessageOriginator
                request.MessageOriginator = new MessageOriginatorType();
                request.MessageOriginator.SystemOfOrigin = new ApplicationSystemType();
                request.MessageOriginator.SystemOfOrigin.SystemType = LORNEVO.ROSSResourceWS.SystemTypeSimpleType.agency_level_local;
                request.MessageOriginator.SystemOfOrigin.SystemType = LORNEVO.ROSSResourceWS.SystemTypeSimpleType.standalone;
                request.MessageOriginator.SystemOfOrigin.SystemID = _SystemID;
                request.MessageOriginator.DispatchUnitID = new UnitIDType();
                if (_DispatchUnitPrefix != null)
                {
                    request.MessageOriginator.DispatchUnitID.UnitIDPrefix = _DispatchUnitPrefix.ToUpper();
                }
                if (_DispatchUnitSuffix != null)
                {
                    request.MessageOriginator.DispatchUnitID.UnitIDSuffix = _DispatchUnitSuffix.ToUpper();
                }

                request.ResourceKey = CreatePersonKey(_RCID, _RossFirstName, _RossMiddleName, _RossLastName);


                request.PersonResource = new PersonResourceUpdateType();
                if (_EmploymentStatusCode != null)
                {
                    request.PersonResource.EmploymentClass = _EmploymentStatusCode.ToUpper();
                }

                request.PersonResource.ProviderUnitID = new UnitIDType();
                if (_ProviderUnitPrefix != null)
                {
                    request.PersonResource.ProviderUnitID.UnitIDPrefix = _ProviderUnitPrefix.ToUpper();
                }
                if (_ProviderUnitSuffix != null)
                {
                    request.PersonResource.ProviderUnitID.UnitIDSuffix = _ProviderUnitSuffix.ToUpper();
                }

                request.PersonResource.Contacts = CreateContact();

                if (!string.IsNullOrEmpty(_JetPortCode))
                {
                    request.PersonResource.PreferredJetport = new AirportNaturalKeyType();
                    request.PersonResource.PreferredJetport.ItemElementName = ItemChoiceType1.destinationCode;
                    request.PersonResource.PreferredJetport.ItemElementName = ItemChoiceType1.destinationCode;
                    request.PersonResource.PreferredJetport.Item = _JetPortCode;
                }

                if (!string.IsNullOrEmpty(_PersonWeight))
                {
                    request.PersonResource.BodyWeight = Convert.ToInt32(_PersonWeight);
                    request.PersonResource.BodyWeightSpecified = true;
                }
                else
                {
                    request.PersonResource.BodyWeightSpecified = false;
                }

                request.PersonResource.FirstName = _FirstName;
                request.PersonResource.MiddleName = _MiddleName;
                request.PersonResource.LastName = _LastName;

                request.PersonResource.Gender = GenderSimpleType.male;
                if (!string.IsNullOrEmpty(_Gender) && _Gender.ToUpper() == "M")
                {
                    request.PersonResource.Gender = GenderSimpleType.male;
                    request.PersonResource.GenderSpecified = true;
                }
                else if (!string.IsNullOrEmpty(_Gender))
                {
                    request.PersonResource.Gender = GenderSimpleType.female;
                    request.PersonResource.GenderSpecified = true;
                }
                else
                {
                    request.PersonResource.GenderSpecified = false;
                }

                request.PersonResource.Fitness = CreateFitness(_FitnessCode, _FitnessExpirationDate);

                // Call UpdatePersonResource web-service, with failover if necessary
                MessageAcknowledgement response = null;
                ConnectionAttempts attempts = ConnectionAttempts.Attempting;
                while (attempts == ConnectionAttempts.Attempting)
                {
                    SetupService(resourceService);
                    resourceService.MessageContext.messageName = "UpdatePersonResourceReq";

                    try
                    {
                        response = resourceService.UpdatePersonResource(request);
                        attempts = ConnectionAttempts.Successful;
                        connectionController.GetCurrentConnection().MakeActive();
                    }
                    catch (WebException wex)
                    {
                        attempts = HandleConnectionException(attempts, wex);
                    }
                }

                DistributionID = response.DistributionID;
                _ReturnCode = response.ResponseStatus.ReturnCode.ToString();

                foreach (ResponseMessageType responseMessage in response.ResponseStatus.ResponseMessage)
                {
                    _ResponseMessage.Add(responseMessage.Description);
                    _ResponseCode.Add(responseMessage.Code);
                }
            }
            catch (Exception exception)
            {
                HandleException(exception);
            }
        }

        /// <summary>
        /// Builds the qualification list from every qualification added to this instance, keyed on
        /// RCID and the remote names rather than the local ones.
        /// </summary>
        public void ReplacePersonQualifications()
        {
            try
            {
                ResourceServiceWM resourceService = new ResourceServiceWM();

                ReplacePersonResourceQualificationsReq request = new ReplacePersonResourceQualificationsReq();

                // Create MessageOriginator
                request.MessageOriginator = new MessageOriginatorType();
                request.MessageOriginator.SystemOfOrigin = new ApplicationSystemType();
                request.MessageOriginator.SystemOfOrigin.SystemType = LORNEVO.ROSSResourceWS.SystemTypeSimpleType.agency_level_local;
                request.MessageOriginator.SystemOfOrigin.SystemType = LORNEVO.ROSSResourceWS.SystemTypeSimpleType.standalone;
                request.MessageOriginator.SystemOfOrigin.SystemID = _SystemID;
                request.MessageOriginator.DispatchUnitID = new UnitIDType();
                if (_DispatchUnitPrefix != null)
                {
                    request.MessageOriginator.DispatchUnitID.UnitIDPrefix = _DispatchUnitPrefix.ToUpper();
                }
                if (_DispatchUnitSuffix != null)
                {
                    request.MessageOriginator.DispatchUnitID.UnitIDSuffix = _DispatchUnitSuffix.ToUpper();
                }

                request.ResourceKey = CreatePersonKey(_RCID, _RossFirstName, _RossMiddleName, _RossLastName);

                request.ResourceQualification = new ResourceQualificationType[_Quals.Count];
                for (int i = 0; i < _Quals.Count; i++)
                {
                    request.ResourceQualification[i] = CreateQualification(_Quals[i]);
                }

                // Call ReplacePersonResourceQualifications web-service, with failover if necessary
                MessageAcknowledgement response = null;
                ConnectionAttempts attempts = ConnectionAttempts.Attempting;
                while (attempts == ConnectionAttempts.Attempting)
                {
                    SetupService(resourceService);
                    resourceService.MessageContext.messageName = "ReplacePersonResourceQualificationsReq";

                    try
                    {
                        response = resourceService.ReplacePersonResourceQualifications(request);
                        attempts = ConnectionAttempts.Successful;
                        connectionController.GetCurrentConnection().MakeActive();
                    }
                    catch (WebException wex)
                    {
                        attempts = HandleConnectionException(attempts, wex);
                    }
                }

                DistributionID = response.DistributionID;
                _ReturnCode = response.ResponseStatus.ReturnCode.ToString();

                foreach (ResponseMessageType responseMessage in response.ResponseStatus.ResponseMessage)
                {
                    _ResponseMessage.Add(responseMessage.Description);
                    _ResponseCode.Add(responseMessage.Code);
                }
            }
            catch (Exception exception)
            {
                HandleException(exception);
            }
        }

        /// <summary>
        /// Identifies the person only by the key built from RCID and the remote names; no person
        /// body is sent.
        /// </summary>
        public void DeletePerson()
        {
            try
            {
                ResourceServiceWM resourceService = new ResourceServiceWM();

                DeletePersonResourceReq request = new DeletePersonResourceReq();

                // Create MessageOriginator
                request.MessageOriginator = new MessageOriginatorType();
                request.MessageOriginator.SystemOfOrigin = new ApplicationSystemType();
                request.MessageOriginator.SystemOfOrigin.SystemType = LORNEVO.ROSSResourceWS.SystemTypeSimpleType.agency_level_local;
                request.MessageOriginator.SystemOfOrigin.SystemType = LORNEVO.ROSSResourceWS.SystemTypeSimpleType.standalone;
                request.MessageOriginator.SystemOfOrigin.SystemID = _SystemID;
                request.MessageOriginator.DispatchUnitID = new UnitIDType();
                if (_DispatchUnitPrefix != null)
                {
                    request.MessageOriginator.DispatchUnitID.UnitIDPrefix = _DispatchUnitPrefix.ToUpper();
                }
                if (_DispatchUnitSuffix != null)
                {
                    request.MessageOriginator.DispatchUnitID.UnitIDSuffix = _DispatchUnitSuffix.ToUpper();
                }

                request.ResourceKey = CreatePersonKey(_RCID, _RossFirstName, _RossMiddleName, _RossLastName);

                // Call DeletePersonResource web-service, with failover if necessary
                MessageAcknowledgement response = null;
                ConnectionAttempts attempts = ConnectionAttempts.Attempting;
                while (attempts == ConnectionAttempts.Attempting)
                {
                    SetupService(resourceService);
                    resourceService.MessageContext.messageName = "DeletePersonResourceReq";

                    try
                    {
                        response = resourceService.DeletePersonResource(request);
                        attempts = ConnectionAttempts.Successful;
                        connectionController.GetCurrentConnection().MakeActive();
                    }
                    catch (WebException wex)
                    {
                        attempts = HandleConnectionException(attempts, wex);
                    }
                }

                DistributionID = response.DistributionID;
                _ReturnCode = response.ResponseStatus.ReturnCode.ToString();

                foreach (ResponseMessageType responseMessage in response.ResponseStatus.ResponseMessage)
                {
                    _ResponseMessage.Add(responseMessage.Description);
                    _ResponseCode.Add(responseMessage.Code);
                }
            }
            catch (Exception exception)
            {
                HandleException(exception);
            }
        }
        /// <summary>
        /// Deletes a duplicate record in NWCG
        /// </summary>
        /// <param name="duplicateResourceClearinghouseId">clearinghouse id for the duplicate record</param>
        /// <param name="duplicateFirstName">first name of the duplicate record</param>
        /// <param name="duplicateMiddleName">middle name of the duplicate record</param>
        /// <param name="duplicateLastName">last name of the duplicate record</param>
        public void DeleteDuplicatePerson(string duplicateResourceClearinghouseId, string duplicateFirstName, string duplicateMiddleName, string duplicateLastName)
        {
            // Builds two keys. The main key comes from this instance's RCID and remote names, and
            // the duplicate key comes from the arguments. The duplicate's clearinghouse id fills
            // the same EntityID slot that RCID fills in the main key. Like the other sends, it
            // stores a distribution ID for RetrieveResults.
            try
            {
                ResourceServiceWM resourceService = new ResourceServiceWM();

                DeleteDuplicatePersonResourceReq request = new DeleteDuplicatePersonResourceReq();

                // Create MessageOriginator
                request.MessageOriginator = new MessageOriginatorType();
                request.MessageOriginator.SystemOfOrigin = new ApplicationSystemType();
                request.MessageOriginator.SystemOfOrigin.SystemType = LORNEVO.ROSSResourceWS.SystemTypeSimpleType.agency_level_local;
                request.MessageOriginator.SystemOfOrigin.SystemType = LORNEVO.ROSSResourceWS.SystemTypeSimpleType.standalone;
                request.MessageOriginator.SystemOfOrigin.SystemID = _SystemID;
                request.MessageOriginator.DispatchUnitID = new UnitIDType();
                if (_DispatchUnitPrefix != null)
                {
                    request.MessageOriginator.DispatchUnitID.UnitIDPrefix = _DispatchUnitPrefix.ToUpper();
                }
                if (_DispatchUnitSuffix != null)
                {
                    request.MessageOriginator.DispatchUnitID.UnitIDSuffix = _DispatchUnitSuffix.ToUpper();
                }

                request.ResourceKey = CreatePersonKey(_RCID, _RossFirstName, _RossMiddleName, _RossLastName);
                request.DuplicateResourceKey = CreatePersonKey(duplicateResourceClearinghouseId,duplicateFirstName, duplicateMiddleName, duplicateLastName);

                // Call DeleteDuplicatePersonResource web-service, with failover if necessary
                MessageAcknowledgement response = null;
                ConnectionAttempts attempts = ConnectionAttempts.Attempting;
                while (attempts == ConnectionAttempts.Attempting)
                {
                    SetupService(resourceService);
                    resourceService.MessageContext.messageName = "DeleteDuplicatePersonResourceReq";

                    try
                    {
                        response = resourceService.DeleteDuplicatePersonResource(request);
                        attempts = ConnectionAttempts.Successful;
                        connectionController.GetCurrentConnection().MakeActive();
                    }
                    catch (WebException wex)
                    {
                        attempts = HandleConnectionException(attempts, wex);
                    }
                }

                DistributionID = response.DistributionID;
                _ReturnCode = response.ResponseStatus.ReturnCode.ToString();

                foreach (ResponseMessageType responseMessage in response.ResponseStatus.ResponseMessage)
                {
                    _ResponseMessage.Add(responseMessage.Description);
                    _ResponseCode.Add(responseMessage.Code);
                }
            }
            catch (Exception exception)
            {
                HandleException(exception);
            }
        }
        /// <summary>
        /// Returns a RossRecordExists wrapping the response, or null when an exception was handled,
        /// in which case ReturnCode holds the ex_ code. No distribution ID is stored, so
        /// RetrieveResults does not report on this call.
        /// </summary>
        public RossRecordExists CheckPersonExists()
        {
            try
            {
                ResourceServiceWM resourceService = new ResourceServiceWM();

                ResourceExistsReq request = new ResourceExistsReq();

                // Create MessageOriginator
                request.MessageOriginator = new MessageOriginatorType();
                request.MessageOriginator.SystemOfOrigin = new ApplicationSystemType();
                request.MessageOriginator.SystemOfOrigin.SystemType = LORNEVO.ROSSResourceWS.SystemTypeSimpleType.agency_level_local;
                request.MessageOriginator.SystemOfOrigin.SystemType = LORNEVO.ROSSResourceWS.SystemTypeSimpleType.standalone;
                request.MessageOriginator.SystemOfOrigin.SystemID = _SystemID;
                request.MessageOriginator.DispatchUnitID = new UnitIDType();
                if (_DispatchUnitPrefix != null)
                {
                    request.MessageOriginator.DispatchUnitID.UnitIDPrefix = _DispatchUnitPrefix.ToUpper();
                }
                if (_DispatchUnitSuffix != null)
                {
                    request.MessageOriginator.DispatchUnitID.UnitIDSuffix = _DispatchUnitSuffix.ToUpper();
                }

                // Prefers the remote names when both first and last are known. Otherwise it falls
                // back to the local names, as happens before any update has filled the remote
                // ones.
                if (!string.IsNullOrEmpty(_RossFirstName) && !string.IsNullOrEmpty(_RossLastName))
                {
                    request.ResourceKey = CreatePersonKey(_RCID, _RossFirstName, _RossMiddleName, _RossLastName);
                }
                else
                {
                    request.ResourceKey = CreatePersonKey(_RCID, _FirstName, _MiddleName, _LastName);
                }

                // Call ResourceExists web-service, with failover if necessary
                ResourceExistsResp response = null;
                ConnectionAttempts attempts = ConnectionAttempts.Attempting;
                while (attempts == ConnectionAttempts.Attempting)
                {
                    SetupService(resourceService);
                    resourceService.MessageContext.messageName = "ResourceExistsReq";

                    try
                    {
                        response = resourceService.ResourceExists(request);
                        attempts = ConnectionAttempts.Successful;
                        connectionController.GetCurrentConnection().MakeActive();
                    }
                    catch (WebException wex)
                    {
                        attempts = HandleConnectionException(attempts, wex);
                    }
                }

                _ReturnCode = response.ResponseStatus.ReturnCode.ToString();
                // The existence result is wrapped without checking the return code, which is kept
                // separately in ReturnCode.
                RossRecordExists recordExists = new RossRecordExists(response);
                return recordExists;
            }
            catch (Exception exception)
            {
                HandleException(exception);
            }
            return null;
        }

        /// <summary>
        /// Builds contacts in a fixed order: office phone primary, office phone alternate, home,
        /// cell, fax, pager and email. A null, empty or whitespace-only value is skipped, so "  "
        /// set through a setter is stored but never sent.
        /// </summary>
        private PersonOrOrganizationContact[] CreateContact()
        {
            List<PersonOrOrganizationContact> contacts = new List<PersonOrOrganizationContact>();
            if (!string.IsNullOrEmpty(_WorkPhone1) && _WorkPhone1.Trim() != "")
            {
                PersonOrOrganizationContact contact = new PersonOrOrganizationContact();
                contact.ItemElementName = ItemChoiceType.ContactType;
                contact.ItemElementName = ItemChoiceType.EXPresourceContactType;
                contact.Description = _WorkPhone1;
                contact.Item = "OfficePhone";
                contact.Priority = "Primary";
                contacts.Add(contact);
            }

            if (!string.IsNullOrEmpty(_WorkPhone2) && _WorkPhone2.Trim() != "")
            {
                PersonOrOrganizationContact contact = new PersonOrOrganizationContact();
                contact.ItemElementName = ItemChoiceType.ContactType;
                contact.ItemElementName = ItemChoiceType.EXPresourceContactType;
                contact.Description = _WorkPhone2;
                contact.Item = "OfficePhone";
                contact.Priority = "Alternate";
                contacts.Add(contact);
            }

            if (!string.IsNullOrEmpty(_HomePhone) && _HomePhone.Trim() != "")
            {
                PersonOrOrganizationContact contact = new PersonOrOrganizationContact();
                contact.ItemElementName = ItemChoiceType.ContactType;
                contact.ItemElementName = ItemChoiceType.EXPresourceContactType;
                contact.Description = _HomePhone;
                contact.Item = "HomeOffice";
                contact.Priority = "Primary";
                contacts.Add(contact);
            }

            if (!string.IsNullOrEmpty(_CellPhone) && _CellPhone.Trim() != "")
            {
                PersonOrOrganizationContact contact = new PersonOrOrganizationContact();
                contact.ItemElementName = ItemChoiceType.ContactType;
                contact.ItemElementName = ItemChoiceType.EXPresourceContactType;
                contact.Description = _CellPhone;
                contact.Item = "Cell";
                contact.Priority = "Primary";
                contacts.Add(contact);
            }

            if (!string.IsNullOrEmpty(_Fax) && _Fax.Trim() != "")
            {
                PersonOrOrganizationContact contact = new PersonOrOrganizationContact();
                contact.ItemElementName = ItemChoiceType.ContactType;
                contact.ItemElementName = ItemChoiceType.EXPresourceContactType;
                contact.Description = _Fax;
                contact.Item = "Fax";
                contact.Priority = "Primary";
                contacts.Add(contact);
            }

            if (!string.IsNullOrEmpty(_Pager) && _Pager.Trim() != "")
            {
                PersonOrOrganizationContact contact = new PersonOrOrganizationContact();
                contact.ItemElementName = ItemChoiceType.ContactType;
                contact.ItemElementName = ItemChoiceType.EXPresourceContactType;
                contact.Description = _Pager;
                contact.Item = "Pager";
                contact.Priority = "Primary";
                contacts.Add(contact);
            }

            if (!string.IsNullOrEmpty(_Email) && _Email.Trim() != "")
            {
                PersonOrOrganizationContact contact = new PersonOrOrganizationContact();
                contact.ItemElementName = ItemChoiceType.ContactType;
                contact.ItemElementName = ItemChoiceType.EXPresourceContactType;
                contact.Description = _Email;
                contact.Item = "EMail";
                contact.Priority = "Primary";
                contacts.Add(contact);
            }
            return contacts.ToArray();

        }

        /// <summary>
        /// Maps the fitness code case-sensitively: "A", "M", "L" and "N" give arduous, moderate,
        /// light and none. Anything else, including null or a lowercase "a", also gives none.
        /// </summary>
        private PersonResourceFitnessType CreateFitness(string fitnessCode, DateTime? fitnessExpirationDate)
        {
            PersonResourceFitnessType fitness = new PersonResourceFitnessType();
            fitness.FitnessCode = PersonResourceFitnessCodeSimpleType.arduous;
            switch (fitnessCode)
            {
                case "A":
                    fitness.FitnessCode = PersonResourceFitnessCodeSimpleType.arduous;
                    break;
                case "M":
                    fitness.FitnessCode = PersonResourceFitnessCodeSimpleType.moderate;
                    break;
                case "L":
                    fitness.FitnessCode = PersonResourceFitnessCodeSimpleType.light;
                    break;
                case "N":
                    fitness.FitnessCode = PersonResourceFitnessCodeSimpleType.none;
                    break;
                default:
                    fitness.FitnessCode = PersonResourceFitnessCodeSimpleType.none;
                    break;
            }
            // The expiration date is sent only when one was set through FitnessExpirationDate;
            // otherwise the Specified flag keeps it out of the serialized message.
            if (_FitnessExpirationDate != null)
            {
                fitness.FitnessExpirationDateSpecified = true;
                fitness.FitnessExpirationDate = (DateTime)_FitnessExpirationDate;
            }
            else
            {
                fitness.FitnessExpirationDateSpecified = false;
            }

            return fitness;
        }

        /// <summary>
        /// Converts one stored qualification into a catalog item with an upper-cased mnemonic and a
        /// fixed description text.
        /// </summary>
        private ResourceQualificationType CreateQualification(RossQual qual)
        {
            ResourceQualificationType resourceQualification = new ResourceQualificationType();

            resourceQualification.CatalogItem = new CatalogItemType();
            resourceQualification.CatalogItem.CatalogType = CatalogTypeSimpleType.diet;
            resourceQualification.CatalogItem.CatalogType = CatalogTypeSimpleType.diet;

            resourceQualification.CatalogItem.CatalogName = CatalogSimpleType.competency;
            resourceQualification.CatalogItem.CatalogName = CatalogSimpleType.qualification;

            if (qual.QualCode != null)
            {
                resourceQualification.CatalogItem.CatalogItemMnemonic = qual.QualCode.ToUpper();
            }
            resourceQualification.CatalogItem.CatalogItemDescription = "Description";

            // Status defaults to AD. QualType is compared case-insensitively: "TRN" or "trn" gives
            // T, "JOB" gives AD, and any other type or null keeps AD.
            resourceQualification.QualificationStatus = ResourceQualificationStatusSimpleType.AD;
            if (qual.QualType != null)
            {
                switch (qual.QualType.ToUpper())
                {
                    case "JOB":
                        resourceQualification.QualificationStatus = ResourceQualificationStatusSimpleType.AD;
                        break;
                    case "TRN":
                        resourceQualification.QualificationStatus = ResourceQualificationStatusSimpleType.T;
                        break;
                }
            }

            // A non-empty expiration string is parsed with Convert.ToDateTime. An unparsable one
            // throws FormatException while the request is being built, so the whole operation ends
            // in HandleException without sending anything.
            if (!string.IsNullOrEmpty(qual.ExpirationDate))
            {
                resourceQualification.QualificationExpirationDate = Convert.ToDateTime(qual.ExpirationDate);
                resourceQualification.QualificationExpirationDateSpecified = true;
            }
            else
            {
                resourceQualification.QualificationExpirationDateSpecified = false;
            }
            return resourceQualification;
        }

        /// <summary>
        /// A key combines the identifier in ResourceID.EntityID with a natural key of the three
        /// names in Item. Either part may be null; for example, CreatePerson before any RCID is
        /// known identifies the person by names alone.
        /// </summary>
        private CompositeResourceKeyType CreatePersonKey(string resourceClearinghouseId, string firstName, string middleName, string lastName)
        {
            CompositeResourceKeyType personKey = new CompositeResourceKeyType();

            personKey.ResourceType = CatalogSimpleType.competency;
            personKey.ResourceType = CatalogSimpleType.qualification;

            personKey.ResourceID = new IDType();
            personKey.ResourceID.EntityType = EntityTypeSimpleType.resourceID;
            personKey.ResourceID.EntityType = EntityTypeSimpleType.personID;

            personKey.ResourceID.EntityID = resourceClearinghouseId;

            personKey.ResourceID.ApplicationSystem = new ApplicationSystemType();
            personKey.ResourceID.ApplicationSystem.SystemType = SystemTypeSimpleType.agency_level_local;
            personKey.ResourceID.ApplicationSystem.SystemType = SystemTypeSimpleType.ROSS;

            PersonResourceNaturalKeyType personResourceNaturalKey = new PersonResourceNaturalKeyType();

            personResourceNaturalKey.FirstName = firstName;
            personResourceNaturalKey.MiddleName = middleName;
            personResourceNaturalKey.LastName = lastName;

            personKey.Item = personResourceNaturalKey;

            return personKey;
        }

        /// <summary>
        /// Meant to follow a send that stored a distribution ID; it queries the final result and
        /// returns the resulting code, which replaces the acknowledgement code.
        /// </summary>
        public string RetrieveResults()
        {
            CheckResults();
            return _ReturnCode;
        }

        /// <summary>
        /// Asks the resource order service for the results of the operation named by
        /// _DistributionID. It parses the XML payload when present and otherwise falls back to the
        /// plain response status.
        /// </summary>
        private void CheckResults()
        {
            try
            {
                LORNEVO.ROSSResourceOrderWS.ResourceOrderService resourceOrderService = new LORNEVO.ROSSResourceOrderWS.ResourceOrderService();

                LORNEVO.ROSSResourceOrderWS.GetOperationResultsReq request = new LORNEVO.ROSSResourceOrderWS.GetOperationResultsReq();

                request.DistributionID = _DistributionID;
                request.SystemOfOrigin = new LORNEVO.ROSSResourceOrderWS.ApplicationSystemType();
                request.SystemOfOrigin.SystemType = LORNEVO.ROSSResourceOrderWS.SystemTypeSimpleType.agency_level_local;
                request.SystemOfOrigin.SystemType = LORNEVO.ROSSResourceOrderWS.SystemTypeSimpleType.standalone;
                request.SystemOfOrigin.SystemID = _SystemID;

                // Call GetOperationResults web-service, with failover if necessary
                ConnectionAttempts attempts = ConnectionAttempts.Attempting;
                LORNEVO.ROSSResourceOrderWS.GetOperationResultsResp response = null;
                while (attempts == ConnectionAttempts.Attempting)
                {
                    SetupService(resourceOrderService);
                    resourceOrderService.MessageContext.messageName = "GetOperationResultsReq";

                    try
                    {
                        response = resourceOrderService.GetOperationResults(request);
                        attempts = ConnectionAttempts.Successful;
                        connectionController.GetCurrentConnection().MakeActive();
                    }
                    catch (WebException wex)
                    {
                        attempts = HandleConnectionException(attempts, wex);
                    }
                }

                // XML payload path: ParseResultsResponse sets the return code and response lists,
                // and a "0" result also updates state that later calls rely on: the RCID after
                // registration or the remote names after an update.
                if (response.Item != null)
                {
                    _ReturnCode = ParseResultsResponse(response.Item, _ResponseCode, _ResponseMessage);

                    // _UpdateType must still hold the type of the send being checked, since it
                    // decides what is extracted.
                    if (_UpdateType == UpdateTypeEnum.RegisterPerson && _ReturnCode == "0")
                    {
                        _RCID = ExtractRCID(response.Item);
                    }
                    if (_UpdateType == UpdateTypeEnum.UpdateProfile && _ReturnCode == "0")
                    {
                        ExtractPersonKey(response.Item);
                    }
                }
                else if (response != null && response.ResponseStatus != null)
                {
                    // Only the first message of the status is copied into the lists.
                    if (response.ResponseStatus.ResponseMessage.Length > 0)
                    {
                        _ResponseCode.Add(response.ResponseStatus.ResponseMessage[0].Code);
                        _ResponseMessage.Add(response.ResponseStatus.ResponseMessage[0].Description);
                    }
                    _ReturnCode = response.ResponseStatus.ReturnCode.ToString();
                }
            }
            catch (Exception exception)
            {
                HandleException(exception);
            }

        }

        /// <summary>
        /// Reads the payload's second child as the status node and takes its ReturnCode text. It
        /// then appends each ResponseMessage's Description and, when present, its Code to the
        /// caller's lists.
        /// </summary>
        private string ParseResultsResponse(XmlElement xmlResponse, List<string> ResponseCodes, List<string> ResponseMessages)
        {
            XmlNode responseNode = xmlResponse.FirstChild.NextSibling;
            XmlNode returnCodeNode = responseNode.SelectSingleNode("ReturnCode");
            string returnCode = returnCodeNode.InnerText;
            XmlNodeList responseMessageList = responseNode.SelectNodes("ResponseMessage");
            if (responseMessageList != null && responseMessageList.Count > 0)
            {
                foreach (XmlNode node in responseMessageList)
                {
                    string responseCode = null;
                    XmlNode descriptionodeList = node.SelectSingleNode("Description");
                    ResponseMessages.Add(descriptionodeList.InnerText);
                    XmlNode codeNode = node.SelectSingleNode("Code");
                    if (codeNode != null)
                    {
                        ResponseCodes.Add(codeNode.InnerText);
                        responseCode = codeNode.InnerText;
                    }
                    // A success code is downgraded when any message carries a code: ReturnCode "0"
                    // with one message coded "W1" returns "-2". A non-zero code is returned
                    // unchanged.
                    if (returnCode == "0" && !string.IsNullOrEmpty(responseCode))
                    {
                        returnCode = "-2";
                    }
                }
                return returnCode;
            }
            else
            {
                // With no messages, one empty entry is still added to each list, so index 0 exists
                // in both.
                ResponseMessages.Add("");
                ResponseCodes.Add("");
                return returnCode;
            }
        }

        /// <summary>
        /// Besides collecting codes, this pulls unit codes out of each message's Description and
        /// writes them into the dispatch and provider fields. Later SetupService calls and request
        /// builders then send those units.
        /// </summary>
        private string ParsePreRegistrationResultsResponse(XmlElement xmlResponse, List<string> ResponseCodes, List<string> ResponseMessages)
        {
            XmlNode responseNode = xmlResponse.FirstChild.NextSibling;
            XmlNode returnCodeNode = responseNode.SelectSingleNode("ReturnCode");
            string returnCode = returnCodeNode.InnerText;
            XmlNodeList responseMessageList = responseNode.SelectNodes("ResponseMessage");
            if (responseMessageList != null && responseMessageList.Count > 0)
            {
                foreach (XmlNode node in responseMessageList)
                {
                    string responseCode = null;
                    XmlNode descriptionodeList = node.SelectSingleNode("Description");

                    if (descriptionodeList != null)
                    {
                        // Expects the description as '|'-separated parts, dispatch unit first and
                        // provider unit second. Each part loses its first nine characters and is
                        // split on '-', so "123456789AB-CDE" yields prefix "AB" and suffix "CDE".
                        // A split that does not give exactly two pieces leaves those fields
                        // unchanged.
                        string[] sourceDesc = descriptionodeList.InnerText.Split('|');
                        string dispatchUnit = sourceDesc[0];
                        dispatchUnit = dispatchUnit.Substring(9, dispatchUnit.Length - 9);
                        string[] splitDispatchUnit = dispatchUnit.Split('-');
                        if (splitDispatchUnit.Length == 2)
                        {
                            _DispatchUnitPrefix = splitDispatchUnit[0];
                            _DispatchUnitSuffix = splitDispatchUnit[1];
                        }
                        string providerUnit = sourceDesc[1];
                        providerUnit = providerUnit.Substring(9, providerUnit.Length - 9);
                        string[] splitProviderUnit = providerUnit.Split('-');
                        if (splitProviderUnit.Length == 2)
                        {
                            _ProviderUnitPrefix = splitProviderUnit[0];
                            _ProviderUnitSuffix = splitProviderUnit[1];
                        }
                    }
                    // Only codes are appended in this loop; descriptions feed the unit fields
                    // instead of ResponseMessages.
                    XmlNode codeNode = node.SelectSingleNode("Code");
                    if (codeNode != null)
                    {
                        ResponseCodes.Add(codeNode.InnerText);
                        responseCode = codeNode.InnerText;
                    }
                }
                return returnCode;
            }
            else
            {
                ResponseMessages.Add("");
                ResponseCodes.Add("");
                return returnCode;
            }
        }

        /// <summary>
        /// Takes the payload's fourth child as the result node. The XPath starts with //, which
        /// searches the whole owning document, so the first ResourceID/EntityID anywhere is used.
        /// Null is returned when the node is missing or empty.
        /// </summary>
        private string ExtractRCID(XmlElement xmlResponse)
        {
            XmlNode responseNode = xmlResponse.FirstChild.NextSibling;
            XmlNode resultNode = responseNode.NextSibling.NextSibling;
            if (resultNode != null)
            {
                XmlNode idNode = resultNode.SelectSingleNode("//ResourceID/EntityID");
                if (idNode != null)
                {
                    if (idNode.InnerText != "")
                    {
                        return idNode.InnerText;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Locates the fourth child as ExtractRCID does and searches the whole document for
        /// PersonKey names. Each remote name is replaced only by a non-empty value, so a missing
        /// middle name keeps the previous one.
        /// </summary>
        private void ExtractPersonKey(XmlElement xmlResponse)
        {
            XmlNode responseNode = xmlResponse.FirstChild.NextSibling;
            XmlNode resultNode = responseNode.NextSibling.NextSibling;
            if (resultNode != null)
            {
                XmlNode firstNameNode = resultNode.SelectSingleNode("//PersonKey/FirstName");
                if (firstNameNode != null)
                {
                    if (firstNameNode.InnerText != "")
                    {
                        _RossFirstName = firstNameNode.InnerText;
                    }
                }
                XmlNode lastNameNode = resultNode.SelectSingleNode("//PersonKey/LastName");
                if (lastNameNode != null)
                {
                    if (lastNameNode.InnerText != "")
                    {
                        _RossLastName = lastNameNode.InnerText;
                    }
                }
                XmlNode middleNameNode = resultNode.SelectSingleNode("//PersonKey/MiddleName");
                if (middleNameNode != null)
                {
                    if (middleNameNode.InnerText != "")
                    {
                        _RossMiddleName = middleNameNode.InnerText;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the notifications.
        /// </summary>
        public bool GetNotifications()
        {
            // Returns true when the first batch contained a message list, and false when it had
            // none or an exception was handled. Notifications from every batch are appended to
            // Notifications.
            try
            {
                LORNEVO.ROSSNotificationsWS.GetNotificationsService notifService = new LORNEVO.ROSSNotificationsWS.GetNotificationsService();

                LORNEVO.ROSSNotificationsWS.GetNotificationsReq request = new LORNEVO.ROSSNotificationsWS.GetNotificationsReq();

                request.SystemOfOrigin = new LORNEVO.ROSSNotificationsWS.ApplicationSystemType();
                request.SystemOfOrigin.SystemType = LORNEVO.ROSSNotificationsWS.SystemTypeSimpleType.agency_level_local;
                request.SystemOfOrigin.SystemType = LORNEVO.ROSSNotificationsWS.SystemTypeSimpleType.standalone;
                request.SystemOfOrigin.SystemID = _SystemID;
                request.MaxRecordsToReturn = MAXNOTIFICATIONS.ToString();    // Set Max records at 50

                LORNEVO.ROSSNotificationsWS.GetNotificationsResp response = null;
                ConnectionAttempts attempts = ConnectionAttempts.Attempting;
                while (attempts == ConnectionAttempts.Attempting)
                {
                    SetupService(notifService);
                    notifService.MessageContext.messageName = "GetNotificationsReq";
                    try
                    {
                        response = notifService.GetNotifications(request);
                        attempts = ConnectionAttempts.Successful;
                        connectionController.GetCurrentConnection().MakeActive();
                    }
                    catch (WebException wex)
                    {
                        attempts = HandleConnectionException(attempts, wex);
                    }
                }

                _ReturnCode = response.ResponseStatus.ReturnCode.ToString();

                // A response without a message list counts as nothing fetched and returns false,
                // though _ReturnCode has already been updated.
                if (response.NotificationMessages != null)
                {
                    foreach (LORNEVO.ROSSNotificationsWS.GetNotificationsRespNotificationMessage message in response.NotificationMessages)
                    {
                        // Each message's Item payload is wrapped as a RossNotification in the
                        // order received.
                        RossNotification ossNotif = new RossNotification(message.Item);
                        _Notifications.Add(ossNotif);
                    }

                    //recursively call itself to check if all notifications were collected.  Continue calling until fewer than the maximum are returned.
                    //since polling is done on only one thread this should not be an issue.
                    if (response.NotificationMessages.Length == MAXNOTIFICATIONS)
                    {
                        // The recursive call's return value is ignored. Batches of 50, 50 and 20
                        // take three calls and leave 120 entries, and the outermost call returns
                        // true. ReturnCode and the response lists reflect only the last call.
                        GetNotifications();
                    }

                    return true;
                }
                else
                {
                    return false;
                }


            }
            catch (Exception exception)
            {
                HandleException(exception);
                return false;
            }
        }

        /// <summary>
        /// Initialize resource clearinghouse service
        /// </summary>
        /// <param name="cs">reference to the service object</param>
        private void SetupService(LORNEVO.ROSSResourceClearinghouseWS.ClearinghouseServiceWM cs)
        {
            // Each setup clears both the response messages and the response codes, so the two lists
            // stay aligned after a retry or a reused instance.
            _ResponseMessage.Clear();
            _ResponseCode.Clear();

            // Timeout is 20000 ms, i.e. 20 seconds per call. Everything below is rebuilt on each
            // pass, so a retry after failover carries fresh Created and dateTimeSent timestamps
            // and the new connection's URL.
            cs.Timeout = 20000;
            cs.Url = connectionController.GetCurrentConnection().Uri;

            cs.Security = new LORNEVO.ROSSResourceClearinghouseWS.SecurityType();
            cs.Security.UsernameToken = new LORNEVO.ROSSResourceClearinghouseWS.UsernameTokenType();
            cs.Security.UsernameToken.Username = _RossUsername;
            cs.Security.UsernameToken.Created = DateTime.Now.ToUniversalTime();
            cs.Security.UsernameToken.Nonce = "";
            cs.Security.UsernameToken.Password = new LORNEVO.ROSSResourceClearinghouseWS.PasswordType();
            cs.Security.UsernameToken.Password.Type = LORNEVO.ROSSResourceClearinghouseWS.PasswordTypeType.Password;
            cs.Security.UsernameToken.Password.Value = _RossUserPassword;

            cs.MessageContext = new LORNEVO.ROSSResourceClearinghouseWS.MessageContextType();
            cs.MessageContext.namespaceName = ROSSCLEARINGHOUSENAMESPACE;
            cs.MessageContext.dateTimeSent = DateTime.Now.ToUniversalTime();
            cs.MessageContext.distributionID = "";
            cs.MessageContext.senderID = "";
            cs.MessageContext.username = _RossUsername;
            cs.MessageContext.password = _RossUserPassword;
            cs.MessageContext.systemID = _SystemID;
            cs.MessageContext.systemType = LORNEVO.ROSSResourceClearinghouseWS.SystemTypeSimpleType.standalone;
            // SetupService runs on every attempt, so each failover retry appends another client
            // certificate to the same service object. The collection grows with each retry; with no
            // certificate (plain http) none is added.
            if (LoadCertificate() != null) cs.ClientCertificates.Add(LoadCertificate());
            // Without both dispatch parts, userOrganization keeps whatever the new MessageContext
            // defaults to.
            if (_DispatchUnitPrefix != null && _DispatchUnitSuffix != null)
            {
                cs.MessageContext.userOrganization = _DispatchUnitPrefix.ToUpper() + "-" + _DispatchUnitSuffix.ToUpper();
            }

            // Transport credentials are recomputed for the URL chosen on this pass.
            cs.Credentials = LoadCredentials(cs.Url);
            cs.PreAuthenticate = true;
            // Runs last, so the protocol of the connection just chosen is in force before the
            // proxy sends.
            SetSecurityProtocol();
        }

        private void SetSecurityProtocol()
        {
            // ServicePointManager.SecurityProtocol is process-wide, so this affects every new
            // HTTPS connection in the process, not only this proxy. A connection with no
            // ProtocolType leaves the current setting.
            if (connectionController.GetCurrentConnection() != null && connectionController.GetCurrentConnection().ProtocolType.HasValue)
            {
                ServicePointManager.SecurityProtocol = connectionController.GetCurrentConnection().ProtocolType.Value;
            }
        }

        /// <summary>
        /// Initialize resource service
        /// </summary>
        /// <param name="resourceService">reference to the service object</param>
        private void SetupService(ResourceService resourceService)
        {
            // Same setup as the clearinghouse overload, typed for the resource proxy.
            // ResourceServiceWM instances reach this overload, and the resource namespace is sent.
            _ResponseMessage.Clear();
            _ResponseCode.Clear();

            resourceService.Timeout = 20000;
            resourceService.Url = connectionController.GetCurrentConnection().Uri;

            resourceService.Security = new SecurityType();
            resourceService.Security.UsernameToken = new UsernameTokenType();
            resourceService.Security.UsernameToken.Username = _RossUsername;
            resourceService.Security.UsernameToken.Created = DateTime.Now.ToUniversalTime();
            resourceService.Security.UsernameToken.Nonce = "";
            resourceService.Security.UsernameToken.Password = new PasswordType();
            resourceService.Security.UsernameToken.Password.Type = PasswordTypeType.Password;
            resourceService.Security.UsernameToken.Password.Value = _RossUserPassword;

            resourceService.MessageContext = new MessageContextType();
            resourceService.MessageContext.namespaceName = ROSSRESOURCENAMESPACE;
            resourceService.MessageContext.dateTimeSent = DateTime.Now.ToUniversalTime();
            resourceService.MessageContext.distributionID = "";
            resourceService.MessageContext.senderID = "";
            resourceService.MessageContext.username = _RossUsername;
            resourceService.MessageContext.password = _RossUserPassword;
            resourceService.MessageContext.systemID = _SystemID;
            resourceService.MessageContext.systemType = LORNEVO.ROSSResourceWS.SystemTypeSimpleType.standalone;
            if (_DispatchUnitPrefix != null && _DispatchUnitSuffix != null)
            {
                resourceService.MessageContext.userOrganization = _DispatchUnitPrefix.ToUpper() + "-" + _DispatchUnitSuffix.ToUpper();
            }

            if (LoadCertificate() != null) resourceService.ClientCertificates.Add(LoadCertificate());
            resourceService.Credentials = LoadCredentials(resourceService.Url);
            resourceService.PreAuthenticate = true;
            SetSecurityProtocol();
        }

        /// <summary>
        /// Initialize resource order service
        /// </summary>
        /// <param name="orderService">reference to the service object</param>
        private void SetupService(LORNEVO.ROSSResourceOrderWS.ResourceOrderService orderService)
        {
            // Resource order proxy setup, used by CheckResults; it sends the order namespace.
            _ResponseMessage.Clear();
            _ResponseCode.Clear();

            orderService.Timeout = 20000;
            orderService.Url = connectionController.GetCurrentConnection().Uri;

            orderService.Security = new LORNEVO.ROSSResourceOrderWS.SecurityType();
            orderService.Security.UsernameToken = new LORNEVO.ROSSResourceOrderWS.UsernameTokenType();
            orderService.Security.UsernameToken.Username = _RossUsername;
            orderService.Security.UsernameToken.Created = DateTime.Now.ToUniversalTime();
            orderService.Security.UsernameToken.Nonce = "";
            orderService.Security.UsernameToken.Password = new LORNEVO.ROSSResourceOrderWS.PasswordType();
            orderService.Security.UsernameToken.Password.Type = LORNEVO.ROSSResourceOrderWS.PasswordTypeType.Password;
            orderService.Security.UsernameToken.Password.Value = _RossUserPassword;

            orderService.MessageContext = new LORNEVO.ROSSResourceOrderWS.MessageContextType();
            orderService.MessageContext.namespaceName = ROSSSRESOURCEORDERNAMESPACE;
            orderService.MessageContext.dateTimeSent = DateTime.Now.ToUniversalTime();
            orderService.MessageContext.distributionID = "";
            orderService.MessageContext.senderID = "";
            orderService.MessageContext.username = _RossUsername;
            orderService.MessageContext.password = _RossUserPassword;
            orderService.MessageContext.systemID = _SystemID;
            orderService.MessageContext.systemType = LORNEVO.ROSSResourceOrderWS.SystemTypeSimpleType.standalone;
            if (_DispatchUnitPrefix != null && _DispatchUnitSuffix != null)
            {
                orderService.MessageContext.userOrganization = _DispatchUnitPrefix.ToUpper() + "-" + _DispatchUnitSuffix.ToUpper();
            }

            if (LoadCertificate() != null) orderService.ClientCertificates.Add(LoadCertificate());
            orderService.Credentials = LoadCredentials(orderService.Url);
            orderService.PreAuthenticate = true;
            SetSecurityProtocol();
        }

        /// <summary>
        /// Initialize notification service
        /// </summary>
        /// <param name="notificationService">reference to the service object</param>
        private void SetupService(LORNEVO.ROSSNotificationsWS.GetNotificationsService notificationService)
        {
            // Notification proxy setup, used by GetNotifications. Because it clears the response
            // lists, each recursive batch fetch discards the messages collected by the previous
            // one.
            _ResponseMessage.Clear();
            _ResponseCode.Clear();

            notificationService.Timeout = 20000;
            notificationService.Url = connectionController.GetCurrentConnection().Uri;

            notificationService.Security = new LORNEVO.ROSSNotificationsWS.SecurityType();
            notificationService.Security.UsernameToken = new LORNEVO.ROSSNotificationsWS.UsernameTokenType();
            notificationService.Security.UsernameToken.Username = _RossUsername;
            notificationService.Security.UsernameToken.Created = DateTime.Now.ToUniversalTime();
            notificationService.Security.UsernameToken.Nonce = "";
            notificationService.Security.UsernameToken.Password = new LORNEVO.ROSSNotificationsWS.PasswordType();
            notificationService.Security.UsernameToken.Password.Type = LORNEVO.ROSSNotificationsWS.PasswordTypeType.Password;
            notificationService.Security.UsernameToken.Password.Value = _RossUserPassword;

            notificationService.MessageContext = new LORNEVO.ROSSNotificationsWS.MessageContextType();
            notificationService.MessageContext.namespaceName = ROSSNOTIFICATIONNAMESPACE;
            notificationService.MessageContext.dateTimeSent = DateTime.Now.ToUniversalTime();
            notificationService.MessageContext.distributionID = "";
            notificationService.MessageContext.senderID = "";
            notificationService.MessageContext.username = _RossUsername;
            notificationService.MessageContext.password = _RossUserPassword;
            notificationService.MessageContext.systemID = _SystemID;
            notificationService.MessageContext.systemType = LORNEVO.ROSSNotificationsWS.SystemTypeSimpleType.standalone;
            if (_DispatchUnitPrefix != null && _DispatchUnitSuffix != null)
            {
                notificationService.MessageContext.userOrganization = _DispatchUnitPrefix.ToUpper() + "-" + _DispatchUnitSuffix.ToUpper();
            }

            if (LoadCertificate() != null) notificationService.ClientCertificates.Add(LoadCertificate());
            notificationService.Credentials = LoadCredentials(notificationService.Url);
            notificationService.PreAuthenticate = true;
            SetSecurityProtocol();
        }


        /// <summary>
        /// Loads the certificate
        /// </summary>
        /// <returns></returns>
        private X509Certificate LoadCertificate()
        {
            // Searches the machine's trusted root store by the current connection's serial,
            // keeping only valid certificates. Each SetupService calls this twice per pass, so the
            // store is opened and searched twice.
            X509Store store = new X509Store(StoreName.Root, StoreLocation.LocalMachine);
            store.Open(OpenFlags.ReadOnly);


            if (connectionController.GetCurrentConnection() != null)
            {
                X509Certificate2Collection certificates = store.Certificates.Find(X509FindType.FindBySerialNumber, connectionController.GetCurrentConnection().CertificateSerial, true);

                // Exactly one matching certificate is required; zero or several return null, and then
                // SetupService adds no certificate.
                if (certificates.Count == 1)
                {
                    X509Certificate2 certificate = certificates[0];
                    return certificate;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Loads the credentials.
        /// </summary>
        /// <returns></returns>
        private ICredentials LoadCredentials(string url)
        {
            // Builds one fixed NetworkCredential and asks it for a Basic credential.
            // NetworkCredential.GetCredential returns that same credential whatever URI or scheme
            // is given, so every endpoint gets the same user. These HTTP credentials are separate
            // from the username and password that SetupService places in the message headers.
            NetworkCredential credentialCache = new NetworkCredential("USERNAME_PLACEHOLDER", "PASSWORD_PLACEHOLDER");
            Uri uri = new Uri(url);
            ICredentials credentials = credentialCache.GetCredential(uri, "Basic");

            return credentials;
        }

        /// <summary>
        /// Checks the exception, and sets the return code accordingly
        /// </summary>
        /// <param name="ex">The exception was thrown</param>
        private void HandleException(Exception ex)
        {
            // Maps message text to a return code by case-sensitive substring, testing in this
            // order and stopping at the first match. A message containing both "Account Locked"
            // and "Rules of Behavior" yields ex_Locked, and text matching none yields ex_Unknown.
            if (ex.Message.Contains("Invalid Credentials"))
            {
                _ReturnCode = "ex_Invalid";
            }
            else if (ex.Message.Contains("password has expired") || ex.Message.Contains("Password Expired"))
            {
                _ReturnCode = "ex_Expired";
            }
            else if (ex.Message.Contains("Too many failed logins") || ex.Message.Contains("Account Locked"))
            {
                _ReturnCode = "ex_Locked";
            }
            else if (ex.Message.Contains("Rules of Behavior"))
            {
                _ReturnCode = "ex_Rules";
            }
            else if (ex.Message.Contains("The operation has timed out"))
            {
                _ReturnCode = "ex_Timeout";
            }
            else if (ex.Message.Contains("Password Must Be Reset"))
            {
                _ReturnCode = "ex_Reset";
            }
            else if (ex.Message.Contains("connection was closed"))
            {
                _ReturnCode = "ex_Connect";
            }
            else if (ex.Message.Contains("connect to NAP"))
            {
                _ReturnCode = "ex_NoNAP";
            }
            else if (ex.Message.Contains("does not have access to the application"))
            {
                _ReturnCode = "ex_Access";
            }
            else if (ex.Message.Contains("NullPointerException") || ex.Message.Contains("could not be authenticated - Validation error") || ex.Message.Contains("could not be authenticated - Unknown exception"))
            {
                _ReturnCode = "ex_Tech";
            }
            else
            {
                _ReturnCode = "ex_Unknown";
            }

            // An empty code keeps the two lists paired while the exception text goes into the
            // message list.
            _ResponseCode.Add("");
            _ResponseMessage.Add(ex.Message);
        }

        /// <summary>
        /// Handles a web connection exception, by switching connections if needed.
        /// </summary>
        /// <param name="currentAttempt">The state of the current operation</param>
        /// <param name="wex">The web exception to check</param>
        /// <returns>The state of the current operation</returns>
        private ConnectionAttempts HandleConnectionException(ConnectionAttempts currentAttempt, WebException wex)
        {
            // Only a WebException whose message mentions TLS triggers failover: the current
            // connection is marked inactive and the controller advances. If another connection
            // exists, the state stays Attempting and the caller's loop retries there; if none
            // does, Failed stops the loop. Any other WebException is rethrown to the operation's
            // outer catch.
            if (wex.Message.Contains("TLS"))
            {
                connectionController.GetCurrentConnection().MakeInactive();

                bool success = connectionController.TryNextConnection();

                if (!success)
                {
                    currentAttempt = ConnectionAttempts.Failed;
                }
            }
            else
            {
                throw wex;
            }
            return currentAttempt;
        }

        /// <summary>
        /// 0 - RegisterSystem
        /// 1 - RegisterPerson
        /// 2 - CreatePerson
        /// 3 - UpdateProfile
        /// 4 - ReplaceQuals
        /// 5 - DeletePerson
        /// </summary>
        public enum UpdateTypeEnum
        {
            /// <summary>
            /// RegisterSystem is 0, which makes it the value of an unset _UpdateType, so calling
            /// SendUpdate without setting UpdateType registers the system.
            /// </summary>
            RegisterSystem = 0,
            RegisterPerson,
            CreatePerson,
            UpdateProfile,
            ReplaceQuals,
            DeletePerson
        }
    }
}
