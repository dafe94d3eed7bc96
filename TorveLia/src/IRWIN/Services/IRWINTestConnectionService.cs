using TorveLia.IRWIN.Models;
using System;
using System.Configuration;
using System.Net.Http;

namespace TorveLia.IRWIN.Services
{
    /// <summary>
    /// The Service to be used to determine the current connectivity status
    /// Of IQS to IRWIN
    /// 
    /// This uses cached values if available to 
    /// avoid uneccesary and sometimes time intensive calls
    /// </summary>
    public class IRWINTestConnectionService
    {
        /// <summary>
        /// Each optional dependency left null is created here, so tests can pass their own and
        /// production code can pass only a token provider.
        /// </summary>
        private HttpClient httpClient;
        private IRWINRepository irwinRepository;
        private IRWINRestService restService;
        private IRWINEnvironmentService environmentService;
        private IRWINCredentialsService credentialsService;
        private IRWINEnvironment currentEnvironment;
        private CacheUtility cacheUtility;

        private readonly string irwinUrl = ConfigurationManager.AppSettings["IRWINUrl"];

        public IRWINTestConnectionService(ITokenProvider tokenProvider, HttpClient httpClient = null, IRWINRepository irwinRepo = null, IRWINEnvironmentService enviroService = null, IRWINCredentialsService credService = null)
        {
            if (httpClient != null)
            {
                this.httpClient = httpClient;
            }
            else
            {
                this.httpClient = new HttpClient();
            }

            if (irwinRepo != null)
            {
                this.irwinRepository = irwinRepo;
            }
            else
            {
                this.irwinRepository = new IRWINRepository();
            }


            if (enviroService != null)
            {
                this.environmentService = enviroService;
            }
            else
            {
                // Built on the same repository as the other defaults, so environment and
                // credential lookups share one data source.
                this.environmentService = new IRWINEnvironmentService(this.irwinRepository);
            }

            if (credService != null)
            {
                this.credentialsService = credService;
            }
            else
            {
                this.credentialsService = new IRWINCredentialsService(this.irwinRepository);
            }

            // The environment is read once at construction; a later environment switch is not seen
            // by this instance, though CheckIfConfigured reads it afresh.
            this.currentEnvironment = this.environmentService.GetCurrentEnvironment();
            // authservice is null because Irwin Repo object is already passed into Rest Service
            this.restService = new IRWINRestService(this.httpClient, 0, tokenProvider, this.irwinRepository, this.environmentService);

            this.cacheUtility = new CacheUtility();
        }

        /// <summary>
        /// Clears the configured cache boolean
        /// </summary>
        public void ClearIRWINConfiguredCache()
        {
            // A new CacheUtility is made here rather than using the field, so the removal goes
            // through whatever shared store CacheUtility wraps.
            CacheUtility cacheUtility = new CacheUtility();
            if (cacheUtility.CacheContain(CacheTypes.IsIRWINConfigured))
            {
                cacheUtility.RemoveCache(CacheTypes.IsIRWINConfigured);
            }
        }

        /// <summary>
        /// If the cache object exists, returns true/false, otherwise returns null
        /// </summary>
        /// <returns></returns>
        private bool? GetIsIRWINConfigured()
        {
            object isConfiguredObject = this.cacheUtility.GetCache(CacheTypes.IsIRWINConfigured);
            // A missing entry, or one that is not a boolean, comes back as null, which makes the
            // caller recheck.
            return isConfiguredObject as bool?;
        }

        /// <summary>
        /// Assigns the cache for the isConfigured boolean
        /// </summary>
        /// <param name="isConfigured"></param>
        private void SetConfiguredInCache(bool? isConfigured)
        {
            // No expiry is passed, unlike the five minutes for the connection status, so this
            // value stays until ClearIRWINConfiguredCache or the cache drops it.
            this.cacheUtility.SetCache(CacheTypes.IsIRWINConfigured, isConfigured);
        }

        /// <summary>
        /// Determines if the IRWIN Configuration is currently valid
        /// 
        /// This means a cached result of credentials or if those are 
        /// missing, attempting to go out and get credentials from the database
        /// to determine this value - the value is then cached.
        /// </summary>
        /// <returns></returns>
        public bool IsIRWINConfigured()
        {
            // Only a null result triggers a database check; a cached false is returned as is until
            // the cache is cleared.
            bool? isConfigured = this.GetIsIRWINConfigured();
            if (isConfigured == null)
            {
                isConfigured = this.CheckIfConfigured();
                this.SetConfiguredInCache(isConfigured);
            }
            // Safe to read Value here because CheckIfConfigured always returns a plain bool.
            return isConfigured.Value;
        }

