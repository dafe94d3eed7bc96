namespace TorveLia.IRWIN.Models
{
    /// <summary>ArcGIS spatial reference of a query result.</summary>
    public class SpatialReference
    {
        public int? wkid { get; set; }
        public int? latestWkid { get; set; }
    }
}
