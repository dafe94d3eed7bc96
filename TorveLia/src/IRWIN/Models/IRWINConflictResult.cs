namespace TorveLia.IRWIN.Models
{
    /// <summary>One entry of the conflicts array of an add or update result.</summary>
    public class IRWINConflictResult
    {
    }
}
