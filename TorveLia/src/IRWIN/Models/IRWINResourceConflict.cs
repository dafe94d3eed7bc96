/*
 * Models a query result of resource conflicts: a field list plus features whose attributes name a
 * child and a parent resource by IrwinRID, with room for the full resource objects.
 */
using Newtonsoft.Json;

namespace TorveLia.IRWIN.Models
{
    public class IRWINResourceConflicts
    {
        public string objectIdFieldName { get; set; }
        public string globalIdFieldName { get; set; }

        public Field[] fields { get; set; }

        public ResourceConflictFeature[] features { get; set; }

    }

    public class ResourceConflictFeature
    {
        public IRWINResourceConflict attributes { get; set; }

    }

    public class IRWINResourceConflict
    {
        public string CreatedBySystem { get; set; }

        public double? CreatedOnDateTime { get; set; }

        public string IrwinRCID { get; set; }

        public string ChildIrwinRID { get; set; }

        public string ParentIrwinRID { get; set; }

        public string ModifiedBySystem { get; set; }

        public double? ModifiedOnDateTime { get; set; }

        public long OBJECTID { get; set; }

        public string GlobalID { get; set; }

        /// <summary>
        /// No attribute, and no link to ChildIrwinRID or ParentIrwinRID here, so keeping the
        /// objects and the IDs in step is up to whoever fills them.
        /// </summary>
        public IRWINUpdateResource ChildResource { get; set; }

        public IRWINUpdateResource ParentResource { get; set; }

    }
}
