namespace TorveLia.IRWIN.Models
{
    /// <summary>ArcGIS point geometry of a feature.</summary>
    public class Geometry
    {
        public float x { get; set; }
        public float y { get; set; }
    }
}
