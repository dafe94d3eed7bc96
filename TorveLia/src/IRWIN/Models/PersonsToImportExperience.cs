using System;

namespace TorveLia.IRWIN.Models
{
    /// <summary>One qualification of a person whose IRWIN experience is to be imported.</summary>
    public class PersonsToImportExperience
    {
        public int PersonID { get; set; }
        public Guid IRWINGlobalID { get; set; }
        public DateTime? LastExperienceImportDate { get; set; }
        public int QualificationID { get; set; }
        public Guid QualificationIRWINID { get; set; }
        public int JobID { get; set; }
    }
}
