namespace TorveLia.IRWIN.Models
{
    /// <summary>ArcGIS field metadata of a query result.</summary>
    public class Field
    {
        public string name { get; set; }
        public string type { get; set; }
        public string alias { get; set; }
        public int? length { get; set; }
    }
}
