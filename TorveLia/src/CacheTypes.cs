/*
 * Keys for cached values: the application root, IRWIN settings and status, and Hangfire status.
 */
namespace TorveLia
{
    /// <summary>
    /// Cache Types
    /// </summary>
    public enum CacheTypes
    {
        ApplicationRoot = 0,
        IRWINEnvironment = 1,
        IsIRWINConfigured = 2,
        IRWINStatus = 3,
        HangfireStatus = 4,
        IRWINPreProdCutoffDate = 5,
        IRWINStartDate = 6
    }
}
