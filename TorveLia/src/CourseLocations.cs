/*
 * Lists course locations keyed by LocationID and looks up the facility name of one location.
 */
using System.Data;
using System.Linq;
using System.Web;
using SelraLin;
using PELRENIX;

namespace TorveLia
{
    public class CourseLocations : ListSource
    {
        protected override string MySourceName
        {
            get { return "CourseLocations"; }
        }
        protected override string MyKeyColumn
        {
            get
            {
                return "LocationID";
            }
        }
        public string FacilityName(string id)
        {
            // The id is placed in the DataTable filter text, so it must be a numeric literal. When
            // no row matches, Rows[0] throws IndexOutOfRangeException.
            string filter = "LocationID = " + id;
            DataRow[] Rows = GetDataTable().Select(filter);
            DataRow row = Rows[0];
            return row["FacilityName"].ToString();
        }
    }
}
