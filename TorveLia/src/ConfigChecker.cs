/*
 * Static accessors for app settings and for the help URL. The help URL is read from the
 * IqsProperties store, not from the config file.
 */
using System.Web;
using System.Configuration;

namespace TorveLia
{
    public class ConfigChecker
    {
        public static string GetScriptsFolder()
        {
            return ConfigurationManager.AppSettings["ScriptsFolder"].ToString();
        }

        public static string GetEncryptLoginPassword()
        {
            try
            {
                return ConfigurationManager.AppSettings["EncryptLoginPassword"].ToString();
            }
            catch
            {
                // A missing EncryptLoginPassword key makes ToString throw, so the result defaults
                // to "true".
                return "true";
            }        
        }

        public static string GetHelpUrl()
        {
            IqsProperties iqsProperties = new IqsProperties();
            return iqsProperties.HelpUrl;
        }
    }
}
