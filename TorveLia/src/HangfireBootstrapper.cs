/*
 * Starts Hangfire once per application and stops it when the ASP.NET host shuts the site down.
 * Start runs under a lock and a flag. It creates the job server, stores the application root and
 * two IRWIN dates in the cache, and, when the database query finds no resetJob row, queues
 * HFJobs.resetJob to lay out the recurring schedule. The instance registers itself with
 * HostingEnvironment so the host's shutdown call reaches Stop, which disposes the server.
 */
using Hangfire;
using Hangfire.SqlServer;
using System;
using System.Configuration;
using SqlConnection = MySqlConnector.MySqlConnection;
using SqlCommand = MySqlConnector.MySqlCommand;
using SqlDataReader = MySqlConnector.MySqlDataReader;
using System.Linq.Expressions;
using System.Web.Hosting;
using SystemTask = System.Threading.Tasks;

using TorveLia._1Utility;
using PELRENIX;

namespace TorveLia
{
    public class HangfireBootstrapper : IRegisteredObject
    {
        /// <summary>
        /// The constructor is private, so this is the only instance, and every caller shares its
        /// lock and started flag.
        /// </summary>
        public static readonly HangfireBootstrapper Instance = new HangfireBootstrapper();
        private readonly object _lockObject = new object();
        private bool _started;

        private BackgroundJobServer _backgroundJobServer;

        private HangfireBootstrapper()
        {
        }

        // This method is where any code that needs to be executed when the application starts
        // up should be defined.
        public void Start()
        {
            lock (_lockObject)
            {
                // The flag is checked and set under the lock, so when several threads call Start
                // only the first runs the setup and the rest return here.
                if (_started)
                    return;

                _started = true;

                HostingEnvironment.RegisterObject(this);

                _backgroundJobServer = GetHangfireServer();

                TorveLiaService.ConfigureConfigFileLocation(HostingEnvironment.ApplicationPhysicalPath);

                CacheUtility cacheUtility = new CacheUtility();
                cacheUtility.SetCache(CacheTypes.ApplicationRoot, HostingEnvironment.ApplicationPhysicalPath);

                IqsProperties props = new IqsProperties();
                cacheUtility.SetCache(CacheTypes.IRWINStartDate, props.IRWINStartDate);
                cacheUtility.SetCache(CacheTypes.IRWINPreProdCutoffDate, props.IRWINPreProdCutoffDate);

                TimeZoneInfo bst = TimeZoneInfo.Local;

                // A count of zero queues resetJob to run one second later on the background
                // server; resetJob calls SetJobSchedule, which registers all recurring jobs.
                if (GetResetJobCount() == 0)
                {
                    string jobId = BackgroundJob.Schedule(() => new HFJobs().resetJob(), TimeSpan.FromSeconds(1));

                }
            }
        }

        private BackgroundJobServer GetHangfireServer()
        {
            // Jobs are kept in memory here. Storage must be configured before the BackgroundJobServer is created, which reads
            // the global configuration.
            GlobalConfiguration.Configuration
                .SetDataCompatibilityLevel(CompatibilityLevel.Version_170)
                .UseSimpleAssemblyNameTypeSerializer()
                .UseRecommendedSerializerSettings()
                .UseInMemoryStorage()
                .UseFilter(new JobStateLog());

            return new BackgroundJobServer();
        }

        /// <summary>
        /// Writes every state a background job enters to the console, the site's log: the in-memory
        /// storage keeps no record of the runs outside the process.
        /// </summary>
        private class JobStateLog : Hangfire.States.IApplyStateFilter
        {
            public void OnStateApplied(Hangfire.States.ApplyStateContext context, Hangfire.Storage.IWriteOnlyTransaction transaction)
            {
                Console.WriteLine("Hangfire job " + context.BackgroundJob.Id + " " + context.BackgroundJob.Job.Type.Name + "." + context.BackgroundJob.Job.Method.Name + ": " + context.NewState.Name);
            }

            /// <summary>
            /// Nothing is done when a state is unapplied; only applied states are written.
            /// </summary>
            public void OnStateUnapplied(Hangfire.States.ApplyStateContext context, Hangfire.Storage.IWriteOnlyTransaction transaction)
            {
            }
        }

        /// <summary>
        /// Counts job rows whose InvocationData mentions resetJob. The connection-string lookup
        /// sits outside the try, so a missing TorveLiaDBConnection entry throws out of Start. Any
        /// failure after that is caught, and the method returns the count as it stood, which is 0
        /// unless a row was read.
        /// </summary>
        private int GetResetJobCount()
        {
            int rtn = 0;

            var connectionString = ConfigurationManager.ConnectionStrings["TorveLiaDBConnection"].ConnectionString;

            SqlConnection conn = new SqlConnection(connectionString);
            try
            {

                conn.Open();

                SqlCommand cmd = new SqlCommand("SELECT count(*) as jCount  FROM [HangFire].[Job]  where" +
                "[InvocationData] like '%resetJob%'", conn);

                SqlDataReader rdr = cmd.ExecuteReader();
                while (rdr.Read())
                {
                    rtn = (int)rdr["jCount"];
                }

            }
            catch (Exception e)
            {
            }
            finally
            {
                conn.Close();
            }

            return rtn;
        }

        // This method is used to stop the background job server.
        public void Stop()
        {
            // Disposing the server stops its workers. _started stays true, so a later Start on
            // this instance returns without creating a new server.
            lock (_lockObject)
            {
                if (_backgroundJobServer != null)
                {
                    _backgroundJobServer.Dispose();
                }

                HostingEnvironment.UnregisterObject(this);
            }
        }

        void IRegisteredObject.Stop(bool immediate)
        {
            Stop();
        }
    }
}
