/*
 * Runs stored procedures against MySQL through MySqlConnector and returns either every result set
 * as a DataSet (or its XML) or the values of output parameters. Each public call looks up two
 * things in the XML file at the static ConfigFileLocation: the procedure name at
 * /ConfigRoot/{class}/{command}, and a connection-string key at
 * /ConfigRoot/{class}/CONNECTIONSTRING. It then opens its own connection, binds the parameters and
 * sends DBNull for each input the caller left out. The connection is closed in a finally block.
 * ConfigFileLocation is shared by all instances and must be set before the first lookup, and
 * failures are logged through LogWSException and rethrown.
 */
using System;
using System.Configuration;
using System.Diagnostics.CodeAnalysis;
using System.Web;
using System.Data;
using SqlConnection = MySqlConnector.MySqlConnection;
using SqlCommand = MySqlConnector.MySqlCommand;
using SqlParameter = MySqlConnector.MySqlParameter;
using SqlDataAdapter = MySqlConnector.MySqlDataAdapter;
using System.Xml;

using SelraLin;

namespace PELRENIX
{
    public class TorveLiaService
    {
        /// <summary>
        /// Static, so one value serves every instance; GetStoredProc loads the file at this path on
        /// each lookup, so it must be set before any data call.
        /// </summary>
        public static string ConfigFileLocation;

        public static void ConfigureConfigFileLocation(string applicationPath)
        {

            // Plain concatenation, not Path.Combine, so applicationPath needs its trailing
            // separator: "C:\site\" gives "C:\site\bin\configFile.config", while "C:\site" would
            // give "C:\sitebin\configFile.config".
            ConfigFileLocation = applicationPath + @"bin\configFile.config";
        }

        public TorveLiaService()
        {
            // Fills the path only when nothing has set it yet and a request is in progress;
            // outside a web request the field is left as it was, so ConfigureConfigFileLocation
            // has to be called first there.
            if (String.IsNullOrWhiteSpace(ConfigFileLocation) && HttpContext.Current != null && HttpContext.Current.Request != null)
            {
                ConfigFileLocation = HttpContext.Current.Request.PhysicalApplicationPath + @"bin\configFile.config";
            }

        }
        

        /// <summary>
        /// Returns each result set the procedure produces as one table of the DataSet. Each
        /// Parameter is copied into a MySqlParameter in array order, and param is enumerated
        /// directly, so it must not be null. ParameterSize is not applied here.
        /// </summary>
        public DataSet GetData(string sCommand, string sClassName, Parameter[] param)
        {
            SqlConnection objConn = null;
            try
            {

                string sProcName = GetStoredProc(sCommand, sClassName);
                // The connection is resolved in two steps: the config file gives an entry name,
                // and that name indexes ConfigurationManager.ConnectionStrings.
                string sConn = GetStoredProc("CONNECTIONSTRING", sClassName);

                objConn = new SqlConnection(ConfigurationManager.ConnectionStrings[sConn].ConnectionString);
                objConn.Open();

                SqlCommand objCmd = new SqlCommand(sProcName, objConn);
                objCmd.CommandType = CommandType.StoredProcedure;

                foreach (Parameter p in param)
                {
                    SqlParameter objParameter = objCmd.CreateParameter();
                    objParameter.Direction = p.ParamDirection;
                    objParameter.ParameterName = p.ParameterName;
                    objParameter.DbType = p.ParameterType;
                    objParameter.Value = p.ParameterValue;
                    objCmd.Parameters.Add(objParameter);
                }
                // Runs after the caller's parameters are added, because it only adds names not yet
                // in the collection. It needs the connection already open to derive the
                // procedure's parameters.
                AddLeftOutParameters(objCmd);

                // The timeout is in seconds, so 3600 lets a procedure run for up to an hour.
                objCmd.CommandTimeout = 3600;

                DataSet ds = new DataSet();
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = objCmd;
                // The adapter uses the connection that is already open and leaves it open; the
                // finally block is what closes it.
                da.Fill(ds);

                return ds;
            }
            catch (DataException dexc)
            {
                LogWSException.LogToFile(dexc, System.Web.HttpContext.Current?.Request);
                throw dexc;


            }
            catch (Exception exc)
            {
                LogWSException.LogToFile(exc, System.Web.HttpContext.Current?.Request);
                throw exc;

            }
            finally
            {
                // objConn is still null when the failure comes before the connection is created,
                // for example when a config lookup throws.
                if (objConn != null)
                    objConn.Close();

            }

        }


        /// <summary>
        /// Serializes the DataSet from GetData with GetXml, so the XML has one element group per
        /// table and row returned.
        /// </summary>
        public string GetXMLData(string sCommand, string sClassName, Parameter[] param)
        {
            DataSet ds = GetData(sCommand, sClassName, param);
            return ds.GetXml();

        }

