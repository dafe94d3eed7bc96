/*
 * Starts the shared Hangfire bootstrapper when the host preloads the application.
 */
using System.Web;
using System.Web.Hosting;

namespace TorveLia
{
    public class ApplicationPreload : IProcessHostPreloadClient
    {
        public void Preload(string[] parameters) 
        {
            HangfireBootstrapper.Instance.Start();
        }
    }    
}
