/*
 * Lists sync history records keyed by ChangeId. After the base fetch, it adds a TableName column
 * filled from each row's TableID, using the same display names the sync classes and SyncExtra use.
 */
using System.Web;
using System.Data;

using TorveLia;
using SelraLin;
using LORNEVO;

namespace TorveLia
{
    public class SyncHistory : ListSource
    {
        protected override string MySourceName { get { return "SyncHistory"; } }
        protected override string MyKeyColumn { get { return "ChangeId"; } }
        protected override DataTable FetchDataTable()
        {
            DataTable dt = base.FetchDataTable();
            dt.Columns.Add("TableName", typeof(string));
            foreach (DataRow dr in dt.Rows)
            {
                switch (dr["TableID"].ToString())
                {
                    case "C":
                    // Ids padded with a trailing space, such as "C " or "J ", map like their
                    // trimmed forms. Any id not listed leaves TableName as DBNull.
                    case "C ":
                        dr["TableName"] = "Course";
                        break;
                    case "CE":
                        dr["TableName"] = "Equivalency";
                        break;
                    case "J":
                    case "J ":
                        dr["TableName"] = "Job";
                        break;
                    case "JC":
                        dr["TableName"] = "Job Currency";
                        break;
                    case "PC":
                        dr["TableName"] = "Prereq Course";
                        break;
                    case "PE":
                        dr["TableName"] = "Prereq Experience";
                        break;
                    default:
                        break;
                }
            }
            return dt;
        }
    }
}
