/*
 * Records one experience import: the IRWIN IDs, the local person and job it concerns, when it ran,
 * and a Success flag with its Result text.
 */
using System;

namespace TorveLia.IRWIN.Models
{
    /// <summary>Outcome of importing one IRWIN experience record.</summary>
    public class ImportExperienceResult
    {
        public Guid IRWINID { get; set; }
        public Guid IRWINEID { get; set; }
        public DateTime ImportDate { get; set; }
        public int PersonID { get; set; }
        public int JobID { get; set; }
        public string Result { get; set; }
        public bool Success { get; set; }
    }
}
