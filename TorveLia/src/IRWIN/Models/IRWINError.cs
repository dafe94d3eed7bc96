/*
 * Models the service's error bodies in three shapes that differ only in their description: a list
 * of detailed entries, a single string, or none at all.
 */
using System;
using System.Collections.Generic;

namespace TorveLia.IRWIN.Models
{
    /// <summary>The service's error envelope {"error": {code, message, description}} and its description entries.</summary>
    public class IRWINErrorResponse
    {
        public IRWINError error { get; set; }
    }

    public class IRWINError
    {
        public int code { get; set; }
        public string message { get; set; }

        public List<IRWINErrorDescription> description { get; set; }
    }

    public class IRWINError1
    {
        public int code { get; set; }
        public string message { get; set; }

        public string description { get; set; }
    }

    public class IRWINError2
    {
        public int code { get; set; }
        public string message { get; set; }
    }

    public class IRWINErrorDescription
    {
        public int code { get; set; }
        public string description { get; set; }
        /// <summary>
        /// Because conflictObjectId is not nullable, a missing value reads as 0. conflictGlobalID
        /// is nullable, so it stays null when absent.
        /// </summary>
        public int conflictObjectId { get; set; }
        public Guid? conflictGlobalID { get; set; }
        public string rule { get; set; }
    }
}
