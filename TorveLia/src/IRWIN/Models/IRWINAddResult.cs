namespace TorveLia.IRWIN.Models
{
    /// <summary>One entry of addResults; the same shape as the update results, each numbered type binding its own error shape.</summary>
    public class IRWINAddResult : IRWINUpdateResult
    {
    }

    public class IRWINAddResult1 : IRWINUpdateResult1
    {
    }

    public class IRWINAddResult2 : IRWINUpdateResult2
    {
    }
}
