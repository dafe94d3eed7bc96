/*
 * Hangfire job names for IRWIN experience and job imports, and for person and qualification syncs.
 */
namespace TorveLia._1Utility
{
    public enum HFJobName
    {
        UpdateQualsReplaceFlag,
        ImportIRWINExperience,
        ImportIRWINJobs,
        AddPersonsToIRWIN,
        UpdatePersonsToIRWIN,
        DeletePersonsFromIRWIN,
        AddQualificationsToIRWIN,
        UpdateQualificationsToIRWIN,
        DeleteQualificationsFromIRWIN
    }
}
