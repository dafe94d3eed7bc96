/*
 * Carries the results of add and update calls, plus an exception type for failed responses. Each
 * response class wraps a list of per-record results. The numbered update-result variants are
 * identical except for the type of error, so choosing the response class chooses how the error
 * object binds. IRWINResponseException adds an optional numeric code and a log ID to a normal
 * exception.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace TorveLia.IRWIN.Models
{
    public class IRWINResponseException : Exception
    {
        /// <summary>
        /// No constructor sets LogId, so it stays 0 until assigned.
        /// </summary>
        public int LogId { get; set; }

        public int? Code { get; set; }

        /// <summary>
        /// Leaves Code null and uses the default Exception message.
        /// </summary>
        public IRWINResponseException() { }

        public IRWINResponseException(string message, int? code = null) : base(message)
        {
            Code = code;
        }

        /// <summary>
        /// Keeps the causing exception as InnerException alongside the optional code.
        /// </summary>
        public IRWINResponseException(string message, Exception inner, int? code = null) : base(message, inner)
        {
            Code = code;
        }
    }

    public class IRWINResult
    {
        public long objectId { get; set; }
        public bool success { get; set; }

        public IRWINError error { get; set; }
    }

    public class IRWINUpdateResponse
    {
        public List<IRWINUpdateResult> updateResults { get; set; }
    }

    public class IRWINUpdateResponse1
    {
        public List<IRWINUpdateResult1> updateResults { get; set; }
    }

    public class IRWINUpdateResponse2
    {
        public List<IRWINUpdateResult2> updateResults { get; set; }
    }

    /// <summary>
    /// GlobalID and IrwinRID are Guid?: a GUID string parses, a null leaves null, and any other
    /// string fails deserialization.
    /// </summary>
    public class IRWINUpdateResult
    {
        public int LogId { get; set; }
        public long objectId { get; set; }
        public Guid? GlobalID { get; set; }
        public Guid? IrwinRID { get; set; }
        /// <summary>
        /// success is a non-nullable bool, so a result with no success key reads as false, the same
        /// as a reported failure.
        /// </summary>
        public bool success { get; set; }

        public IRWINError error { get; set; }

        public IRWINAttribute attributes { get; set; }

        /// <summary>
        /// conflicts stays null rather than becoming an empty array when the key is absent.
        /// </summary>
        public IRWINConflictResult[] conflicts { get; set; }
    }

    public class IRWINUpdateResult1
    {
        public int LogId { get; set; }
        public long objectId { get; set; }
        public Guid? GlobalID { get; set; }
        public Guid? IrwinRID { get; set; }
        public bool success { get; set; }

        public IRWINError1 error { get; set; }

        public IRWINAttribute attributes { get; set; }

        public IRWINConflictResult[] conflicts { get; set; }
    }

    public class IRWINUpdateResult2
    {
        public int LogId { get; set; }
        public long objectId { get; set; }
        public Guid? GlobalID { get; set; }
        public Guid? IrwinRID { get; set; }
        public bool success { get; set; }

        public IRWINError2 error { get; set; }

        public IRWINAttribute attributes { get; set; }

        public IRWINConflictResult[] conflicts { get; set; }
    }

    public class IRWINAddResponse
    {
        public List<IRWINAddResult> addResults { get; set; }
    }

    public class IRWINAddResponse1
    {
        public List<IRWINAddResult1> addResults { get; set; }
    }

    public class IRWINAddResponse2
    {
        public List<IRWINAddResult2> addResults { get; set; }
    }


}
