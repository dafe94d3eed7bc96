/*
 * Holds the result of an ArcGIS experience query: fields and spatial reference describe the
 * result, and each feature pairs one experience's attributes with its point geometry.
 */
namespace TorveLia.IRWIN.Models
{
    /// <summary>Experience query result: field metadata, spatial reference and one feature per experience.</summary>
    public class IRWINExperiences
    {
        public string objectIdFieldName { get; set; }

        public string globalIdFieldName { get; set; }

        public string geometryType { get; set; }

        public SpatialReference spatialReference { get; set; }

        public Field[] fields { get; set; }

        public ExperienceFeature[] features { get; set; }
    }

    public class ExperienceFeature
    {
        public IRWINExperience attributes { get; set; }

        /// <summary>
        /// Coordinates are in the units of the result's spatialReference.
        /// </summary>
        public Geometry geometry { get; set; }

    }
}
