/*
 * Models the configured endpoints for the ordering system and loads, saves, activates, deactivates
 * and deletes them through PassData calls against the ROSSConnections source.
 * LoadAvailableConnections builds one object per returned row, and each instance method then sends
 * that object's ConnectionId as @connectionId. Save and Delete append @RetValue and @RetMessage
 * outputs through AddReturnParameters and judge the outcome from PassData.ErrorCode and
 * ErrorMessage. MakeActive and MakeInactive read no result and simply set the in-memory IsActive
 * flag after their call. ProtocolType maps the stored protocol code to a SecurityProtocolType for
 * the caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Net;
using LORNEVO;
using SelraLin;

namespace TorveLia
{
    /// <summary>
    /// One endpoint for the ordering system, with its client certificate serial and TLS or SSL
    /// version. Sequence orders the failover attempts.
    /// </summary>
    public class RossConnection
    {
        public int ConnectionId { get; set; }
        public int Sequence { get; set; }
        public string Uri { get; set; }
        /// <summary>
        /// Only the serial text is held; no certificate is loaded in this class.
        /// </summary>
        public string CertificateSerial { get; set; }
        /// <summary>
        /// The raw stored code, read by ProtocolType and written back unchanged by Save.
        /// </summary>
        public string ProtocolCode { get; set; }
        public bool IsActive { get; set; }

        /// <summary>
        /// Null for any unrecognized or blank code, leaving the choice of protocol to the caller.
        /// The match is exact and case sensitive.
        /// </summary>
        public SecurityProtocolType? ProtocolType
        {
            get
            {
                // Example: "TLS1.2" yields Tls12, while "tls1.2" or "TLS 1.2" fall to the default
                // and yield null.
                switch (ProtocolCode)
                {
                    case "SSL3":
                        return SecurityProtocolType.Ssl3;
                    case "TLS1":
                        return SecurityProtocolType.Tls;
                    case "TLS1.1":
                        return SecurityProtocolType.Tls11;
                    case "TLS1.2":
                        return SecurityProtocolType.Tls12;
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// Rows from every returned table are collected, in the order the data layer gives them; no
        /// sort by Sequence is done here. Null columns make Convert throw.
        /// </summary>
        public static List<RossConnection> LoadAvailableConnections()
        {
            var connections = new List<RossConnection>();

            PassData pd = new PassData();

            // No IsActive filtering is done in this method, so any inactive rows the data layer
            // returns are included with IsActive false.
            var dataSet = pd.GetData("FETCHALL", "ROSSConnections", new List<Parameter>());

            foreach (DataTable dataTable in dataSet.Tables)
            {
                foreach (DataRow dataRow in dataTable.Rows)
                {
                    var connection = new RossConnection();
                    connection.ConnectionId = Convert.ToInt32(dataRow["ConnectionID"]);
                    // String columns use ToString, so a null value becomes an empty string instead
                    // of throwing; a null SecurityProtocol therefore makes ProtocolType return
                    // null.
                    connection.CertificateSerial = dataRow["CertificateSerial"].ToString();
                    connection.ProtocolCode = dataRow["SecurityProtocol"].ToString();
                    connection.Sequence = Convert.ToInt32(dataRow["Sequence"]);
                    connection.Uri = dataRow["Uri"].ToString();
                    connection.IsActive = Convert.ToBoolean(dataRow["IsActive"]);
                    connections.Add(connection);
                }
            }

            return connections;
        }

        public void MakeInactive()
        {
            // Skips the call when already inactive. The in-memory IsActive flag is cleared
            // afterwards, so a later Save on this object keeps the connection inactive.
            if (this.IsActive)
            {
                // Each method creates its own PassData, so the ErrorCode and ErrorMessage read
                // afterwards belong only to that call.
                PassData pd = new PassData();
                List<Parameter> myParams = new List<Parameter>();
                Parameter myParam = null;

                myParam = new Parameter();
                myParam.ParamDirection = ParameterDirection.Input;
                myParam.ParameterName = "@connectionId";
                myParam.ParameterType = DbType.Int32;
                // Parameter values are carried as strings, so the integer id is formatted with
                // ToString.
                myParam.ParameterValue = this.ConnectionId.ToString();
                myParams.Add(myParam);

                pd.UpdateData("MARKINACTIVE", "ROSSConnections", myParams);
                this.IsActive = false;
            }
        }

        public void MakeActive()
        {
            // Mirrors MakeInactive: the call is skipped when already active, and IsActive is set
            // to true after MARKACTIVE without reading any result code.
            if (!this.IsActive)
            {
                PassData pd = new PassData();
                List<Parameter> myParams = new List<Parameter>();
                Parameter myParam = null;

                myParam = new Parameter();
                myParam.ParamDirection = ParameterDirection.Input;
                myParam.ParameterName = "@connectionId";
                myParam.ParameterType = DbType.Int32;
                myParam.ParameterValue = this.ConnectionId.ToString();
                myParams.Add(myParam);

                pd.UpdateData("MARKACTIVE", "ROSSConnections", myParams);
                this.IsActive = true;
            }
        }

        /// <summary>
        /// Runs whatever IsActive says and sends only the id plus the return outputs. It throws
        /// with ErrorMessage on any code other than 1 and changes none of this object's fields
        /// either way.
        /// </summary>
        public void Delete()
        {
            PassData pd = new PassData();
            List<Parameter> myParams = new List<Parameter>();
            Parameter myParam = null;

            myParam = new Parameter();
            myParam.ParamDirection = ParameterDirection.Input;
            myParam.ParameterName = "@connectionId";
            myParam.ParameterType = DbType.Int32;
            myParam.ParameterValue = this.ConnectionId.ToString();
            myParams.Add(myParam);

            AddReturnParameters(myParams);

            pd.UpdateData("DELETE", "ROSSConnections", myParams);

            // Delete requires a return value of exactly 1. Save treats only -1 as failure.
            if (pd.ErrorCode != 1)
            {
                throw new Exception(pd.ErrorMessage);
            }
        }

        /// <summary>
        /// Sends every field in one UPDATE call with the return outputs added last. It throws only
        /// when ErrorCode is -1, so any other value, including 0, is taken as the row id.
        /// </summary>
        public void Save()
        {
            PassData pd = new PassData();
            List<Parameter> myParams = new List<Parameter>();
            Parameter myParam = null;

            // Update and Insert
            myParam = new Parameter();
            myParam.ParamDirection = ParameterDirection.Input;
            myParam.ParameterName = "@connectionId";
            myParam.ParameterType = DbType.Int32;
            myParam.ParameterValue = this.ConnectionId.ToString();
            myParams.Add(myParam);

            myParam = new Parameter();
            myParam.ParamDirection = ParameterDirection.Input;
            myParam.ParameterName = "@rossUri";
            myParam.ParameterType = DbType.String;
            myParam.ParameterValue = this.Uri;
            myParams.Add(myParam);

            myParam = new Parameter();
            myParam.ParamDirection = ParameterDirection.Input;
            myParam.ParameterName = "@certificateSerial";
            myParam.ParameterType = DbType.String;
            myParam.ParameterValue = this.CertificateSerial;
            myParams.Add(myParam);

            myParam = new Parameter();
            myParam.ParamDirection = ParameterDirection.Input;
            myParam.ParameterName = "@securityProtocol";
            myParam.ParameterType = DbType.String;
            myParam.ParameterValue = this.ProtocolCode;
            myParams.Add(myParam);

            myParam = new Parameter();
            myParam.ParamDirection = ParameterDirection.Input;
            myParam.ParameterName = "@sequence";
            myParam.ParameterType = DbType.Int32;
            myParam.ParameterValue = this.Sequence.ToString();
            myParams.Add(myParam);

            // Just Update
            myParam = new Parameter();
            myParam.ParamDirection = ParameterDirection.Input;
            myParam.ParameterName = "@isActive";
            myParam.ParameterType = DbType.Boolean;
            // Formatted as "True" or "False" because Parameter values are strings.
            myParam.ParameterValue = this.IsActive.ToString();
            myParams.Add(myParam);

            AddReturnParameters(myParams);

            pd.UpdateData("UPDATE", "ROSSConnections", myParams);

            if (pd.ErrorCode == -1)
            {
                throw new Exception(pd.ErrorMessage);
            }
            // The return value becomes the id, so after an insert this object holds the new key
            // for later calls.
            this.ConnectionId = pd.ErrorCode;
        }

        private void AddReturnParameters(List<Parameter> parameters)
        {

            Parameter retValueParam = new Parameter();
            retValueParam.ParamDirection = ParameterDirection.Output;
            retValueParam.ParameterName = "@RetValue";
            retValueParam.ParameterType = DbType.String;
            retValueParam.ParameterValue = "0";
            parameters.Add(retValueParam);

            Parameter retMessageParam = new Parameter();
            retMessageParam.ParamDirection = ParameterDirection.Output;
            retMessageParam.ParameterName = "@RetMessage";
            retMessageParam.ParameterType = DbType.String;
            retMessageParam.ParameterValue = "";
            parameters.Add(retMessageParam);
        }
    }
}
