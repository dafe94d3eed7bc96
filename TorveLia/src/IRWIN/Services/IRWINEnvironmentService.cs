/*
 * Resolves which integration environment record the application uses and keeps it in the
 * application cache. GetEnvironment loads a row by code through the repository and maps it.
 * GetCurrentEnvironment prefers the cached value, then an app-setting override, then two property
 * flags.
 */
using System;

using TorveLia.IRWIN.Utility;
using TorveLia.IRWIN.Models;
using TorveLia.IRWIN.Mapping;
using TorveLia.IRWIN.Adapters;
using System.Configuration;
using System.Web.Configuration;
using System.Data;

namespace TorveLia.IRWIN.Services {
	public class IRWINEnvironmentService {
		IRWINRepository repository;
		/// <summary>
		/// Each access builds a new CacheUtility; writes store the value with 60 passed as its
		/// cache duration.
		/// </summary>
		IRWINEnvironment currentEnvironment {
			get {
				CacheUtility cache = new CacheUtility();
				return (IRWINEnvironment) cache.GetCache(CacheTypes.IRWINEnvironment);
			}
			set {
				CacheUtility cache = new CacheUtility();
				cache.SetCache(CacheTypes.IRWINEnvironment, value, 60);
			}
		}

		public IRWINEnvironmentService(IRWINRepository repository = null) {
			if (repository != null) {
				this.repository = repository;
			} else {
				this.repository = new IRWINRepository();
			}
		}

		public virtual IRWINEnvironment GetEnvironment(IRWINEnvironmentCode code) {
			return GetEnvironment(code.ToString());
		}

		public virtual IRWINEnvironment GetEnvironment (String environmentCode) {
			DataRow environment = repository.GetIRWINEnvironment(environmentCode);
			MappingService mappingService = new MappingService();
			return mappingService.MapTableToIRWINFormat<IRWINEnvironment>(environment);
		}

		/// <summary>
		/// With no override and neither flag active, the Production row is loaded and its
		/// EnvironmentCode is replaced by a label, so callers see that text instead of a code. The
		/// value returned is read back from the cache after being set.
		/// </summary>
		public virtual IRWINEnvironment GetCurrentEnvironment() {
			if (currentEnvironment != null) {
				return currentEnvironment;
			} else {
				if (ConfigurationManager.AppSettings["IRWINEnvironment"] != null) {
					var environment = ConfigurationManager.AppSettings["IRWINEnvironment"];
					currentEnvironment = GetEnvironment(environment);
				} else {
					var prop = new IqsProperties();
					if (prop.IsIrwinPreProdActive) {
						currentEnvironment = GetEnvironment(IRWINEnvironmentCode.PreProduction);
					} else if (prop.IsIrwinActive){
						currentEnvironment = GetEnvironment(IRWINEnvironmentCode.Production);
					} else {
						currentEnvironment = GetEnvironment(IRWINEnvironmentCode.Production);
						currentEnvironment.EnvironmentCode = "IRWIN Synchronization Period";
					}


				}
				return currentEnvironment;
			}
		}
	}
}
