/*
 * IRWIN environments the application can target, from Test through Production.
 */
namespace TorveLia.IRWIN.Models
{
    public enum IRWINEnvironmentCode
    {
        Test,
        OAT,
        PreProduction,
        Production
    }
}
