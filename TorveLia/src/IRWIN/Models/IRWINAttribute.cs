namespace TorveLia.IRWIN.Models
{
    /// <summary>Attributes returned with an add or update result.</summary>
    public class IRWINAttribute
    {
        public int? IsQuarantined { get; set; }
    }
}
