/*
 * Writes exception reports to a per-day text file under the site's Logs folder, and defines the
 * shared types the data service passes around. Parameter describes one stored-procedure argument,
 * StructRetVal carries one output parameter's name and value, and two enums list event importance
 * levels and event kinds. LogToFile needs an active HttpContext and the request. Everything inside
 * it is wrapped in a catch-all, so a logging failure, including a missing context, is swallowed
 * instead of reaching the caller.
 */
using System;
using System.IO;
using System.Web;
using System.Collections;



namespace SelraLin
{
    #region [Log Class]
    public class LogWSException
    {
        public LogWSException()
        {
        }


        /// <summary>
        /// Appends one block per call: a header with the user name, local time and request URLs,
        /// then the base exception's details, then the outer exception's. For an exception with no
        /// inner exception, GetBaseException returns the exception itself, so both sections show
        /// the same message.
        /// </summary>
        public static void LogToFile(Exception ex, HttpRequest req)
        {
            try
            {
                // HttpContext.Current is read directly, so outside a request this throws and the
                // catch below drops the whole entry.
                string strName = HttpContext.Current.User.Identity.Name;

                // Month, day and year are joined with no zero padding or separators; for example,
                // month 3 and day 5 give "35" followed by the year.
                string strDate = DateTime.Today.Month.ToString() + DateTime.Today.Day.ToString() + DateTime.Today.Year.ToString();
                // PhysicalApplicationPath is the site's physical folder, so the log directory is
                // resolved under it.
                string sPath = Path.Combine(req.PhysicalApplicationPath, "Logs");

                // The file name is "PELRENIX", then the date string, then ".txt", so all of a
                // day's entries go to one file.
                string sFile = Path.Combine(sPath, "PELRENIX" + strDate.Trim() + ".txt");

                if (!(Directory.Exists(sPath)))
                {
                    Directory.CreateDirectory(sPath);
                }
                // Opening in Append mode creates the file if it is absent; it is closed at once,
                // and the writer below reopens it.
                FileStream __File = new FileStream(sFile, FileMode.Append);
                __File.Close();


                // Passing true appends, so entries written earlier that day stay in the file.
                StreamWriter writer = new StreamWriter(sFile, true);
                writer.WriteLine();
                writer.WriteLine();
                writer.WriteLine();
                writer.WriteLine("*******************************************************************************************");
                writer.WriteLine("Name: " + strName);
                // DateTime.Now is already local, so ToLocalTime leaves it unchanged; only the
                // short time in the current culture's format is written.
                writer.WriteLine("Time: " + DateTime.Now.ToLocalTime().ToShortTimeString());

                writer.WriteLine("Raw URL: " + req.RawUrl);
                writer.WriteLine("URL: " + req.Url);
                writer.WriteLine("URL Referrer: " + req.UrlReferrer);
                writer.WriteLine("URL Agent: " + req.UserAgent);

                writer.WriteLine();
                writer.WriteLine("*******************************************************************************************");
                writer.WriteLine("Exception Details: ");
                if (ex.GetBaseException() != null)
                {
                    writer.WriteLine("-------------------------------------------------------------------------------------------");
                    writer.WriteLine("Base Exception: ");
                    writer.WriteLine("-------------------------------------------------------------------------------------------");
                    writer.WriteLine("Message: " + ex.GetBaseException().Message);
                    writer.WriteLine("Source: " + ex.GetBaseException().Source);
                    if (ex.GetBaseException().InnerException != null)

                        writer.WriteLine("Inner Exception: " + ex.GetBaseException().InnerException.ToString());



                    writer.WriteLine("Stack Trace: " + ex.GetBaseException().StackTrace);
                    if (ex.GetBaseException().TargetSite != null)

                        writer.WriteLine("Target Site: " + ex.GetBaseException().TargetSite.ToString());

                    writer.WriteLine();
                }
                if (ex != null)
                {
                    writer.WriteLine("-------------------------------------------------------------------------------------------");
                    writer.WriteLine("Exception: ");
                    writer.WriteLine("-------------------------------------------------------------------------------------------");
                    writer.WriteLine("Message: " + ex.Message);
                    writer.WriteLine("Source: " + ex.Source);
                    if (ex.InnerException != null)

                        writer.WriteLine("Inner Exception: " + ex.InnerException.ToString());



                    writer.WriteLine("Stack Trace: " + ex.StackTrace);
                    if (ex.TargetSite != null)

                        writer.WriteLine("Target Site: " + ex.TargetSite.ToString());

                    writer.WriteLine();

                }
                writer.WriteLine("*******************************************************************************************");
                writer.WriteLine();
                writer.WriteLine();


                // Closing releases the file handle, so the next call can open the same file for
                // appending.
                writer.Flush();
                writer.Close();
            }
            catch (Exception)
            {
            }
        }



    }