        /// <summary>
        /// Returns the trimmed text of /ConfigRoot/{sClassName}/{sCommand}, loading the file again
        /// on each call. VerifyNCName throws for any argument that is not a valid XML name, such as
        /// one containing '/' or a space, so neither argument can add XPath steps. If no element
        /// matches, SelectSingleNode returns null and reading InnerText throws. Every exception is
        /// logged and rethrown unchanged by the bare throw.
        /// </summary>
        private string GetStoredProc(string sCommand, string sClassName)
        {

            try
            {
                string sProcName;
                string sXpath = "//ConfigRoot/" + XmlConvert.VerifyNCName(sClassName) + "/" + XmlConvert.VerifyNCName(sCommand);
                XmlDocument doc = new XmlDocument();
                doc.Load(ConfigFileLocation);

                System.Xml.XmlNode objNode = doc.SelectSingleNode(sXpath);
                sProcName = objNode.InnerText.Trim();

                return sProcName;
            }
            catch (System.Xml.XPath.XPathException xpath_exc)
            {
                LogWSException.LogToFile(xpath_exc, System.Web.HttpContext.Current?.Request);
                throw;

            }
            catch (Exception exc)
            {
                LogWSException.LogToFile(exc, System.Web.HttpContext.Current?.Request);
                throw;

            }

        }



        /// <summary>
        /// Sends DBNull for each input parameter of the procedure that the command leaves out, as
        /// SQL Server's parameter defaults did; MySqlConnector keeps the procedure's parameters cached.
        /// </summary>
        private static void AddLeftOutParameters(SqlCommand objCmd)
        {
            // A separate command on the same open connection is used, so that deriving the
            // procedure's parameters fills objProc's collection and leaves objCmd's alone.
            SqlCommand objProc = new SqlCommand(objCmd.CommandText, objCmd.Connection);
            objProc.CommandType = CommandType.StoredProcedure;
            MySqlConnector.MySqlCommandBuilder.DeriveParameters(objProc);
            // Only Input parameters are filled in. Output and input-output parameters the caller
            // omitted are not added.
            foreach (SqlParameter sp in objProc.Parameters)
                if (sp.Direction == ParameterDirection.Input && !objCmd.Parameters.Contains(sp.ParameterName))
                    objCmd.Parameters.AddWithValue(sp.ParameterName, DBNull.Value);
        }

        /// <summary>
        /// Executes the procedure without reading rows and returns one StructRetVal per Output
        /// parameter, keyed by its name and holding its value as text. A ParameterSize above zero
        /// sets that size on the parameter; zero leaves the provider's default.
        /// </summary>
        public StructRetVal[] UpdateData(string sCommand, string sClassName, Parameter[] param)
        {

            SqlConnection objConn = null;
            try
            {
                // Counts Output direction only, so InputOutput parameters are bound but not
                // returned; this count sizes the result array.
                int iOutputCount = 0;

                string sProcName = GetStoredProc(sCommand, sClassName);
                string sConn = GetStoredProc("CONNECTIONSTRING", sClassName);

                objConn = new SqlConnection(ConfigurationManager.ConnectionStrings[sConn].ConnectionString);
                objConn.Open();

                SqlCommand objCmd = new SqlCommand(sProcName, objConn);
                objCmd.CommandType = CommandType.StoredProcedure;

                foreach (Parameter p in param)
                {
                    SqlParameter objParameter = objCmd.CreateParameter();
                    objParameter.Direction = p.ParamDirection;
                    objParameter.ParameterName = p.ParameterName;
                    objParameter.DbType = p.ParameterType;
                    objParameter.Value = p.ParameterValue;
                    if (p.ParameterSize > 0)
                    {
                        objParameter.Size = p.ParameterSize;
                    }
                    if (p.ParamDirection == ParameterDirection.Output)
                    {
                        iOutputCount++;
                    }
                    objCmd.Parameters.Add(objParameter);
                   

                }
                AddLeftOutParameters(objCmd);

                objCmd.CommandTimeout = 3600;
                objCmd.ExecuteNonQuery();

                StructRetVal[] sRetVal = new StructRetVal[iOutputCount];
                int i = 0;
                // Walks the parameters in the order they were added. AddLeftOutParameters adds
                // only inputs, so the Output parameters found here are exactly the ones counted.
                // For example, outputs "@Id" then "@Msg" give [{Id, "42"}, {Msg, "ok"}] in that
                // order.
                foreach (SqlParameter sp in objCmd.Parameters)
                {

                    if (sp.Direction == ParameterDirection.Output)
                    {
                        // Replace strips every '@' in the name, not only a leading one.
                        sRetVal[i].RetKey = (sp.ParameterName.Replace("@",""));
                        // A database NULL arrives as DBNull, whose ToString is the empty string.
                        sRetVal[i].RetValue = sp.Value.ToString();
                
                        i++;
                    }

                }

                return sRetVal;

            }
            catch (DataException dexc)
            {
                LogWSException.LogToFile(dexc, System.Web.HttpContext.Current?.Request);
                throw dexc;


            }
            catch (Exception exc)
            {
                LogWSException.LogToFile(exc, System.Web.HttpContext.Current?.Request);
                throw exc;

            }
            finally
            {
                if (objConn != null)
                    objConn.Close();

            }

        }

