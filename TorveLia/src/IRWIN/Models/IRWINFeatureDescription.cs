namespace TorveLia.IRWIN.Models
{
    /// <summary>Feature service description; a non-empty API version means the service answered.</summary>
    public class IRWINFeatureDescription
    {
        public string IRWIN_API_Version { get; set; }
    }
}
