/*
 * Instructor-level reference group, sorted by Sequence, that also tracks the CodeID of the row
 * abbreviated Lead. FetchDataTable stores that ID in _LeadID, and LeadID calls GetDataTable before
 * returning it.
 */
using System.Data;

namespace TorveLia
{
    public class InstructorLevels : ReferenceGroup
    {
        private string _LeadID;

        override protected string MyGroupName
        {
            get { return "InstructorLevel"; }
        }

        override public string PageTitle
        {
            get { return "Instructor Levels"; }
        }

        override protected string MySortOrder
        {
            get { return "Sequence"; }
        }

        override protected DataTable FetchDataTable()
        {
            DataTable tbl = base.FetchDataTable();
            for (int i=0; i < tbl.Rows.Count; i++)
            {
                // The loop has no break, so the last Lead row wins, and with no Lead row _LeadID
                // keeps its earlier value.
                if (tbl.Rows[i]["CodeAbbrev"].ToString() == "Lead")
                {
                    _LeadID = tbl.Rows[i]["CodeID"].ToString();
                }
            }
            return tbl;
        }
        public string LeadID
        {
            get
            {
                GetDataTable();
                return _LeadID;
            }
        }
    }
}
