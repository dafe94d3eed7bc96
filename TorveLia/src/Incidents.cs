/*
 * Loads the Incidents list and adds three display columns to every row, each joining the incident
 * number, name and start date in a fixed order. singleIncident and StartDate then read single
 * items from that table.
 */
using System;
using System.Data;

namespace TorveLia
{
    /// <summary>
    /// All incidents, with the number, name and start date joined into display columns.
    /// </summary>
    public class Incidents : ListSource
    {
        protected override string MySourceName
        {
            get { return "Incidents"; }
        }
        protected override string MyKeyColumn
        {
            get { return "IncidentID"; }
        }

        protected override DataTable FetchDataTable()
        {
            DataTable dt = base.FetchDataTable();

            dt.Columns.Add("NumberName", typeof(System.String));
            dt.Columns.Add("NumberNameDate", typeof(System.String));
            dt.Columns.Add("NameDateNumber", typeof(System.String));

            string day;
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                day = "";
                // A null StartDate reads back as DBNull, whose ToString is empty. The day then
                // stays empty while the joined columns keep their two-space separators around it,
                // matching Incident.FillRow.
                if (dt.Rows[i]["StartDate"].ToString() != "")
                    day = ((DateTime)dt.Rows[i]["StartDate"]).ToShortDateString();
                dt.Rows[i]["NumberName"] = dt.Rows[i]["IncidentNumber"] + "  " + dt.Rows[i]["IncidentName"];
                dt.Rows[i]["NumberNameDate"] = dt.Rows[i]["NumberName"] + "  " + day;
                dt.Rows[i]["NameDateNumber"] = dt.Rows[i]["IncidentName"] + "  " + day + "  " + dt.Rows[i]["IncidentNumber"];
            }

            return dt;
        }

        public DataTable singleIncident(string id)
        {
            // Clone copies only the columns, so an id with no matching row returns an empty table
            // of the same shape. The id is placed in the filter text as given, e.g. "IncidentID =
            // 42".
            DataTable dt = GetDataTable().Clone();
            foreach (DataRow row in GetDataTable().Select(MyKeyColumn + " = " + id))
                dt.ImportRow(row);
            return dt;
        }

        public string StartDate(string id)
        {
            return GetItemDateValue(id, "StartDate");
        }
    }
}
