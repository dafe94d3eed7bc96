/*
 * Exposes typed read and write operations over a set of named data classes, each one reached by
 * handing a class name and a parameter list to a PassData instance. Every public method builds its
 * own list of Parameter objects through CreateParameter, adding optional parameters only when a
 * value is supplied, and then calls one of four private helpers. Reads go through
 * FetchDataRowCollection with the "FETCH" verb, and FetchDataRow narrows that result to its first
 * row. Writes go through UpdateData or DeleteData with the "UPDATE" or "DELETE" verb, and both
 * helpers throw when PassData reports error code -1. The two log writers drop credential-like keys
 * from their key/value payloads and store the rest as JSON.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using TorveLia.IRWIN.Models;
using LORNEVO;
using SelraLin;
using Newtonsoft.Json;
using System.Runtime.Caching;

namespace TorveLia.IRWIN.Services
{
    /// <summary>
    /// Holds no fields, and each helper call creates its own PassData, so no state carries over
    /// between calls. Most public methods are virtual and can be overridden; GetIRWINEnvironment,
    /// GetIRWINCredentials and GetDefaultOrgContactInformation are not.
    /// </summary>
    public class IRWINRepository
    {
        private Parameter CreateParameter(string parameterName, object parameterValue, DbType dbType, ParameterDirection direction = ParameterDirection.Input)
        {
            Parameter result = new Parameter();
            result.ParamDirection = direction;
            result.ParameterName = parameterName;
            result.ParameterType = dbType;
            result.ParameterValue = parameterValue;
            return result;
        }

        #region HF Methods

        /// <summary>
        /// Returns only row 0 of table 0. It returns null when the DataSet is null, has no tables,
        /// or its first table is empty, so callers must null-check. Any further rows or tables are
        /// discarded.
        /// </summary>
        private DataRow FetchDataRow(string className, List<Parameter> parameters)
        {
            DataSet collection = FetchDataRowCollection(className, parameters);

            if (collection != null && collection.Tables.Count > 0 && collection.Tables[0].Rows.Count > 0)
            {
                return collection.Tables[0].Rows[0];
            }
            else
                return null;
        }

        /// <summary>
        /// Passes the result of GetData straight through without checking it, so the public DataSet
        /// getters can hand back whatever PassData produced, including null.
        /// </summary>
        private DataSet FetchDataRowCollection(string className, List<Parameter> parameters)
        {
            PassData data = new PassData();

            return data.GetData("FETCH", className, parameters);
        }

        /// <summary>
        /// PassData signals failure through ErrorCode and ErrorMessage rather than by throwing. A
        /// code of -1 is turned into an exception carrying the message, so any value this method
        /// returns is never -1.
        /// </summary>
        private int UpdateData(string className, List<Parameter> parameters)
        {
            PassData data = new PassData();
            data.UpdateData("UPDATE", className, parameters);
            if (data.ErrorCode == -1) throw new Exception(data.ErrorMessage);
            return data.ErrorCode;
        }

        /// <summary>
        /// Same error handling as UpdateData, but sends the "DELETE" verb through the same
        /// UpdateData entry point of PassData.
        /// </summary>
        private int DeleteData(string className, List<Parameter> parameters)
        {
            PassData data = new PassData();
            data.UpdateData("DELETE", className, parameters);
            if (data.ErrorCode == -1) throw new Exception(data.ErrorMessage);
            return data.ErrorCode;
        }

        #region Human Factors Resources

        /// <summary>
        /// Passes the job name unchecked; a null jobName is sent as a null parameter value rather
        /// than being rejected here.
        /// </summary>
        public virtual DataSet GetHFResources(string jobName)
        {
            var parameters = new List<Parameter>() { CreateParameter("@JobName", jobName, DbType.String, ParameterDirection.Input) };

            return FetchDataRowCollection("HFPersons", parameters);
        }

        #endregion

        #region Human Factors Capabilities

        public virtual DataSet GetHFCapabilities(string jobName)
        {
            var parameters = new List<Parameter>() { CreateParameter("@JobName", jobName, DbType.String, ParameterDirection.Input) };

            return FetchDataRowCollection("HFQuals", parameters);
        }

        #endregion

        #region Human Factors Expired Capabilities
        /// <summary>
        /// Sends no parameters at all. The -1 check below can only be reached with a non-failing
        /// code, because UpdateData throws on -1, so failures arrive here as an exception.
        /// </summary>
        public virtual bool UpdateReplaceFlagExpiredQuals()
        {
            var parameters = new List<Parameter>();

            int updRet = UpdateData("HFUpdateReplaceFlagExpiredQuals", parameters);

            return !(updRet == -1);
        }
        #endregion

        /// <summary>
        /// Returns null when no row matches the user name, as FetchDataRow does for an empty
        /// result.
        /// </summary>
        public virtual DataRow GetHFDashboardAuthorization(string username)
        {
            var parameters = new List<Parameter>() { CreateParameter("@UserName", username, DbType.String, ParameterDirection.Input) };

            return FetchDataRow("HFDashboardAuthorization", parameters);
        }

        #endregion

        #region IRWIN Resources

        /// <summary>
        /// Both ids are sent as text with DbType.Int32. Only the first matching row is returned, or
        /// null if none.
        /// </summary>
        public virtual DataRow GetIRWINResource(int personId, int userId)
        {
            var parameters = new List<Parameter>() { CreateParameter("@PersonID", personId.ToString(), DbType.Int32, ParameterDirection.Input), CreateParameter("@UserID", userId.ToString(), DbType.Int32, ParameterDirection.Input) };

            return FetchDataRow("IRWINResource", parameters);
        }

        public virtual bool UpdateIRWINPersonUpdateDate(int personId, Guid? globalId, IRWINAction irwinAction, int? IsQuarantined = 0)
        {
            // @UpdatedDate is a string joined from the current culture's short date and short time
            // patterns of local time, tagged DbType.DateTime. DateTime.Now is read twice, once for
            // each half of the string.
            var parameters = new List<Parameter>() { CreateParameter("@PersonID", personId.ToString(), DbType.Int32, ParameterDirection.Input), CreateParameter("@UpdatedDate", DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString(), DbType.DateTime, ParameterDirection.Input) };
            if (globalId.HasValue && globalId != Guid.Empty)
            {
                parameters.Add(CreateParameter("@GlobalID", globalId.ToString(), DbType.String, ParameterDirection.Input));
            }

            // The enum is sent by its name text, for example the member name rather than its
            // numeric value.
            parameters.Add(CreateParameter("@IrwinAction", irwinAction.ToString(), DbType.String, ParameterDirection.Input));
            if (IsQuarantined.HasValue)
                parameters.Add(CreateParameter("@isQuarantined", IsQuarantined.ToString(), DbType.Int32, ParameterDirection.Input));

            int updRet = UpdateData("IRWINResource", parameters);

            return !(updRet == -1);
        }
        #endregion

        #region IRWIN Capabilities

        /// <summary>
        /// Either filter can be omitted. With both null the fetch runs with an empty parameter
        /// list, and the full DataSet is returned as-is.
        /// </summary>
        public virtual DataSet GetIRWINCapabilities(int? personId, int? qualificationId)
        {
            var parameters = new List<Parameter>();
            if (personId.HasValue)
            {
                parameters.Add(CreateParameter("@PersonID", personId.ToString(), DbType.Int32, ParameterDirection.Input));
            }
            if (qualificationId.HasValue)
            {
                parameters.Add(CreateParameter("@QualificationID", qualificationId.ToString(), DbType.Int32, ParameterDirection.Input));
            }

            return FetchDataRowCollection("IRWINQualification", parameters);
        }

        /// <summary>
        /// With a null id no parameter is sent, and the first row of whatever the unfiltered fetch
        /// returns is used.
        /// </summary>
        public virtual DataRow GetIRWINCapability(int? qualificationId)
        {
            var parameters = new List<Parameter>();
            if (qualificationId.HasValue)
            {
                parameters.Add(CreateParameter("@QualificationID", qualificationId.ToString(), DbType.Int32, ParameterDirection.Input));
            }

            return FetchDataRow("IRWINQualification", parameters);
        }

        public virtual bool UpdateIRWINQualificationUpdateDate(int qualificationId, IRWINAction action, Guid? globalId)
        {
            // Unlike UpdateIRWINPersonUpdateDate, the action enum is boxed and passed as an object
            // rather than converted with ToString, although the parameter is still tagged
            // DbType.String. @UpdatedDate uses the same culture-formatted local time text.
            var parameters = new List<Parameter>() { CreateParameter("@QualificationID", qualificationId.ToString(), DbType.Int32, ParameterDirection.Input), CreateParameter("@UpdatedDate", DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString(), DbType.DateTime, ParameterDirection.Input), CreateParameter("@IrwinAction", (object)action, DbType.String, ParameterDirection.Input) };
            if (globalId.HasValue && globalId != Guid.Empty)
            {
                parameters.Add(CreateParameter("@GlobalID", globalId.ToString(), DbType.String, ParameterDirection.Input));
            }

            int updRet = UpdateData("IRWINQualification", parameters);

            return !(updRet == -1);
        }
        #endregion

        #region IRWIN Job

        public virtual bool UpdateIRWINJobGlobalId(int jobId, Guid? globalId)
        {
            var parameters = new List<Parameter>() { CreateParameter("@JobId", jobId.ToString(), DbType.Int32, ParameterDirection.Input), CreateParameter("@GlobalID", globalId.ToString(), DbType.String, ParameterDirection.Input) };

            int updRet = UpdateData("IRWINJob", parameters);
            return !(updRet == -1);
        }
        #endregion

        #region HFJob

        /// <summary>
        /// Both values are passed as given, so a null jobCode or globalId becomes a null parameter
        /// value.
        /// </summary>
        public virtual bool UpdateHFJobGlobalId(string jobCode, string globalId)
        {
            var parameters = new List<Parameter>() { CreateParameter("@JobCode", jobCode, DbType.String, ParameterDirection.Input), CreateParameter("@GlobalID", globalId, DbType.String, ParameterDirection.Input) };

            int updRet = UpdateData("HFJobs", parameters);
            return !(updRet == -1);
        }
        #endregion

        #region IRWIN Experiences

        /// <summary>
        /// Takes no filter and returns the full result of the fetch.
        /// </summary>
        public virtual DataSet GetIRWINExperiencePersons()
        {
            return FetchDataRowCollection("IRWINExperiencePersonsToImport", new List<Parameter>());
        }

        /// <summary>
        /// The two dates are passed as DateTime objects, not as formatted text like the update-date
        /// methods use.
        /// </summary>
        public virtual DataSet GetIRWINExperienceResults(DateTime startDate, DateTime endDate)
        {
            return FetchDataRowCollection("ImportExperienceResults", new List<Parameter>() { CreateParameter("@StartDate", startDate, DbType.DateTime, ParameterDirection.Input), CreateParameter("@EndDate", endDate, DbType.DateTime, ParameterDirection.Input) });
        }

        /// <summary>
        /// Shares the class name "IRWINExperiencePersonsToImport" with the fetch above, and the
        /// verb alone separates reading the list from stamping one person's import date.
        /// </summary>
        public virtual bool UpdatePersonLastImportExperienceDate(int personId, DateTime importDate)
        {
            var parameters = new List<Parameter>() { CreateParameter("@PersonID", personId.ToString(), DbType.Int32, ParameterDirection.Input), CreateParameter("@ImportDate", importDate, DbType.DateTime, ParameterDirection.Input) };

            int updRet = UpdateData("IRWINExperiencePersonsToImport", parameters);

            return !(updRet == -1);
        }
        public virtual int InsertImportExperienceResult(int personId, int jobId, System.Guid irwinId, System.Guid irwinEId, DateTime importDate, string result, bool success)
        {
            var parameters = new List<Parameter>() { CreateParameter("@PersonID", personId, DbType.Int32, ParameterDirection.Input), CreateParameter("@JobID", jobId, DbType.Int32, ParameterDirection.Input), CreateParameter("@IRWINID", irwinId, DbType.Guid, ParameterDirection.Input), CreateParameter("@IRWINEID", irwinEId, DbType.Guid, ParameterDirection.Input), CreateParameter("@ImportDate", importDate, DbType.DateTime, ParameterDirection.Input), CreateParameter("@Result", result, DbType.String, ParameterDirection.Input), CreateParameter("@Success", success, DbType.Boolean, ParameterDirection.Input) };
            parameters.Add(CreateParameter("@RetValue", 0, DbType.Int32, ParameterDirection.Output));
            parameters.Add(CreateParameter("@RetMessage", "", DbType.String, ParameterDirection.Output));

            int updRet = UpdateData("ImportExperienceResults", parameters);
            return updRet;
        }
        #endregion

        #region IRWIN Log

        /// <summary>
        /// Payload must be non-null, because Where is called on it directly. Every key must also be
        /// non-null, since ToLower is called on each one.
        /// </summary>
        public virtual int InsertLog(int? userId, int? idForLog, Guid? globalId, string areaName, string actionType, string url, List<KeyValuePair<string, string>> payload, string exception = null, string stackTrace = null, int? code = null)
        {
            //customize if we need to exclude some key-values pairs from the payload (like username & password)
            string[] invalidKeys = new string[] { "username", "password", "token" };

            // The key match ignores case. For example, [("UserName","a"), ("jobId","5")] keeps
            // only jobId, and JsonConvert then writes [{"Key":"jobId","Value":"5"}].
            payload = payload.Where(p => !invalidKeys.Contains(p.Key.ToLower())).ToList();
            string data = JsonConvert.SerializeObject(payload);

            // @Code is always added, even when code is null. The optional values below are
            // appended only when present.
            List<Parameter> parameters = new List<Parameter>() { CreateParameter("@IRWINArea", areaName, DbType.String, ParameterDirection.Input), CreateParameter("@IRWINAction", actionType, DbType.String, ParameterDirection.Input), CreateParameter("@Url", url, DbType.String, ParameterDirection.Input), CreateParameter("@Payload", data, DbType.String, ParameterDirection.Input), CreateParameter("@Code", code, DbType.Int32, ParameterDirection.Input) };
            if (globalId.HasValue)
            {
                parameters.Add(CreateParameter("@GlobalID", globalId.ToString(), DbType.String, ParameterDirection.Input));
            }
            if (userId.HasValue)
            {
                parameters.Add(CreateParameter("@UserID", userId.ToString(), DbType.Int32, ParameterDirection.Input));
            }
            // Whitespace-only exception or stack trace text counts as missing, so the parameter is
            // left out rather than stored blank.
            if (!string.IsNullOrWhiteSpace(exception))
            {
                parameters.Add(CreateParameter("@Exception", exception, DbType.String, ParameterDirection.Input));
            }
            if (!string.IsNullOrWhiteSpace(stackTrace))
            {
                parameters.Add(CreateParameter("@StackTrace", stackTrace, DbType.String, ParameterDirection.Input));
            }
            if (idForLog.HasValue)
            {
                parameters.Add(CreateParameter("@IdForLog", idForLog.ToString(), DbType.Int32, ParameterDirection.Input));
            }

            parameters.Add(CreateParameter("@RetValue", 0, DbType.Int32, ParameterDirection.Output));
            parameters.Add(CreateParameter("@RetMessage", "", DbType.String, ParameterDirection.Output));

            // Returns the ErrorCode from UpdateData, which can never be -1 because that code
            // throws.
            int updRet = UpdateData("IRWINLog", parameters);
            return updRet;
        }
        #endregion

        #region Pending Request

        /// <summary>
        /// type and area are required, because ToString is called on each and a null would throw
        /// before any data call. Every other argument is optional and is sent only when it has a
        /// value.
        /// </summary>
        public virtual bool InsertPendingRequest(int? userId, string type, string area, int? personId = null, int? qualificationId = null, bool? isQuarantined = null, bool? isValid = null, Guid? parentRID = null, bool? isError = null, int? logId = null, string managerContactInfo = null)
        {
            var parameters = new List<Parameter>();
            if (userId.HasValue)
            {
                parameters.Add(CreateParameter("@UserID", userId.ToString(), DbType.Int32, ParameterDirection.Input));
            }
            parameters.Add(CreateParameter("@RequestType", type.ToString(), DbType.String, ParameterDirection.Input));
            parameters.Add(CreateParameter("@RequestArea", area.ToString(), DbType.String, ParameterDirection.Input));

            if (personId.HasValue)
            {
                parameters.Add(CreateParameter("@PersonID", personId.ToString(), DbType.Int32, ParameterDirection.Input));
            }
            if (qualificationId.HasValue)
            {
                parameters.Add(CreateParameter("@QualificationID", qualificationId.ToString(), DbType.Int32, ParameterDirection.Input));
            }
            // The nullable bools are passed boxed, tagged DbType.Boolean, while the integer ids
            // are passed as text.
            if (isQuarantined.HasValue)
            {
                parameters.Add(CreateParameter("@IsQuarantined", isQuarantined, DbType.Boolean, ParameterDirection.Input));
            }
            if (isValid.HasValue)
            {
                parameters.Add(CreateParameter("@IsValid", isValid, DbType.Boolean, ParameterDirection.Input));
            }
            if (parentRID.HasValue)
            {
                // The parent guid is sent as text under the @ConflictParentIRWINRID name.
                parameters.Add(CreateParameter("@ConflictParentIRWINRID", parentRID.ToString(), DbType.String, ParameterDirection.Input));
            }
            if (isError.HasValue)
            {
                parameters.Add(CreateParameter("@IsError", isError, DbType.Boolean, ParameterDirection.Input));
            }
            if (logId.HasValue)
            {
                parameters.Add(CreateParameter("@LogID", logId.ToString(), DbType.Int32, ParameterDirection.Input));
            }
            // Only null is excluded here. An empty managerContactInfo string is still sent, unlike
            // the whitespace checks used for the log fields.
            if (managerContactInfo != null) parameters.Add(CreateParameter("@ManagerContactInfo", managerContactInfo.ToString(), DbType.String, ParameterDirection.Input));

            int updRet = UpdateData("IRWINPendingRequest", parameters);
            return !(updRet == -1);
        }

        /// <summary>
        /// Every filter is optional. Null and empty type are treated alike, and calling with no
        /// arguments sends an empty parameter list to the "DELETE" operation.
        /// </summary>
        public virtual bool DeletePendingRequest(string type = null, int? personId = null, int? qualificationId = null, int? requestId = null)
        {
            var parameters = new List<Parameter>();
            if (!(type == null || type.Length == 0))
            {
                parameters.Add(CreateParameter("@RequestType", type.ToString(), DbType.String, ParameterDirection.Input));
            }
            if (personId.HasValue)
            {
                parameters.Add(CreateParameter("@PersonID", personId.ToString(), DbType.Int32, ParameterDirection.Input));
            }
            if (qualificationId.HasValue)
            {
                parameters.Add(CreateParameter("@QualificationID", qualificationId.ToString(), DbType.Int32, ParameterDirection.Input));
            }
            if (requestId.HasValue)
            {
                parameters.Add(CreateParameter("@RequestId", requestId.ToString(), DbType.Int32, ParameterDirection.Input));
            }

            int result = DeleteData("IRWINPendingRequest", parameters);
            return !(result == -1);
        }
        #endregion

        #region HF Log

        public virtual int InsertHFLog(int? HFLogID = null, DateTime? startDateTime = null, DateTime? endDateTime = null, int? HFJobID = null, string HFJobName = null, string areaName = null, string actionType = null, int? totalRecords = null, int? totalSuccessRecords = null, int? totalErrorRecords = null, string url = null, List<KeyValuePair<string, string>> payload = null, string exception = null, string stackTrace = null, List<int> logIds = null)
        {
            List<Parameter> parameters = new List<Parameter>() { CreateParameter("@HFJobName", HFJobName, DbType.String, ParameterDirection.Input), CreateParameter("@IRWINArea", areaName, DbType.String, ParameterDirection.Input), CreateParameter("@IRWINAction", actionType, DbType.String, ParameterDirection.Input), CreateParameter("@Url", url, DbType.String, ParameterDirection.Input) };

            // The payload is skipped entirely when it is null or empty. Otherwise it is filtered
            // the same way as in InsertLog, with a case-insensitive removal of username, password
            // and token keys, before being serialized to JSON.
            if (payload != null && payload.Count > 0)
            {
                //customize if we need to exclude some key-values pairs from the payload (like username & password)
                string[] invalidKeys = new string[] { "username", "password", "token" };

                payload = payload.Where(p => !invalidKeys.Contains(p.Key.ToLower())).ToList();
                string data = JsonConvert.SerializeObject(payload);

                parameters.Add(CreateParameter("@Payload", data, DbType.String, ParameterDirection.Input));
            }

            if (HFLogID.HasValue)
            {
                parameters.Add(CreateParameter("@HFLogID", HFLogID.ToString(), DbType.Int32, ParameterDirection.Input));
            }
            if (startDateTime.HasValue)
            {
                parameters.Add(CreateParameter("@StartDateTime", startDateTime, DbType.DateTime, ParameterDirection.Input));
            }
            if (endDateTime.HasValue)
            {
                parameters.Add(CreateParameter("@EndDateTime", endDateTime, DbType.DateTime, ParameterDirection.Input));
            }
            if (HFJobID.HasValue)
            {
                parameters.Add(CreateParameter("@HFJobID", HFJobID.ToString(), DbType.Int32, ParameterDirection.Input));
            }

            if (totalRecords.HasValue)
            {
                parameters.Add(CreateParameter("@TotalRecords", totalRecords.ToString(), DbType.Int32, ParameterDirection.Input));
            }
            if (totalSuccessRecords.HasValue)
            {
                parameters.Add(CreateParameter("@TotalSuccessRecords", totalSuccessRecords.ToString(), DbType.Int32, ParameterDirection.Input));
            }
            if (totalErrorRecords.HasValue)
            {
                parameters.Add(CreateParameter("@TotalErrorRecords", totalErrorRecords.ToString(), DbType.Int32, ParameterDirection.Input));
            }

            if (!string.IsNullOrWhiteSpace(exception))
            {
                parameters.Add(CreateParameter("@Exception", exception, DbType.String, ParameterDirection.Input));
            }
            if (!string.IsNullOrWhiteSpace(stackTrace))
            {
                parameters.Add(CreateParameter("@StackTrace", stackTrace, DbType.String, ParameterDirection.Input));
            }

            // Builds an XML list of log ids. For example, [4, 9] becomes
            // <IRWINLOGS><LOGID>4</LOGID><LOGID>9</LOGID></IRWINLOGS>. The items are integers, so
            // no escaping is needed, and a null or empty list omits @logIdsXMLIn.
            if (logIds != null && logIds.Count > 0)
            {
                StringBuilder strSQL = new StringBuilder();
                strSQL.Append("<IRWINLOGS>");
                foreach (int item in logIds)
                {
                    strSQL.Append("<LOGID>");
                    strSQL.Append(item);
                    strSQL.Append("</LOGID>");
                }
                strSQL.Append("</IRWINLOGS>");
                parameters.Add(CreateParameter("@logIdsXMLIn", strSQL.ToString(), DbType.Xml, ParameterDirection.Input));
            }

            parameters.Add(CreateParameter("@RetValue", 0, DbType.Int32, ParameterDirection.Output));
            parameters.Add(CreateParameter("@RetMessage", "", DbType.String, ParameterDirection.Output));

            // Returns the raw ErrorCode from UpdateData, as InsertLog does, and the output
            // parameters are not read back here.
            int updRet = UpdateData("HFLog", parameters);
            return updRet;
        }

        #endregion

        #region IRWIN Environment Configuration

        /// <summary>
        /// Returns the first matching row, or null when the code matches nothing.
        /// </summary>
        public DataRow GetIRWINEnvironment(string environmentCode)
        {
            var parameters = new List<Parameter>();
            parameters.Add(CreateParameter("@EnvironmentCode", environmentCode, DbType.String, ParameterDirection.Input));
            return FetchDataRow("IRWINEnvironment", parameters);
        }

        #endregion

        #region IRWIN Credentials

        /// <summary>
        /// The environment id is sent as text tagged DbType.Int32. Only the first row is returned,
        /// or null if none.
        /// </summary>
        public DataRow GetIRWINCredentials(int environmentId)
        {
            var parameters = new List<Parameter>();
            parameters.Add(CreateParameter("@EnvironmentID", environmentId.ToString(), DbType.Int32, ParameterDirection.Input));
            return FetchDataRow("IRWINCredentials", parameters);
        }

        /// <summary>
        /// credentials must be non-null. Username, Password and CertificateKey are all tagged
        /// DbType.Binary and passed through as stored on the object, including nulls.
        /// </summary>
        public virtual bool UpdateIRWINCredentials(int environmentId,IRWINCredentials credentials)
        {
            var parameters = new List<Parameter>() { CreateParameter("@EnvironmentID", environmentId.ToString(), DbType.Int32, ParameterDirection.Input), CreateParameter("@Username", credentials.Username, DbType.Binary, ParameterDirection.Input), CreateParameter("@Password", credentials.Password, DbType.Binary, ParameterDirection.Input), CreateParameter("@CertificateKey", credentials.CertificateKey, DbType.Binary, ParameterDirection.Input) };

            int updRet = UpdateData("IRWINCredentials", parameters);
            return !(updRet == -1);

        }

        /// <summary>
        /// Clears credentials by writing nulls for all three fields through the "UPDATE" path
        /// rather than calling DeleteData. A failure therefore throws from UpdateData in the same
        /// way as a normal credential update.
        /// </summary>
        public virtual bool RemoveIRWINCredentials(int environmentId)
        {
            IRWINCredentials credentials = new IRWINCredentials();
            credentials.Username = null;
            credentials.Password = null;
            credentials.CertificateKey = null;
            return UpdateIRWINCredentials(environmentId, credentials);
        }

        #endregion

        #region Default Organization Contact Information
        /// <summary>
        /// Takes no parameters and returns the first row of the fetch, or null when it is empty.
        /// </summary>
        public DataRow GetDefaultOrgContactInformation()
        {
            var parameters = new List<Parameter>();
            return FetchDataRow("DefaultOrgContactInformation", parameters);
        }

        public virtual bool UpdateDefaultOrgContactInformation(string contactName, string contactPhone, string contactEmail)
        {
            var parameters = new List<Parameter>() 
            { 
                CreateParameter("@ContactName", contactName, DbType.String, ParameterDirection.Input), 
                CreateParameter("@ContactPhone", contactPhone, DbType.String, ParameterDirection.Input), 
                CreateParameter("@ContactEmail", contactEmail, DbType.String, ParameterDirection.Input), 
                CreateParameter("@RetValue", 0, DbType.Int32, ParameterDirection.Output), 
                CreateParameter("@RetMessage", "", DbType.String, ParameterDirection.Output) 
            };

            int updRet = UpdateData("DefaultOrgContactInformation", parameters);
            return !(updRet == -1);
        }
        #endregion
    }
}
