/*
 * Appends an error report for an exception and its HTTP request to a per-day text file in the
 * application's Logs folder. The report holds the current user's name, the time, the program and
 * database versions, and the request URLs and user agent. It then gives details of the base
 * exception and of the exception itself. Every step runs inside a try with an empty catch, so any
 * failure while logging is discarded and never reaches the caller.
 */
using System;
using System.IO;
using System.Web;

namespace TorveLia.CommonObj
{
	public class LogException
	{
        public LogException()
        {
        }
        /// <summary>
        /// Static, so callers need no instance; req supplies both the physical application path for
        /// the folder and the URL details written to the report.
        /// </summary>
        public static void LogToFile(Exception ex, HttpRequest req)
        {
            try
            {
                string name = HttpContext.Current.User.Identity.Name;
                // Month, day and year are joined with no padding or separators, so one file
                // collects all reports logged on the same calendar day.
                string strDate = DateTime.Today.Month.ToString() + DateTime.Today.Day.ToString() + DateTime.Today.Year.ToString();
                string strFolder = Path.Combine(req.PhysicalApplicationPath, "Logs");
                string strFile = Path.Combine(strFolder, "TorveLia" + strDate.Trim() + ".txt");
                // Check for directory, if it doesn't exist, create it

                if (!Directory.Exists(strFolder))
                {
                    Directory.CreateDirectory(strFolder);
                }
                // Create or open the file
                FileStream fs = new FileStream(strFile, FileMode.Append);
                // Opening in Append mode creates the file when it is absent; the stream is closed
                // at once so the StreamWriter below can open the same path.
                fs.Close();

                // The true argument appends, keeping earlier reports in the day's file.
                StreamWriter w = new StreamWriter(strFile, true);

                w.WriteLine("");
                w.WriteLine("");

                w.WriteLine("*******************************************************************************************");

                w.WriteLine("Name: " + name);
                w.WriteLine("Time: " + DateTime.Now.ToLocalTime().ToShortTimeString());

                try{
                    IqsProperties iqsProps=null;
                    IqsVersion iqsDBVersion=null;
                    IqsVersion iqsProgVersion=null;
                    // Failures while reading properties or building versions are swallowed here,
                    // leaving the variables null so the checks below write a fallback message
                    // instead.
                    try{
                        iqsProps = new IqsProperties();
                        iqsProgVersion = new IqsVersion(iqsProps.ProgramVersion);
                        iqsDBVersion = new IqsVersion(iqsProps.DatabaseVersion);
                    }catch(Exception){

                    }
                    if(iqsProgVersion!=null){
                        w.WriteLine("TorveLia Program Version: " + iqsProgVersion.Description);
                    }else{
                        w.WriteLine("TorveLia Program Version: Unable to obtain version");
                    }
                    if (iqsDBVersion != null)
                    {
                        w.WriteLine("TorveLia Database Version: " + iqsDBVersion.Description);
                    }
                    else
                    {
                        w.WriteLine("TorveLia Database Version: Unable to obtain version");
                    }
                }catch(Exception){

                }
                

                w.WriteLine("Raw URL: " + req.RawUrl);
                w.WriteLine("URL: " + req.Url);
                w.WriteLine("URL Referrer: " + req.UrlReferrer);
                w.WriteLine("URL Agent: " + req.UserAgent);
                
                w.WriteLine("");
                w.WriteLine("*******************************************************************************************");

                w.WriteLine("Exception Details: ");
                // GetBaseException returns the innermost exception in the chain, or ex itself when
                // it has no inner exception, in which case the same details appear in both
                // sections.
                if (ex.GetBaseException() != null)
                {
                    w.WriteLine("-------------------------------------------------------------------------------------------");
                    w.WriteLine("Base Exception: ");
                    w.WriteLine("-------------------------------------------------------------------------------------------");
                    w.WriteLine("Message: " + ex.GetBaseException().Message);
                    w.WriteLine("Source: " + ex.GetBaseException().Source);
                    if (ex.GetBaseException().InnerException != null)
                        w.WriteLine("Inner Exception: " + ex.GetBaseException().InnerException.ToString());
                    w.WriteLine("Stack Trace: " + ex.GetBaseException().StackTrace);
                    if (ex.GetBaseException().TargetSite != null)
                        w.WriteLine("Target Site: " + ex.GetBaseException().TargetSite.ToString());

                    w.WriteLine("");
                }
                if (ex != null)
                {
                    w.WriteLine("-------------------------------------------------------------------------------------------");
                    w.WriteLine("Exception: ");
                    w.WriteLine("-------------------------------------------------------------------------------------------");
                    w.WriteLine("Message: " + ex.Message);
                    w.WriteLine("Source: " + ex.Source);
                    if (ex.InnerException != null)
                        w.WriteLine("Inner Exception: " + ex.InnerException.ToString());
                    w.WriteLine("Stack Trace: " + ex.StackTrace);
                    if (ex.TargetSite != null)
                        w.WriteLine("Target Site: " + ex.TargetSite.ToString());

                    w.WriteLine("");
                }
                w.WriteLine("*******************************************************************************************");
                w.WriteLine("");
                w.WriteLine("");
                // Flush then Close writes the buffered lines to disk and releases the file for the
                // next call.
                w.Flush();
                w.Close();
            }
            catch (Exception)
            {
 
            }
        }
	}
}