        /// <summary>
        /// Check if the credentials are valid
        /// </summary>
        /// <returns></returns>
        private bool CheckIfConfigured()
        {
            IRWINEnvironment currentEnvironment = this.environmentService.GetCurrentEnvironment();

            // Any failure reading credentials counts as not configured, so this method never
            // throws.
            try
            {
                var IRWINCredentials = this.credentialsService.GetCredentials(currentEnvironment);

                // Only username and password are checked; a missing certificate key still counts
                // as configured here, though CheckConnection reports it.
                if (IRWINCredentials.Username != null && IRWINCredentials.Username.Length > 0 &&
                    IRWINCredentials.Password != null && IRWINCredentials.Password.Length > 0)
                {
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }

        }

        /// <summary>
        /// Clears the connection cache
        /// You should call this very rarely
        /// </summary>
        public void ClearIRWINStatusCache()
        {
            CacheUtility cacheUtility = new CacheUtility();
            if (cacheUtility.CacheContain(CacheTypes.IRWINStatus))
            {
                cacheUtility.RemoveCache(CacheTypes.IRWINStatus);
            }
        }

        /// <summary>
        /// Checks to see what the connection to IRWIN resources is
        /// 
        /// Will return a cached result if available
        /// Otherwise determines and then caches the found result
        /// </summary>
        /// <returns></returns>
        public ConnectivityStatus CheckConnection()
        {
            CacheUtility cacheUtility = new CacheUtility();

            // A cached status of any kind, failures included, is returned for up to five minutes
            // without contacting the service again.
            if (cacheUtility.CacheContain(CacheTypes.IRWINStatus))
            {
                //if cache does exist, use the cached connectivity status
                return (ConnectivityStatus)cacheUtility.GetCache(CacheTypes.IRWINStatus);
            }

            ConnectivityStatus connectivityStatus;

            try
            {
                // Gets the IRWIN status code and converts it into an integer.
                // Anything outside the 200 (ok) to 299 range means IRWIN could not be reached properly.
                int statusCode = Convert.ToInt32(this.restService.GetIRWINStatusCode());
                // A status outside 200 to 299 returns before the cache write below, so network
                // failures are retested on every call.
                if (statusCode < 200 || statusCode >= 300)
                {
                    connectivityStatus = ConnectivityStatus.Network;
                    return connectivityStatus;
                }

                //Checks for issue with credentials
                //This checks if the IRWIN username and password is saved within the database
                IRWINCredentialsService credService = new IRWINCredentialsService(null);
                IRWINCredentials credentials;
                // Failure to read the credentials is reported as a certificate problem, and this
                // early return also skips the cache.
                try
                {
                    credentials = credService.GetCredentials(this.currentEnvironment);
                }
                catch (Exception)
                {
                    connectivityStatus = ConnectivityStatus.Certificate;
                    return connectivityStatus;
                }

                // Credentials are checked before the certificate key, so a missing password is
                // reported as Credentials even when the key is also missing.
                if (credentials.Username == null || credentials.Username.Length == 0 ||
                    credentials.Password == null || credentials.Password.Length == 0)
                {
                    connectivityStatus = ConnectivityStatus.Credentials;
                }
                else if (credentials.CertificateKey == null || credentials.CertificateKey.Length == 0)
                {
                    //Checks for issues with certificates
                    //if the certificate key is not set then the certificate cannot be used
                    connectivityStatus = ConnectivityStatus.Certificate;
                }
                else
                {
                    //try getting IRWIN Token by seeing if it will can/cannot return the features
                    try
                    {
                        IRWINFeatureDescription features = this.restService.GetIRWINResourceFeatures();
                        // A feature response without an API version is treated the same as a
                        // failed token request.
                        if (features == null || string.IsNullOrWhiteSpace(features.IRWIN_API_Version))
                        {
                            connectivityStatus = ConnectivityStatus.Token;
                        }
                        else
                        {
                            connectivityStatus = ConnectivityStatus.Successful;
                        }
                    }
                    catch (Exception)
                    {
                        connectivityStatus = ConnectivityStatus.Token;
                    }
                }
            }
            catch (NullReferenceException)
            {
                connectivityStatus = ConnectivityStatus.NotSetup;
            }
            catch (Exception)
            {
                connectivityStatus = ConnectivityStatus.Exception;
            }

            //cache the result of the test
            //after 5 minutes the cache will be removed and retest connectivity
            cacheUtility.SetCache(CacheTypes.IRWINStatus, connectivityStatus, 5);

            return connectivityStatus;
        }

        /// <summary>
        /// Returns a string message depeding on the Connectivity Status
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        public string GetConnectivityStatusMessage(ConnectivityStatus connection)
        {
            // Firewall has a message here, but CheckConnection never produces it.
            string strMessage = "";
            switch (connection)
            {
                case ConnectivityStatus.Successful:
                    strMessage = "Successful";
                    break;
                case ConnectivityStatus.Firewall:
                    strMessage = "Integration cannot be reached. Please check to make sure that the network is configured to allow access to IRWIN.";
                    break;
                case ConnectivityStatus.Certificate:
                    strMessage = "The integration certificate is missing or not set up properly.";
                    break;
                case ConnectivityStatus.Network:
                    strMessage = "Integration cannot be reached. Please check to make sure that there is access to the Internet.";
                    break;
                case ConnectivityStatus.Credentials:
                    strMessage = "The integration credentials are missing.";
                    break;
                case ConnectivityStatus.Token:
                    strMessage = "The integration token is not valid.";
                    break;
                case ConnectivityStatus.NotSetup:
                    strMessage = "The certificate is not setup properly. Save the IRWIN credentials and certificate password key and try again.";
                    break;
                case ConnectivityStatus.Exception:
                    strMessage = "There was an unknown error connecting to IRWIN.";
                    break;
                // Any unlisted status is shown as Successful.
                default:
                    strMessage = "Successful";
                    break;
            }
            return strMessage;
        }

    }
}
