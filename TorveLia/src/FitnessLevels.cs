/*
 * Maps four fixed fitness-level code values to their code IDs within the FitnessLevel reference
 * group, which uses Sequence as its sort order. Each ID property filters the group's table on a
 * literal CodeValue and returns that row's CodeID as a string.
 */
using System.Data;

namespace TorveLia
{
    public class FitnessLevels : ReferenceGroup
    {
        override protected string MyGroupName
        {
            get { return "FitnessLevel"; }
        }

        override public string PageTitle
        {
            get { return "Fitness Levels"; }
        }
        override protected string MySortOrder
        {
            get { return "Sequence"; }
        }
        public string ArduousID
        {
            get
            {
                string strFilter = "CodeValue = 'Arduous'";
                // DataTable.Select returns every matching row as an array, and only dr[0] is read
                // below when several match.
                DataRow[] dr = GetDataTable().Select(strFilter);

                // An empty match array makes this index throw IndexOutOfRangeException, so an
                // Arduous row must exist.
                DataRow row = dr[0];
                return row["CodeID"].ToString();
            }
        }
        public string ModerateID
        {
            get
            {
                string strFilter = "CodeValue = 'Moderate'";
                DataRow[] dr = GetDataTable().Select(strFilter);

                DataRow row = dr[0];
                return row["CodeID"].ToString();
            }
        }
        public string LightID
        {
            get
            {
                string strFilter = "CodeValue = 'Light'";
                DataRow[] dr = GetDataTable().Select(strFilter);

                DataRow row = dr[0];
                return row["CodeID"].ToString();
            }
        }
        public string NoneID
        {
            get
            {
                string strFilter = "CodeValue = 'None'";
                DataRow[] dr = GetDataTable().Select(strFilter);

                DataRow row = dr[0];
                return row["CodeID"].ToString();
            }
        }
    }
}