    #endregion

    #region[supporting classes and enums]

    #region [**Parameter Class**]
    /// <summary>
    /// Holds one stored-procedure argument. TorveLiaService copies its name, DbType, value and
    /// direction into a MySqlParameter, and in UpdateData also its size when that is above zero.
    /// </summary>
    public class Parameter
    {

        #region [Parameter Class member variable declarations]
        #region << Private Variables >>

        private string _ParameterName;
        System.Data.DbType _ParameterType;
        object _ParameterValue;
        System.Data.ParameterDirection _ParameterDirection;
        /// <summary>
        /// Zero by default, which UpdateData treats as no explicit size.
        /// </summary>
        int _ParameterSize;
        #endregion
        #endregion

        #region [Parameter Class Public Properties]
        public string ParameterName
        {
            get { return _ParameterName; }
            set { _ParameterName = value; }
        }

        public System.Data.DbType ParameterType
        {
            get { return _ParameterType; }
            set { _ParameterType = value; }
        }

        public object ParameterValue
        {
            get { return _ParameterValue; }
            set { _ParameterValue = value; }
        }

        public System.Data.ParameterDirection ParamDirection
        {
            get { return _ParameterDirection; }
            set { _ParameterDirection = value; }
        }

        public int ParameterSize
        {
            get { return _ParameterSize; }
            set { _ParameterSize = value; }
        }

        #endregion

        #region << Constructors >>
        /// <summary>
        /// Default constructor.
        /// </summary>
        public Parameter()
        {
        }
        #endregion
    }
    #endregion

    #region [Enums and structs]
    /// <summary>
    /// Critical is set to 1, so the members are 1, 2 and 3, and the default value 0 matches none of
    /// them.
    /// </summary>
    public enum EventImportance
    {

        /// <summary>
        /// Event Type is critical
        /// </summary>
        Critical = 1,
        /// <summary>
        /// Event Type is Informational
        /// </summary>
        Information,
        /// <summary>
        /// Event Type is a warning
        /// </summary>
        Warning

    }

    /// <summary>
    /// Numbered from 1 in declaration order, so DATA_ERROR is 1 and SECURITY_ERROR is 21; inserting
    /// a member shifts the numbers of all the members after it.
    /// </summary>
    public enum DORVERIOEvent
    {
        DATA_ERROR = 1,
        FILE_ACCESS_ERROR,
        REGISTRY_ACCESS_ERROR,
        STOREDPROCEDURE_EXECUTION_ERROR,
        CONFIGURATION_PARAMETER_ERROR,
        LOG_ERROR_UNKNOWN,
        SYSTEM_CONFIG_MISSING_ARGS,
        SYSTEM_INFORMATION,
        SERIALIZE_OPERATION_FAILURE,
        DE_SERIALIZE_OPERATION_FAILURE,
        DIALOG_FAILURE,
        GENERAL_ERROR,
        TREE_ERROR,
        MENU_ERROR,

        CAST_ERROR,
        LOGIN_FAILURE,
        CONTROL_ERROR,

        VALIDATION_FAILURE,

        ASSEMBLY_LOAD_FAILURE,
        ASSEMBLY_CREATEINSTANCE_FAILURE,
        SECURITY_ERROR
    }

   /// <summary>
   /// A struct, so a new StructRetVal array starts with every element's fields null, and
   /// TorveLiaService fills each element in place by index.
   /// </summary>
   public struct StructRetVal
   {
      public string RetKey;
      public string RetValue;
   }
    #endregion

    #endregion
}
