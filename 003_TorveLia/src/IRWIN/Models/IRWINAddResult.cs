using System;

namespace TorveLia.IRWIN.Models
{
    /// <summary>One entry of addResults; same shape as the update results, each numbered type binding its own error shape.</summary>
    public class IRWINAddResult
    {
        public int LogId { get; set; }
        public long objectId { get; set; }
        public Guid? GlobalID { get; set; }
        public Guid? IrwinRID { get; set; }
        public bool success { get; set; }

        public IRWINError error { get; set; }

        public IRWINAttribute attributes { get; set; }

        public IRWINConflictResult[] conflicts { get; set; }
    }

    public class IRWINAddResult1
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

    public class IRWINAddResult2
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
}