      /// <summary>
      /// Inserts a file through the procedure configured under PersonFile/INSERT and returns its
      /// two outputs. FolderID is bound only when folderID is not null; otherwise
      /// AddLeftOutParameters sends DBNull for it if the procedure declares it.
      /// </summary>
      public StructRetVal[] UploadFile(string fileName, byte[] fileContents, string mimeType, string folderID, int personID, int userID)
      {

         SqlConnection objConn = null;
         try
         {
            // Fixed at two to match the two Output parameters added below.
            int iOutputCount = 2;

            string sProcName = GetStoredProc("INSERT", "PersonFile");
            string sConn = GetStoredProc("CONNECTIONSTRING", "PersonFile");

            objConn = new SqlConnection(ConfigurationManager.ConnectionStrings[sConn].ConnectionString);
            objConn.Open();

            SqlCommand objCmd = new SqlCommand(sProcName, objConn);
            objCmd.CommandType = CommandType.StoredProcedure;

            SqlParameter fileNameParam = new SqlParameter();
            fileNameParam.DbType = DbType.AnsiString;
            fileNameParam.ParameterName = "@FileName";
            fileNameParam.Direction = ParameterDirection.Input;
            fileNameParam.Value = fileName;

            SqlParameter fileContentsParam = new SqlParameter();
            fileContentsParam.DbType = DbType.Binary;
            fileContentsParam.ParameterName = "@FileContents";
            fileContentsParam.Direction = ParameterDirection.Input;
            fileContentsParam.Value = fileContents;

            SqlParameter mimeTypeParam = new SqlParameter();
            mimeTypeParam.DbType = DbType.AnsiString;
            mimeTypeParam.ParameterName = "@MimeType";
            mimeTypeParam.Direction = ParameterDirection.Input;
            mimeTypeParam.Value = mimeType;

            if (folderID != null)
            {
               SqlParameter folderIDParam = new SqlParameter();
               folderIDParam.DbType = DbType.Int32;
               folderIDParam.ParameterName = "@FolderID";
               folderIDParam.Direction = ParameterDirection.Input;
               folderIDParam.Value = folderID;
               objCmd.Parameters.Add(folderIDParam);
            }

            SqlParameter personIDParam = new SqlParameter();
            personIDParam.DbType = DbType.Int32;
            personIDParam.ParameterName = "@PersonID";
            personIDParam.Direction = ParameterDirection.Input;
            personIDParam.Value = personID;

            SqlParameter userIDParam = new SqlParameter();
            userIDParam.DbType = DbType.Int32;
            userIDParam.ParameterName = "@UserID";
            userIDParam.Direction = ParameterDirection.Input;
            userIDParam.Value = userID;

            SqlParameter RetValueParam = new SqlParameter();
            RetValueParam.DbType = DbType.Int32;
            RetValueParam.ParameterName = "@RetValue";
            RetValueParam.Direction = ParameterDirection.Output;
            RetValueParam.Value = 0;

            SqlParameter RetMsgParam = new SqlParameter();
            // The size matches the procedure's RetMessage, so the message comes back whole.
            RetMsgParam.DbType = DbType.AnsiString;
            RetMsgParam.Size = 4000;
            RetMsgParam.ParameterName = "@RetMessage";
            RetMsgParam.Direction = ParameterDirection.Output;
            RetMsgParam.Value = string.Empty;

            objCmd.Parameters.Add(fileNameParam);
            objCmd.Parameters.Add(fileContentsParam);
            objCmd.Parameters.Add(mimeTypeParam);
            objCmd.Parameters.Add(personIDParam);
            objCmd.Parameters.Add(userIDParam);
            // The order of these Add calls sets the result order: RetValue comes back as element 0
            // and RetMessage as element 1.
            objCmd.Parameters.Add(RetValueParam);
            objCmd.Parameters.Add(RetMsgParam);

            AddLeftOutParameters(objCmd);
            objCmd.CommandTimeout = 3600;
            objCmd.ExecuteNonQuery();

            StructRetVal[] sRetVal = new StructRetVal[iOutputCount];
            int i = 0;
            foreach (SqlParameter sp in objCmd.Parameters)
            {

               if (sp.Direction == ParameterDirection.Output)
               {
                  sRetVal[i].RetKey = (sp.ParameterName.Replace("@", ""));
                  sRetVal[i].RetValue = sp.Value.ToString();

                  i++;
               }

            }

            return sRetVal;

         }
         catch (DataException dexc)
         {
            LogWSException.LogToFile(dexc, System.Web.HttpContext.Current?.Request);
            throw dexc;


         }
         catch (Exception exc)
         {
            LogWSException.LogToFile(exc, System.Web.HttpContext.Current?.Request);
            throw exc;

         }
         finally
         {
            if (objConn != null)
               objConn.Close();

         }

      }

   }

}
