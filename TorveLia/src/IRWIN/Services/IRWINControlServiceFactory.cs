/*
 * Chooses which IControlService implementation the caller gets for the current user.
 * CreateControlService first asks a test-connection service whether the integration is configured.
 * It then compares the current time against a start date and a pre-production cutoff date read
 * from the application cache, and only inside that window does it probe connectivity. The
 * constructor arguments are passed straight through to whichever service is built.
 */
using System;
using System.Net.Http;
using TorveLia.IRWIN.Models;

namespace TorveLia.IRWIN.Services {
    //This class decides whether the IQS server will communicate with IRWIN or not.
    // We want to use a factory here in order to decouple and isolate IRWIN functionality.
    public class IRWINControlServiceFactory {
		CacheUtility cacheUtility;
        
        IRWINTestConnectionService testConnectionService;
        int currentUserId;
        ITokenProvider tokenProvider;
        HttpClient httpClient;
        IRWINRepository irwinRepository;
        IRWINEnvironmentService environmentService;
        IRWINCredentialsService credentialsService;

        /// <summary>
        /// The optional arguments are stored as given, null included, and forwarded unchanged to
        /// the test-connection service and to the control services built later.
        /// </summary>
        public IRWINControlServiceFactory(int currentUserId, ITokenProvider tokenProvider, HttpClient httpClient = null, IRWINRepository irwinRepository = null,
            IRWINEnvironmentService enviroService = null, IRWINCredentialsService credentialsService = null) {
            this.currentUserId = currentUserId;
            this.tokenProvider = tokenProvider;
            this.httpClient = httpClient;
            this.irwinRepository = irwinRepository;
            this.environmentService = enviroService;
            this.credentialsService = credentialsService;

            // This instance is built once and is only used for the configuration check;
            // connectivity checks create a fresh instance on each call.
            testConnectionService = new IRWINTestConnectionService(this.tokenProvider, this.httpClient, this.irwinRepository, this.environmentService, null);

            cacheUtility = new CacheUtility();
		}

		public IControlService CreateControlService() {
			// An unconfigured integration gets the stub service without any cache reads or network
			// probe.
			if (testConnectionService.IsIRWINConfigured() == true) {
				// Both values are unboxed straight from the cache, so each entry has to hold a
				// DateTime whenever the integration is configured.
				DateTime sDate = (DateTime)cacheUtility.GetCache(CacheTypes.IRWINStartDate); 
				DateTime pDate = (DateTime) cacheUtility.GetCache(CacheTypes.IRWINPreProdCutoffDate);
				DateTime nDate = DateTime.Now;
				// The window passes when now is on or after the start date, or before the
				// pre-production cutoff. For example, with the cutoff at day 10 and the start at
				// day 20, day 5 and day 25 pass, while day 15 falls through to the unavailable
				// service at the end.
				if ((nDate >= sDate) || (nDate < pDate)) {
					// Only a reachable endpoint yields the live service; otherwise the unavailable
					// service is returned, and it queues changes as pending requests.
					if (IsIRWINRunning()) {
						return new IRWINControlService(currentUserId, tokenProvider, httpClient, irwinRepository, environmentService);
					}
					return new IRWINUnavailableControlService(currentUserId, irwinRepository, environmentService);
				}
				
			} else {
				return new StubControlService();
			}

			return new IRWINUnavailableControlService(currentUserId, irwinRepository, environmentService);
		}

        /// <summary>
        /// Creates its own test-connection service on each call and treats every status other than
        /// Successful as not running.
        /// </summary>
        bool IsIRWINRunning() {
            IRWINTestConnectionService serv = new IRWINTestConnectionService(tokenProvider, httpClient, irwinRepository,
				environmentService, null);
            ConnectivityStatus status = serv.CheckConnection();
            if (status == ConnectivityStatus.Successful) {
                return true;
            } else {
                return false;
            }
        }

    }
}
